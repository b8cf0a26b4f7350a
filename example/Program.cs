// The start: does what Unity and the phone do for the game's scripts (the scenes, the prefabs,
// the touches), then reads typed commands.
using System;
using System.Globalization;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Builds everything the game's scripts expect to exist: the Common object with the settings,
/// player state, strings and audio; the prefabs that are instantiated later; and the two level
/// builders. It then loads level 0. Common survives the first load because GameSetting.Start runs,
/// and calls DontDestroyOnLoad, in the same frame before the load destroys the other roots.
/// </summary>
public static class Scenes
{
	// A new run on a device whose Play Games account is account (null: none), past its first frames.
	public static void Start(string account)
	{
		// Reset has to come first, because it clears roots and levels and would wipe anything
		// built before it.
		Host.Reset();
		// Dropping the platform instance makes the next Instance access create a fresh, signed-out
		// platform for this account.
		PlayGamesPlatform.NewDevice(account);
		// Joystick.touch is static and outlives a run, so it is zeroed here or a new player would
		// start moving.
		Joystick.touch = Vector2.zero;
		// This is the only clip under the Music path, so Resources.LoadAll on that path with an
		// AudioClip type finds exactly one clip.
		Resources.assets["Music"] = new UnityEngine.Object[] { new AudioClip { name = "Music" } };
		GameObject common = new GameObject("Common");
		GameSetting setting = common.AddComponent<GameSetting>();
		common.AddComponent<PlayerState>();
		common.AddComponent<AppString>();
		common.AddComponent<AudioSource>();
		// Prefabs are kept out of roots, so they get no frames and GameObject.Find cannot see them
		// until they are instantiated.
		setting.ballPrefab = Host.Prefab("Ball");
		setting.ballPrefab.AddComponent<Ball>();
		// With drag 1 and 0.02 s frames, the ball keeps 1 - 1*0.02 = 0.98 of its speed each frame.
		setting.ballPrefab.AddComponent<Rigidbody2D>().drag = 1f;
		// A player's collider keeps the default radius of 0.5, so ball and player overlap when
		// their centres are closer than 0.25 + 0.5 = 0.75.
		setting.ballPrefab.AddComponent<CircleCollider2D>().radius = 0.25f;
		setting.playerPrefab = Host.Prefab("Player");
		setting.playerPrefab.AddComponent<PlayerControls>();
		setting.playerPrefab.AddComponent<SpriteRenderer>();
		setting.playerPrefab.AddComponent<CircleCollider2D>();
		// The kick area starts with the light sprite; GameSetting also holds a dark one.
		Host.Child(setting.playerPrefab, "KickArea").AddComponent<SpriteRenderer>().sprite = new Sprite { name = "KickAreaLight" };
		Host.Child(setting.playerPrefab, "Number").AddComponent<TextMesh>();
		setting.joystickPrefab = Host.Prefab("Joystick");
		setting.joystickPrefab.AddComponent<Joystick>();
		// The time board sits at y 4.5 and reads 05:00; the score board sits at y 5.5 and reads 0
		// to 0.
		setting.timePrefab = Board("Time", 4.5f, "Min", "05", "Sec", "00");
		setting.scorePrefab = Board("Score", 5.5f, "ScoreBlue", "0", "ScoreRed", "0");
		setting.kickAreaDark = new Sprite { name = "KickAreaDark" };
		setting.playerBlueSprite = new Sprite { name = "PlayerBlue" };
		setting.playerRedSprite = new Sprite { name = "PlayerRed" };
		setting.playerNumberFont = new Font { name = "Numbers" };
		// Level 0 is only the welcome screen; level 1, built below, is the menu that
		// MatchEndedGui's Menu button loads.
		Host.levels.Add(() => new GameObject("Welcome").AddComponent<WelcomeGui>());
		// While a level is built Host.loading is set, so these enabled = false lines send no
		// OnDisable. Load then sends OnEnable only to the behaviours still enabled, here
		// MainMenuGui alone.
		Host.levels.Add(() =>
		{
			GameObject menu = new GameObject("Menu");
			menu.AddComponent<MainMenuGui>();
			menu.AddComponent<PlayMenuGui>().enabled = false;
			GameObject practice = new GameObject("Practice");
			practice.AddComponent<Practice>().enabled = false;
			practice.AddComponent<GoalGui>().enabled = false;
			GameObject multiplayer = new GameObject("Multiplayer");
			multiplayer.AddComponent<MultiplayerOnline>().enabled = false;
			multiplayer.AddComponent<MatchLoadingGui>().enabled = false;
			multiplayer.AddComponent<MatchAbortGui>().enabled = false;
			multiplayer.AddComponent<GoalGui>().enabled = false;
			multiplayer.AddComponent<MatchEndedGui>().enabled = false;
			multiplayer.AddComponent<MatchPlayerGui>().enabled = false;
			// The parent sits at the origin, so setting the world position puts the post's local
			// position at -8 (and 8 on the next line).
			Host.Child(new GameObject("Portasx"), "Palosx").transform.position = new Vector3(-8f, 0f, 0f);
			Host.Child(new GameObject("Portadx"), "Palosx").transform.position = new Vector3(8f, 0f, 0f);
		});
		// LoadLevel only records the index; the level is built at the end of the first frame of
		// the Run below.
		Application.LoadLevel(0);
		// At 0.02 s a frame, 0.1 s is about five frames; rounding in the float sum can add a
		// sixth.
		Host.Run(0.1f);
	}

