/*
 * While enabled, draws a centred label naming the team that scored last. setLastGoal stores the
 * team char, and OnGUI shows the blue text only when it equals GameSetting.blueTeam. Any other
 * value, including the initial '\0', shows the red text.
 */
using UnityEngine;

//Mostra la squadra che ha segnato l'ultimo goal
public class GoalGui : MonoBehaviour
{
	public GUISkin GuiSkin;
	private float fontsize = 0.05f;
	private char lastGoal;
	protected AppString appString;
	protected GameSetting gameSetting;

	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
		gameSetting = GameObject.Find("Common").GetComponent<GameSetting>();
	}

	public void setLastGoal(char team)
	{
		lastGoal = team;
	}

	void OnGUI()
	{
		GUI.skin = GuiSkin;
		GUI.skin.label.fontSize = (int)(Screen.width * fontsize);
		GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.4f, Screen.width * 0.4f, Screen.height * 0.2f),
			(lastGoal == gameSetting.blueTeam) ? appString.goal_blue : appString.goal_red);
	}
}
