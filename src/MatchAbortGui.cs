/*
 * Asks whether to leave the match, with Yes and No buttons. Either button disables this behaviour.
 * Yes also sets uleft on the MultiplayerOnline of the same object and then calls its
 * PlayerLeftMatch.
 */
using UnityEngine;

//Chiede se abbandonare la partita
public class MatchAbortGui : MonoBehaviour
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
		GUI.skin.button.fontSize = (int)(Screen.width * fontsize);
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.1f), appString.match_abort);
		if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.45f, Screen.width * 0.18f, Screen.height * 0.2f), appString.match_yes))
		{
			this.enabled = false;
			MultiplayerOnline online = GetComponent<MultiplayerOnline>();
			// This is set before the call below, so it is already true while PlayerLeftMatch runs.
			online.uleft = true; //ha vinto l'altra squadra
			online.PlayerLeftMatch();
		}
		if (GUI.Button(new Rect(Screen.width * 0.52f, Screen.height * 0.45f, Screen.width * 0.18f, Screen.height * 0.2f), appString.match_no))
		{
			this.enabled = false; //si torna alla partita
		}
	}
}
