using UnityEngine;
using GoogleMobileAds.Api;

//Tutti gli oggetti comuni alle partite, sull'oggetto "Common" che resta tra i livelli
public class GameSetting : MonoBehaviour
{
	public enum MatchType {Practice, MultiplayerOne, MultiplayerTwo}
	/// <summary>
	/// Static, so the type chosen in the menu survives level loads and is read without a reference
	/// to Common.
	/// </summary>
	public static MatchType mMatchType;

	public static string admobId = "admob-banner-id";
	public static string admobTestDevice = "admob-test-device";
	public static BannerView admobTopBanner;
	public static BannerView admobBottomBanner;
	public static string leaderboardGoals = "leaderboard_goals"; //classifica Play Games dei goal

	public bool mAuthOnStart = true; //login automatico all'avvio
	public bool goalDone;
	public char blueTeam = 'B';
	public char redTeam = 'R';
	/// <summary>
	/// MatchEndedGui shows the draw text for any char other than blueTeam and redTeam, not only
	/// this one.
	/// </summary>
	public char pareggio = 'P';

	public GameObject ballPrefab;
	public GameObject playerPrefab;
	public GameObject joystickPrefab;
	public GameObject timePrefab;
	public GameObject scorePrefab;
	public Sprite kickAreaDark;
	public Sprite playerBlueSprite;
	public Sprite playerRedSprite;
	public Font playerNumberFont;
	public Object[] myMusic;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void PlayMusic()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source.isPlaying || myMusic.Length == 0) return; //la musica continua tra i livelli
		// Random.Range excludes its max, so the index runs from 0 to Length - 1.
		source.clip = (AudioClip)myMusic[Random.Range(0, myMusic.Length)];
		source.loop = true;
		source.Play();
	}

	public Vector3 getBallSpawn()
	{
		return Vector3.zero; //centro del campo
	}

	public Vector3 getJoystickSpawn()
	{
		return new Vector3(-6f, -3f, 0f);
	}

	//Indici pari a sinistra (blu), dispari a destra (rosso)
	public Vector3[] getPlayerSpawns()
	{
		return new Vector3[] {new Vector3(-3f, 1f, 0f), new Vector3(3f, 1f, 0f), new Vector3(-3f, -1f, 0f), new Vector3(3f, -1f, 0f)};
	}
}
