/*
 * Shows the match result and a Menu button that loads level 1. The text starts as the draw message
 * and changes only when winnerTeam equals blueTeam or redTeam. So the pareggio char 'P', or a
 * winner that was never set, shows a draw.
 */
using UnityEngine;

//Mostra la squadra vincente, o il pareggio, e torna al menu
public class MatchEndedGui : MonoBehaviour
{
	public GUISkin GuiSkin;
	private float fontsize = 0.04f;
	private char winnerTeam;
	protected AppString appString;
	protected GameSetting gameSetting;

	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
		gameSetting = GameObject.Find("Common").GetComponent<GameSetting>();
	}

	public void setWinnerTeam(char team)
	{
		winnerTeam = team;
	}

	void OnGUI()
	{
		GUI.skin = GuiSkin;
		GUI.skin.button.fontSize = (int)(Screen.width * fontsize);
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		string result = appString.match_draw;
		if (winnerTeam == gameSetting.blueTeam)
		{
			result = appString.match_won_blue;
		} else if (winnerTeam == gameSetting.redTeam) {
			result = appString.match_won_red;
		}
		GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.15f), result);
		// The button is half the screen height wide and centred: at 1920x1080 it is 540 wide and
		// starts at x = (1920 - 540) / 2 = 690.
		if (GUI.Button(new Rect((Screen.width - Screen.height * 0.5f) / 2, Screen.height * 0.55f, Screen.height * 0.5f, Screen.height * 0.2f), appString.match_menu))
		{
			Application.LoadLevel(1);
		}
	}
}
