/*
 * Shows a sign-in screen that loads a bottom AdMob banner and signs the user into Google Play
 * Games. Start reads localized text from the Common object, builds the sign-in callback and
 * activates the platform, signing in at once if settings allow. OnGUI switches between a connect
 * button with the status message and a loading label, driven by the connecting flag. A successful
 * sign-in loads the scene at build index 1.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using GooglePlayGames;


public class WelcomeGui : MonoBehaviour {
    public GUISkin GuiSkin;
    private Action<bool> mAuthCallback;
    /// <summary>
    /// Set by Authenticate and cleared only by a failed sign-in, so the button stays hidden while a
    /// request is pending.
    /// </summary>
    private bool connecting = false;
    protected AppString appString;
    protected string message;
    public float fontsize = 0.028f;
    // Use this for initialization
    void OnEnable(){
        AdRequest request = new AdRequest.Builder ().AddTestDevice (GameSetting.admobTestDevice).TagForChildDirectedTreatment (true).Build ();

        // Kept in a static GameSetting field so other code can reach this banner.
        GameSetting.admobBottomBanner = new BannerView (GameSetting.admobId, AdSize.SmartBanner, AdPosition.Bottom);
        GameSetting.admobBottomBanner.LoadAd (request);
    }
	void Start () {
        appString = GameObject.Find("Common").GetComponent<AppString>();
        message = appString.login_description;
        
        //seting callback            
        Debug.Log("App lang = "+Application.systemLanguage);
        mAuthCallback = (bool success) => {
            if (success)
            {
                Debug.Log("Auth succeeded");
                SwitchToMainMenu();
            }
            else
            {
                Debug.Log("Auth failed");
                message = appString.login_failed;
                connecting = false;
            }
        };
        
        
        
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = false;
        Debug.Log("User is authenticated = " + PlayGamesPlatform.Instance.IsAuthenticated());
        // Without this setting, sign-in waits for the user to press the button.
        if (GameObject.Find("Common").GetComponent<GameSetting>().mAuthOnStart)
        {
            Authenticate();
        }
	}
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {
        GUI.skin = GuiSkin;
        
        // Example: a 1080-pixel-wide screen gives 1080 * 0.028 = 30.24, truncated to 30.
        GUI.skin.button.fontSize = (int)(Screen.width * fontsize);
        GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
        // show connect button
        if (!connecting && GUI.Button(new Rect((Screen.width - Screen.height * 0.5f) / 2, Screen.height * 0.6f,
            Screen.height * 0.5f, Screen.height * 0.2f), appString.login_button))
        {
            Authenticate();
        }
        
        // The loading label is 40% of screen width, and the message label below is 80%.
        if(connecting){
            GUI.Label(new Rect(( Screen.width - Screen.width * 0.4f) / 2, Screen.height * 0.8f
                ,Screen.width * 0.4f, Screen.height * 0.1f),appString.login_loading);
        }
        else{
            GUI.Label(new Rect(( Screen.width - Screen.width * 0.8f) / 2, Screen.height * 0.8f
                ,Screen.width * 0.8f, Screen.height * 0.1f),message);
        }
    }
    
    private void Authenticate()
    {
        Debug.Log("Authenticate on GPG");
        connecting = true;
        PlayGamesPlatform.Instance.Authenticate(mAuthCallback);
    }
    
    private void SwitchToMainMenu()
    {
        Application.LoadLevel(1);
    }
}
