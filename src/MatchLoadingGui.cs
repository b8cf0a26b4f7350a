/*
 * While enabled, shows the looking-for-a-match text in the middle of the screen, in a font 2.7% of
 * the screen width: (int)(1920 * 0.027) = 51 px.
 */
using UnityEngine;

//Mostra che si sta cercando una partita
public class MatchLoadingGui : MonoBehaviour
{
	public GUISkin GuiSkin;
	private float fontsize = 0.027f;
	protected AppString appString;

	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
	}

	void OnGUI()
	{
		GUI.skin = GuiSkin;
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.45f, Screen.width * 0.4f, Screen.height * 0.1f), appString.match_loading);
	}
}
