/*
 * Shows at the bottom left which team the local player is on. Every frame it reads the team char
 * from the PlayerControls of MultiplayerOnline.mPlayer, and any team other than blueTeam shows the
 * red text.
 */
using UnityEngine;

//Mostra la squadra del giocatore durante la partita
public class MatchPlayerGui : MonoBehaviour
{
	public GUISkin GuiSkin;
	private float fontsize = 0.02f;
	protected AppString appString;
	protected GameSetting gameSetting;

	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
		gameSetting = GameObject.Find("Common").GetComponent<GameSetting>();
	}

	void OnGUI()
	{
		GUI.skin = GuiSkin;
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		// mPlayer must already be set when this behaviour is enabled, or this line throws on every
		// frame.
		char team = GetComponent<MultiplayerOnline>().mPlayer.GetComponent<PlayerControls>().team;
		GUI.Label(new Rect(0, Screen.height * 0.9f, Screen.width * 0.4f, Screen.height * 0.1f),
			(team == gameSetting.blueTeam) ? appString.match_you_blue : appString.match_you_red);
	}
}
