using UnityEngine;
using GoogleMobileAds.Api;

//This class create the environment for a Practice Mode
public class Practice : MonoBehaviour {

	private GameSetting gameSetting;
	private GameObject joystick;
	private GameObject ball;
	private Transform portasx;
	private Transform portadx;
	private GameObject time;
	private GameObject score;

	public GameObject mPlayer;

	void OnEnable() {
		
		//Abbiamo settato alcuni giocatori registrati come Test per non far scattare il Click
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice(GameSetting.admobTestDevice) //Due dispositivi addizionali oltre agli Emulatori
				.TagForChildDirectedTreatment(true) //Dice ad Admob che app è Child Directed --> Inserisce lo 0 al posto del Unity ID
				.Build();
		Debug.Log ("Screen size = " + Screen.width + " - " + Screen.height);
		// The banner width is 25% of the screen width and its height is 3.8% of the screen width.
		// Example: a 1080 px wide screen gives about 270×41.
		AdSize size = new AdSize ((int)(Screen.width * .25f), (int)(Screen.width * .038f));
		GameSetting.admobTopBanner = new BannerView (GameSetting.admobId, size, AdPosition.Top);
		GameSetting.admobTopBanner.LoadAd (request);
	}
	
	void OnDisable() {
		
		GameSetting.admobTopBanner.Destroy ();
		// The player, ball and joystick are removed when leaving the menu, so none of them stays
		// in the scene.
		Destroy (mPlayer); //Distruggo l'oggetto dato che sono tornato al Menu
		Destroy (ball); //Distruggo l'oggetto dato che sono tornato al Menu
		Destroy (joystick); //Distruggo l'oggetto dato che sono tornato al Menu
		GetComponent<GoalGui>().enabled = false;
	}

	void Start () {

		GameSetting.mMatchType = GameSetting.MatchType.Practice;
		Debug.Log ("Starting a PRACTICE game");
		gameSetting = GameObject.Find ("Common").GetComponent<GameSetting>(); //Al pari dello Spawn() di IO, navighiamo per la hierarchy
		portasx = GameObject.Find ("Portasx").transform.FindChild ("Palosx"); //ci spostiamo sulla parte visiva che contiene lo scoring
		portadx = GameObject.Find ("Portadx").transform.FindChild ("Palosx"); //ci spostiamo sulla parte visiva che contiene lo scoring
		SetupMatch ();
		// The banner is created in OnEnable, which runs before Start, so it already exists here.
		GameSetting.admobTopBanner.Show (); //Facciamo apparire la nostra banner
	}

	void Update () {
		
		//controllo effettuato sulla Ball di origine
		//controllo effettuato su ogni segmento delle linee di porta
		if(ball != null && !gameSetting.goalDone) //goal non ancora assegnato
		{
			if(ball.transform.position.x > portadx.transform.position.x) //x della ball è maggiore della linea di porta blu
			{
				Debug.Log("GOAL per la squadra A!");
				OnGoal(gameSetting.blueTeam); //team blu gli assegno punti
			} else if (ball.transform.position.x < portasx.transform.position.x) //x della ball è minore della linea di porta rossa
			{
				Debug.Log("GOAL per la squadra B!");
				OnGoal(gameSetting.redTeam); //team rosso gli assegno punti
			}
		}
		
		//gestione del pulsante "BACK" del cellulare, gestito allo stesso modo del menù di pausa
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GetComponent<GoalGui>().enabled = false;
			Application.LoadLevel(1); //in questo modo riavvio la stessa LEVEL
		}
	}
	
	public void SetupMatch(){
		joystick = (GameObject)Instantiate(gameSetting.joystickPrefab,gameSetting.getJoystickSpawn(),Quaternion.identity);
		
		//setup del cronometro e il tabellino dei punti
		time = (GameObject)Instantiate(gameSetting.timePrefab,gameSetting.timePrefab.transform.position,Quaternion.identity);
		Transform min = time.transform.FindChild("Min");
		Transform sec = time.transform.FindChild("Sec");
		// Practice has no clock and no score, so fixed placeholders are shown instead.
		min.GetComponent<TextMesh>().text = "00";
		sec.GetComponent<TextMesh>().text = "00";
		score = (GameObject)Instantiate(gameSetting.scorePrefab,gameSetting.scorePrefab.transform.position,Quaternion.identity);
		Transform scoreBlue = score.transform.FindChild("ScoreBlue");
		Transform scoreRed = score.transform.FindChild("ScoreRed");
		scoreBlue.GetComponent<TextMesh>().text = "x";
		scoreRed.GetComponent<TextMesh>().text = "x";
		
		//partita al via
		KickStart ();
	}
	
	private void KickStart(){
		//Dopo il primo Kick, non ci sarà più bisogno di distruggere l'oggetto
		//Però è meglio tenerlo, probabilmente la configurazione sarà riassegnata più volte, bisognerà aggiungerla così in caso di goal.
		Destroy(ball);
		ball = (GameObject)Instantiate(gameSetting.ballPrefab,gameSetting.getBallSpawn(),Quaternion.identity);
		// The single player is recreated at the first spawn point after every goal, together with
		// a new ball.
		Destroy(mPlayer); //Distruggo il player precedente nel caso.
		mPlayer = (GameObject)Instantiate(gameSetting.playerPrefab,gameSetting.getPlayerSpawns()[0],Quaternion.identity);
		PlayerControls pc = mPlayer.GetComponent<PlayerControls>();
		pc.team = gameSetting.blueTeam;
		pc.controlsEnabled = true;
		pc.setBall(ball);
		pc.setJoystick(joystick);
		mPlayer.transform.FindChild("KickArea").GetComponent<SpriteRenderer>().sprite = gameSetting.kickAreaDark;
		SpriteRenderer sr = pc.GetComponent<SpriteRenderer>();
		sr.sprite = gameSetting.playerBlueSprite;
		TextMesh tm = pc.GetComponentInChildren<TextMesh>();
		tm.text = "1";
		tm.font = gameSetting.playerNumberFont;
		
		GetComponent<GoalGui>().enabled = false;
		gameSetting.goalDone = false;
	}
	
	private void OnGoal(char team){
		MatchPause();
		gameSetting.goalDone = true;
		GetComponent<GoalGui>().setLastGoal(team);
		GetComponent<GoalGui>().enabled = true;
		// Practice never ends. Every goal leads to a new kick-off after 3 seconds.
		Invoke("KickStart",3);
	}

	private void MatchPause()
	{
		mPlayer.GetComponent<PlayerControls>().controlsEnabled=false; //disabilito i comandi sui players
	}


}
