/*
 * Main menu drawn with Unity's immediate-mode GUI. Start gathers shared components from the
 * "Common" object, keeps the screen awake, loads player stats and starts music from
 * Resources/Music. OnGUI draws four stacked buttons each frame: play passes control to
 * PlayMenuGui, two open the social leaderboard and achievement screens, and sign-out signs out and
 * reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;    
public class MainMenuGui : MonoBehaviour
{	
	public GUISkin GuiSkin;
	//Const
	private float fontsize = 0.027f;
	protected AppString appString;
	protected GameSetting gameSetting;
	protected PlayerState playerState;
	
	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
		gameSetting = GameObject.Find("Common").GetComponent<GameSetting>();
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		string strUserDisplayName = GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName();
		Debug.Log("Benvenuto "+strUserDisplayName+"!");
		playerState = GameObject.Find("Common").GetComponent<PlayerState>();
		playerState.LoadStats();
		gameSetting.myMusic = Resources.LoadAll("Music", typeof(AudioClip));
		gameSetting.PlayMusic();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit ();
		}
		
	}

	void OnGUI()
	{
		GUI.skin = GuiSkin;
		// Sizes are reset every frame, so they follow resolution changes.
		GUI.skin.button.fontSize = (int)(Screen.width * fontsize);
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		// Buttons are half the screen height wide and 0.15 of it tall, centred horizontally. At
		// 1920x1080 each is 540x162 at x=690, with tops 0.15 of the height apart, so none overlaps.
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.28f,Screen.height*0.5f, Screen.height*0.15f), appString.menu_play))
		{
			Play ();
		}
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.43f,Screen.height*0.5f, Screen.height*0.15f), appString.menu_rankings))
		{
			Rankings ();
		}
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.58f,Screen.height*0.5f, Screen.height*0.15f), appString.menu_achievement))
		{
			Achievements ();
		}		
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.73f,Screen.height*0.5f, Screen.height*0.15f), appString.menu_logout))
		{
			DoSignOut();
		}
	}
    
	void Play ()
	{
		// Disabling this component stops its OnGUI, so only PlayMenuGui draws from then on.
		this.enabled = false;
		this.GetComponent<PlayMenuGui>().enabled = true;
	}
    
	void Rankings()
	{
		Social.ShowLeaderboardUI();
	}
	void Achievements()
	{
		Social.ShowAchievementsUI();
	}
	void Settings ()
	{
	}
	void DoSignOut()
	{
		// The flag is cleared before the sign-out and reload, so it is already false when scene 0
		// loads.
		GameObject.Find("Common").GetComponent<GameSetting>().mAuthOnStart = false;
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		Application.LoadLevel(0);
	}
}
