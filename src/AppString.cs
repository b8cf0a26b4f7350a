/*
 * Holds every English text the game shows, as public fields on the Common object. The GUI scripts
 * find Common and draw the field they need, so the typed click commands must match these strings
 * exactly.
 */
using UnityEngine;

//Testi del gioco in inglese
public class AppString : MonoBehaviour
{
	public string login_description = "Sign in with Google Play Games to play";
	public string login_button = "Sign in";
	public string login_loading = "Signing in...";
	public string login_failed = "Sign-in failed, try again";
	public string menu_play = "Play";
	public string menu_rankings = "Rankings";
	public string menu_achievement = "Achievements";
	public string menu_logout = "Sign out";
	public string play_practice = "Practice";
	public string play_one = "1 vs 1";
	public string play_two = "2 vs 2";
	public string play_back = "Back";
	/// <summary>
	/// This is the label of the kick button PlayerControls draws, so "click Kick" triggers a kick.
	/// </summary>
	public string player_kick = "Kick";
	public string goal_blue = "GOAL! Blue team";
	public string goal_red = "GOAL! Red team";
	public string match_loading = "Looking for a match...";
	public string match_you_blue = "You play in the blue team";
	public string match_you_red = "You play in the red team";
	public string match_abort = "Leave the match?";
	public string match_yes = "Yes";
	public string match_no = "No";
	public string match_won_blue = "Blue team wins!";
	public string match_won_red = "Red team wins!";
	public string match_draw = "Draw!";
	public string match_menu = "Menu";
}
