/*
 * Keeps the player's counters on the Common object. Only goals is saved, under the PlayerPrefs key
 * "goals". Each SaveGoals adds one, saves the total and reports it to the goals leaderboard.
 */
using UnityEngine;

//Statistiche del giocatore
public class PlayerState : MonoBehaviour
{
	public float ballControl = 2f; //drag della palla toccata dal giocatore
	public int bordoHitCount;
	public int matchKickCount;
	public int poleHitCount;
	public int goals;

	public void LoadStats()
	{
		goals = PlayerPrefs.GetInt("goals", 0);
	}

	public void SaveGoals()
	{
		goals++;
		PlayerPrefs.SetInt("goals", goals);
		Social.ReportScore(goals, GameSetting.leaderboardGoals, (bool success) => {
			Debug.Log("Goals reported = " + success);
		});
	}
}