	/// <summary>
	/// Makes a board prefab at height y with two TextMesh children named left and right, showing
	/// leftText and rightText.
	/// </summary>
	static GameObject Board(string name, float y, string left, string leftText, string right, string rightText)
	{
		GameObject board = Host.Prefab(name);
		board.transform.position = new Vector3(0f, y, 0f);
		Host.Child(board, left).AddComponent<TextMesh>().text = leftText;
		Host.Child(board, right).AddComponent<TextMesh>().text = rightText;
		return board;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		// The first argument names the device's Play Games account; with no arguments the device
		// has none, so sign-in fails.
		Scenes.Start(args.Length > 0 ? args[0] : null);
		string line;
		// Input is read until Application.Quit sets Host.quit or standard input ends.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	// Runs one typed command: at least one frame.
	public static void Command(string line)
	{
		Console.WriteLine("> " + line);
		// The line is split on single spaces, so a double space yields an empty word.
		string[] words = line.Trim().Split(' ');
		try
		{
			switch (words[0])
			{
				case "look": Host.Frame(); Console.Write(Host.Look()); break;
				// Substring(6) drops "click " and keeps the rest, spaces included, as the button
				// text, for example "click 1 vs 1". A bare "click" throws
				// ArgumentOutOfRangeException, which the catch below handles as an
				// ArgumentException.
				case "click": Host.Tap(line.Trim().Substring(6)); break;
				// KeyCode has only None and Escape; any other name makes Enum.Parse throw
				// ArgumentException.
				case "key": Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
				case "stick": Joystick.touch = new Vector2(Number(words[1]), Number(words[2])); Host.Frame(); break;
				case "wait": Host.Run(Number(words[1])); break;
				case "pause": Host.Pause(Number(words[1])); break;
				// Every word from the third on is joined back into the message. For example, "recv
				// p_Opponent1 P 1 2" delivers "P 1 2" from p_Opponent1, and "recv p_Opponent1"
				// delivers an empty text.
				case "recv": PlayGamesPlatform.Instance.RealTime.Receive(words[1], string.Join(" ", words, 2, words.Length - 2)); Host.Frame(); break;
				case "leave": PlayGamesPlatform.Instance.RealTime.Leave(words[1]); Host.Frame(); break;
				default: throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// Exceptions thrown by scripts during a frame are printed by Host.Call and never reach
			// this handler; only badly formed commands end up here.
			Console.WriteLine("Commands: look, click TEXT, key Escape, stick X Y, wait S, pause S, recv ID TEXT, leave ID");
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same in every locale; "0,5" throws
	/// FormatException and brings up the help.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
}
