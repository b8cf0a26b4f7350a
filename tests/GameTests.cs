/*
 * Tests that drive the game as a user would, by typing text commands and checking the screen it
 * prints. Run sends Console output to a shared StringWriter, starts the scenes with an account
 * (null means no account), then types commands. Then types more commands through Program.Command
 * and returns the frame from Host.Look. Printed counts text in everything captured so far. The
 * tests share static state (PlayerPrefs, PlayGamesPlatform, Host.quit), so the assembly attribute
 * turns off parallel runs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using GooglePlayGames;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does and types the user's commands.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new class instance for each test, so this buffer starts empty per test. It
	/// keeps growing across repeated Run calls within one test.
	/// </summary>
	StringWriter output = new StringWriter();

	string Run(string account, params string[] commands)
	{
		// Output is redirected before Scenes.Start so that startup prints, such as the banner load
		// or "Auth failed", are captured too.
		Console.SetOut(output);
		Scenes.Start(account);
		return Then(commands);
	}

	// Types more commands; returns what the last frame showed.
	string Then(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
		return Host.Look();
	}

	/// <summary>
	/// Regex.Escape makes characters like the parentheses in "(480x72)" match literally. The count
	/// covers all output since the test's first Run.
	/// </summary>
	int Printed(string text) { return Regex.Matches(output.ToString(), Regex.Escape(text)).Count; }
	static T Common<T>() where T : Component { return GameObject.Find("Common").GetComponent<T>(); }
	/// <summary>
	/// Unity names instantiated objects with a "(Clone)" suffix, which is why the ball is found by
	/// that name.
	/// </summary>
	static Rigidbody2D Ball() { return GameObject.Find("Ball(Clone)").GetComponent<Rigidbody2D>(); }
	/// <summary>
	/// Each button ends in "\n", so a StartsWith check needs all four buttons in this order.
	/// </summary>
	const string Menu = "[Play]\n[Rankings]\n[Achievements]\n[Sign out]\n";

	[Fact]
	public void SignsInAtStartToTheMainMenu()
	{
		Assert.StartsWith(Menu, Run("Alice", "look"));
		Assert.Equal(1, Printed("Bottom banner (smart) loaded"));
	}

	[Fact]
	public void WithoutAccountSignInFailsAndOffersTheButtonAgain()
	{
		Assert.StartsWith("[Sign in]\n", Run(null, "look"));
		Assert.StartsWith("[Sign in]\nSign-in failed, try again\n", Then("click Sign in", "look"));
		// There are two failures: one from the automatic sign-in at start and one from the clicked
		// retry.
		Assert.Equal(2, Printed("Auth failed"));
	}

	[Fact]
	public void MenuLoadsStatsAndPlaysMusicOnce()
	{
		Run("Alice");
		// Goals are stored before Play is clicked, so the stats loaded on return to the menu read
		// 4. Going back to the menu must not start the music a second time.
		PlayerPrefs.SetInt("goals", 4);
		Assert.StartsWith(Menu, Then("click Play", "click Practice", "key Escape", "look"));
		Assert.Equal(4, Common<PlayerState>().goals);
		Assert.Equal(1, Printed("Playing Music (loop)"));
	}

	[Fact]
	public void RankingsShowSavedGoals()
	{
		Run("Alice");
		Common<PlayerState>().SaveGoals();
		Then("click Rankings");
		Assert.Equal(1, Printed("leaderboard_goals: Alice 1"));
	}

	[Fact]
	public void AchievementsOpen()
	{
		Run("Alice", "click Achievements");
		Assert.Equal(1, Printed("Achievements: none unlocked"));
	}

	[Fact]
	public void SignOutWaitsForTheButtonThenSignsInAgain()
	{
		Assert.StartsWith("[Sign in]\nSign in with Google Play Games to play\n", Run("Alice", "click Sign out", "look"));
		Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
		Assert.StartsWith(Menu, Then("click Sign in", "look"));
	}

	[Fact]
	public void EscapeQuitsFromSignInAndMenu()
	{
		Run(null, "key Escape");
		Assert.True(Host.quit);
		Run("Alice", "key Escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void PlayMenuBackAndEscapeReturnToMenu()
	{
		Assert.StartsWith("[Practice]\n[1 vs 1]\n[2 vs 2]\n[Back]\n", Run("Alice", "click Play", "look"));
		Assert.StartsWith(Menu, Then("click Back", "look"));
		Assert.StartsWith(Menu, Then("click Play", "key Escape", "look"));
		Assert.False(Host.quit);
	}

	[Fact]
	public void PracticeStartsWithBallAndBluePlayer()
	{
		string screen = Run("Alice", "click Play", "click Practice", "look");
		Assert.Equal(1, Printed("Top banner (480x72) shown"));
		Assert.Contains("Min (0.00, 4.50) \"00\"\n  Sec (0.00, 4.50) \"00\"", screen);
		Assert.Contains("ScoreBlue (0.00, 5.50) \"x\"\n  ScoreRed (0.00, 5.50) \"x\"", screen);
		Assert.Contains("Ball(Clone) (0.00, 0.00)\nPlayer(Clone) (-3.00, 1.00) PlayerBlue\n  KickArea (-3.00, 1.00) KickAreaDark\n  Number (-3.00, 1.00) \"1\"", screen);
	}

	[Fact]
	public void KickNeedsTheBallInTheKickAreaAndTouchGivesControl()
	{
		// The ball sits at the centre, away from the player's kick area, so this kick leaves it
		// still and keeps its drag at 1.
		Run("Alice", "click Play", "click Practice", "look", "click Kick");
		Assert.Equal(0f, Ball().velocity.magnitude);
		Assert.Equal(1f, Ball().drag);
		// The player starts at (-3, 1). Pushing right and slightly down for half a second moves it
		// onto the ball, and the touch switches the ball's drag to the ballControl value.
		Then("stick 1 -0.3", "wait 0.5", "stick 0 0");
		Assert.Equal(Common<PlayerState>().ballControl, Ball().drag);
		Then("click Kick");
		Assert.True(Ball().velocity.x > 0f);
		// A controlled kick launches the ball at speed 20, checked to 3 decimal places.
		Assert.Equal(20f, Ball().velocity.magnitude, 3);
		Assert.Equal(1, Common<PlayerState>().matchKickCount);
	}

	[Fact]
	public void KickFromNearTheCentreScoresForBlue()
	{
		// Moving down for 0.18 s lines the player up with the centre before it moves right into
		// the ball. The kick then sends the ball past the right goal line, which counts for blue.
		Run("Alice", "click Play", "click Practice", "stick 0 -1", "wait 0.18", "stick 1 0", "wait 0.5", "stick 0 0", "click Kick");
		Assert.StartsWith("GOAL! Blue team", Then("wait 2"));
	}

	[Fact]
	public void GoalLinesOnEachSideAndKickOff()
	{
		Run("Alice", "click Play", "click Practice", "look");
		// The ball is placed just past the left goal line at x = -8, so the goal goes to red.
		Ball().transform.position = new Vector3(-8.1f, 0f, 0f);
		Assert.StartsWith("GOAL! Red team", Then("look"));
		// Three seconds after a goal, the kick-off puts the ball and players back at their start
		// positions and clears the goal banner.
		Assert.Contains("Ball(Clone) (0.00, 0.00)\nPlayer(Clone) (-3.00, 1.00)", Then("wait 3"));
		Assert.DoesNotContain("GOAL", Host.Look());
		Ball().transform.position = new Vector3(8.1f, 0f, 0f);
		Assert.StartsWith("GOAL! Blue team", Then("look"));
	}

	[Fact]
	public void EscapeLeavesPractice()
	{
		string screen = Run("Alice", "click Play", "click Practice", "key Escape", "look");
		Assert.StartsWith(Menu, screen);
		Assert.DoesNotContain("(Clone)", screen);
		Assert.Equal(1, Printed("Top banner (480x72) removed"));
	}

	/// <summary>
	/// Opens the Play menu and the given match type, and lets one frame pass before the caller's
	/// commands run.
	/// </summary>
	string Match(string type, params string[] commands)
	{
		Run("Alice", "click Play", "click " + type, "look");
		return Then(commands);
	}

	[Fact]
	public void OneVsOneLoadsThenSetsUpTheMatch()
	{
		Assert.StartsWith("Looking for a match...\n", Match("1 vs 1"));
		Assert.Equal(1, Printed("Top banner (480x72) loaded"));
		string screen = Then("look");
		Assert.StartsWith("You play in the blue team\n[Kick]\n", screen);
		Assert.Contains("Joystick(Clone) (-6.00, -3.00)\nTime(Clone) (0.00, 4.50)\n  Min (0.00, 4.50) \"05\"", screen);
		Assert.Contains("Ball(Clone) (0.00, 0.00)\nPlayer(Clone) (-3.00, 1.00) PlayerBlue\n  KickArea (-3.00, 1.00) KickAreaDark\n  Number (-3.00, 1.00) \"1\"\n"
			+ "Player(Clone) (3.00, 1.00) PlayerRed\n  KickArea (3.00, 1.00) KickAreaLight\n  Number (3.00, 1.00) \"2\"\n", screen);
	}

	[Fact]
	public void TwoVsTwoTeamsAlternateByIndex()
	{
		string screen = Match("2 vs 2", "look");
		Assert.Contains("Player(Clone) (-3.00, 1.00) PlayerBlue", screen);
		Assert.Contains("Player(Clone) (3.00, 1.00) PlayerRed", screen);
		Assert.Contains("Player(Clone) (-3.00, -1.00) PlayerBlue\n  KickArea (-3.00, -1.00) KickAreaLight\n  Number (-3.00, -1.00) \"3\"", screen);
		Assert.Contains("Player(Clone) (3.00, -1.00) PlayerRed\n  KickArea (3.00, -1.00) KickAreaLight\n  Number (3.00, -1.00) \"4\"", screen);
	}

	[Fact]
	public void ClockCountsDownLosesPausedTimeAndEndsInADraw()
	{
		// The match starts at 5:00. After 1.5 s, 298.5 s remain, shown truncated as 04:58.
		Assert.Contains("\"04\"\n  Sec (0.00, 4.50) \"58\"", Match("1 vs 1", "look", "wait 1.5"));
		// Time spent paused still counts: 1.5 + 100 + 1 = 102.5 s elapsed, which leaves 197.5 s,
		// shown as 03:17.
		Assert.Contains("\"03\"\n  Sec (0.00, 4.50) \"17\"", Then("pause 100", "wait 1"));
		// With 0.5 s left the display already reads 00:00. One more second ends play, and the
		// result appears 3 s later.
		Assert.Contains("\"00\"\n  Sec (0.00, 4.50) \"00\"\n", Then("wait 197"));
		Assert.DoesNotContain("[Kick]", Then("wait 1"));
		Assert.StartsWith("Draw!\n[Menu]\n", Then("wait 3"));
	}

	[Fact]
	public void GoalsScoreSaveAndThreeWin()
	{
		// A ball message from the opponent, in the form x y vx vy, puts the ball past the left
		// line. Red scores, and the saved goals stay at 0.
		string screen = Match("1 vs 1", "look", "recv p_Opponent1 B -8.5 0 0 0");
		Assert.Contains("ScoreBlue (0.00, 5.50) \"0\"\n  ScoreRed (0.00, 5.50) \"1\"", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("goals", 0));
		// Each loop waits out the 3 s kick-off and then reports the ball past the right line. That
		// makes three blue goals, each saved to PlayerPrefs.
		for (int goal = 0; goal < 3; goal++) Then("wait 3.1", "recv p_Opponent1 B 8.5 0 0 0");
		Assert.Equal(3, PlayerPrefs.GetInt("goals", 0));
		Assert.Contains("Sent to room: B -8.5 0 0 0", output.ToString());
		Assert.StartsWith("Blue team wins!\n[Menu]\n", Then("wait 3.1"));
		Assert.StartsWith(Menu, Then("click Menu", "look"));
	}

	[Fact]
	public void MessagesMovePlayersAndBallAndOwnPositionIsSent()
	{
		Assert.Contains("Player(Clone) (2.00, 2.00) PlayerRed", Match("1 vs 1", "look", "recv p_Opponent1 P 2 2"));
		// Puts the ball at (1, 1) moving at 3 along x. The looser bound of 2.9 allows for drag
		// over a frame.
		Then("recv p_Opponent1 B 1 1 3 0");
		Assert.Equal(1f, Ball().transform.position.y);
		Assert.True(Ball().velocity.x > 2.9f);
		Then("stick 1 0", "wait 2");
		Assert.Contains("P -2.9 1", PlayGamesPlatform.Instance.RealTime.sent);
		// Only one ball state was sent to the room during this exchange.
		Assert.Equal(1, Printed("Sent to room: B "));
	}

	[Fact]
	public void LeavingEndsTheMatch()
	{
		Assert.StartsWith("Blue team wins!\n", Match("1 vs 1", "look", "leave p_Opponent1", "look"));
		// Answering No keeps the match running. The second Match call starts a new match in the
		// same test.
		Assert.DoesNotContain("Leave the match?", Match("1 vs 1", "look", "key Escape", "click No", "look"));
		Assert.StartsWith("Red team wins!\n", Then("key Escape", "click Yes", "look"));
		// Pressing Escape while the game looks for a match returns to the menu after two frames.
		Assert.StartsWith(Menu, Run("Alice", "click Play", "click 1 vs 1", "key Escape", "look", "look"));
	}

	[Fact]
	public void RoomWithoutSignInReturnsToMenu()
	{
		Run(null);
		// Loads scene 1 directly, without signing in. The room setup fails once and the game
		// returns to the menu.
		Application.LoadLevel(1);
		Assert.StartsWith(Menu, Then("look", "click Play", "click 1 vs 1", "look", "look", "look"));
		Assert.Equal(1, Printed("Setup failed"));
	}
}
