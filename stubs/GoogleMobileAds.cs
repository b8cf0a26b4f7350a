// Stand-in for the AdMob plug-in: banners that print what they do. No ad is fetched.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static AdSize SmartBanner = new AdSize(0, 0);
		int width, height;
		public AdSize(int width, int height) { this.width = width; this.height = height; }
		public override string ToString() { return width == 0 ? "smart" : width + "x" + height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			/// <summary>
			/// Ignores the id and returns the builder; the AdMob builder records it so that device
			/// receives test ads.
			/// </summary>
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		string banner;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { banner = position + " banner (" + adSize + ")"; }
		public void LoadAd(AdRequest request) { Console.WriteLine(banner + " loaded"); }
		public void Show() { Console.WriteLine(banner + " shown"); }
		public void Destroy() { Console.WriteLine(banner + " removed"); }
	}
}
