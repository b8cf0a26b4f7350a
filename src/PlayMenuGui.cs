/*
 * Play menu with four stacked buttons: practice, a 1 vs 1 or 2 vs 2 online match, and back; Escape
 * also goes back. Each choice disables this behaviour and enables exactly one other. Practice
 * enables the Practice behaviour. An online match stores the type in the static
 * GameSetting.mMatchType and enables MultiplayerOnline. Back enables MainMenuGui on this same
 * object.
 */
using UnityEngine;

public class PlayMenuGui : MonoBehaviour
{
	public GUISkin GuiSkin;
	//Const
	private float fontsize = 0.027f;
	protected AppString appString;

	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Back ();
		}
	}

	void OnGUI()
	{
		GUI.skin = GuiSkin;
		GUI.skin.button.fontSize = (int)(Screen.width * fontsize);
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.28f,Screen.height*0.5f, Screen.height*0.15f), appString.play_practice))
		{
			this.enabled = false;
			GameObject.Find("Practice").GetComponent<Practice>().enabled = true;
		}
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.43f,Screen.height*0.5f, Screen.height*0.15f), appString.play_one))
		{
			Multiplayer (GameSetting.MatchType.MultiplayerOne);
		}
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.58f,Screen.height*0.5f, Screen.height*0.15f), appString.play_two))
		{
			Multiplayer (GameSetting.MatchType.MultiplayerTwo);
		}
		if (GUI.Button (new Rect ((Screen.width-Screen.height*0.5f)/2, Screen.height*0.73f,Screen.height*0.5f, Screen.height*0.15f), appString.play_back))
		{
			Back ();
		}
	}

	void Multiplayer (GameSetting.MatchType matchType)
	{
		this.enabled = false;
		// The type is stored before enabling, because enabling can call MultiplayerOnline's
		// OnEnable straight away.
		GameSetting.mMatchType = matchType;
		GameObject.Find("Multiplayer").GetComponent<MultiplayerOnline>().enabled = true;
	}

	void Back ()
	{
		this.enabled = false;
		this.GetComponent<MainMenuGui>().enabled = true;
	}
}
