using UnityEngine;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class MultiplayerOnline : MonoBehaviour 
{
	//Tutti gli oggetti comuni alle partite devono essere messi in GameSetting
	private GameSetting gameSetting;
	private MatchLoadingGui matchLoadingGui;
	private MatchAbortGui matchAbortGui;
	private GoalGui goalGui;
	private MatchEndedGui matchEndedGui;
	private MatchPlayerGui matchPlayerGui;
	protected PlayerState playerState; //permette di recuperare informazioni sul giocatore tramite lo script

	private GameObject joystick;
	private GameObject ball;
	private Transform portasx;
	private Transform portadx;
	private GameObject time;
	private GameObject score;

	public bool ballFirstSend;
	public MultiplayerListener mListener;
	public GameObject mPlayer; //giocatore TU
	
	public int blueGoal;
	public int redGoal;
	private int maxGoal=3; //Match termina al 3° goal
	private float matchDuration = 300f; //Match terminano dopo 5 minuti

	private float timeLeft;
	private bool timingPlay; //Tempo scorre
	private bool matchStarted;
	private bool matchEnded;

	public bool uleft;
	
	private List<GameObject> players = new List<GameObject>(); //lista che permette di spostarci sui vari giocatori e sulle loro proprietà

	private double currentTime;
		
	void OnEnable() {
		
		//Abbiamo settato alcuni giocatori registrati come Test per non far scattare il Click
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice(GameSetting.admobTestDevice)
				.Build();
		AdSize size = new AdSize ((int)(Screen.width * .25f), (int)(Screen.width * .038f));
		GameSetting.admobTopBanner = new BannerView (GameSetting.admobId, size, AdPosition.Top);
		GameSetting.admobTopBanner.LoadAd (request);
	}

	void OnDisable() {

		//Rimuoviamo la pubblicità
		GameSetting.admobTopBanner.Destroy ();
	}
	
	void Start () {

		Debug.Log ("Starting a MULTIPLAYER game");
		gameSetting = GameObject.Find ("Common").GetComponent<GameSetting>();
		playerState = GameObject.Find ("Common").GetComponent<PlayerState>();
		mListener = MultiplayerListener.getInstance();

		GameObject multiplayer;
		multiplayer = GameObject.Find ("Multiplayer");

		matchLoadingGui = multiplayer.GetComponent<MatchLoadingGui>();
		matchAbortGui = multiplayer.GetComponent<MatchAbortGui>();
		goalGui = multiplayer.GetComponent<GoalGui>(); 
		matchEndedGui = multiplayer.GetComponent<MatchEndedGui>();
		matchPlayerGui = multiplayer.GetComponent<MatchPlayerGui>();

		portasx = GameObject.Find ("Portasx").transform.FindChild ("Palosx"); //ci spostiamo sulla parte visiva che contiene lo scoring
		portadx = GameObject.Find ("Portadx").transform.FindChild ("Palosx"); //ci spostiamo sulla parte visiva che contiene lo scoring
		
		//Tutte le operazioni da eseguire dopo il Setup della partita nella funzione -SetupMatch-
		InitializeMatch();
	}
	
	void Update () {

		// Polled every frame rather than waiting for a callback; only a one-against-one match
		// treats a lost room connection as the opponent or this player leaving.
		bool isConnected = PlayGamesPlatform.Instance.RealTime.IsRoomConnected ();

		//Se i giocatori sono connessi e il match è iniziato ma non concluso e si esce dal Room, allora sei stato UN giocatore che ha disconnesso
		if (GameSetting.mMatchType == GameSetting.MatchType.MultiplayerOne && matchStarted && !matchEnded && !isConnected) 
		{
			Debug.Log ("Player Left Match");
			PlayerLeftMatch ();
		}

		//controllo effettuato sulla Ball di origine
		//controllo effettuato su ogni segmento delle linee di porta
		if(ball != null && !gameSetting.goalDone) //goal non ancora assegnato
		{
			// A goal is scored when the ball's x passes a goal post's x. The goalDone flag stops a
			// goal from being counted again on later frames while the ball is still beyond the
			// line.
			if(ball.transform.position.x > portadx.transform.position.x) //x della ball è maggiore della linea di porta blu
			{
				Debug.Log("GOAL per la squadra A!");
				OnGoal(gameSetting.blueTeam); //team blu gli assegno punti
				// After a goal the ball position is sent at once, so the other devices see the
				// same goal position as this one.
				mPlayer.GetComponent<PlayerControls>().BroadCastBallPosition();
			} else if (ball.transform.position.x < portasx.transform.position.x) //x della ball è minore della linea di porta rossa
			{
				Debug.Log("GOAL per la squadra B!");
				OnGoal(gameSetting.redTeam); //team rosso gli assegno punti
				mPlayer.GetComponent<PlayerControls>().BroadCastBallPosition();
			}
		}
		

		//gestione del pulsante "BACK" del cellulare, gestito allo stesso modo del menù di pausa
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(matchEnded) //se il match è finito, allora mi trovo nel MatchEndedGui
			{
				try {
					PlayGamesPlatform.Instance.RealTime.LeaveRoom();
				} catch (Exception e) {
					Debug.LogError("Error = "+ e.StackTrace);
				}
				Application.LoadLevel(1); //in questo modo riavvio la stessa LEVEL
			}else if(matchStarted || isConnected) //controllo obbligatorio perchè se il MatchLoading non riesce, non molesto all'utente la AbortGui
			{
				matchLoadingGui.enabled=false;
				matchAbortGui.enabled=true; //in questo modo mi sposto al Gui per uscire
			}else{ //non ha iniziato il match neanche
				try {
					PlayGamesPlatform.Instance.RealTime.LeaveRoom();
				} catch (Exception e) {
					Debug.LogError("Error = "+ e.StackTrace);
				}
					Application.LoadLevel (1); //in questo modo riavvio la stessa LEVEL
			}
		}
	}

	//Creazione di tutti i vari componenti per la partita
	public void InitializeMatch ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep; //grazie a questo lo schermo non va mai in stand-by se attivo
		
		//Scelto qui perchè non c'è bisogno di aspettare 2 giocatori, solo uno.
		try {
			if (GameSetting.mMatchType == GameSetting.MatchType.MultiplayerOne) {
	
				// Quick match with exactly one opponent and variant 0. MultiplayerTwo asks for
				// three opponents with variant 1, which makes four players.
				PlayGamesPlatform.Instance.RealTime.CreateQuickGame (1, 1, 0, mListener);

			} else if (GameSetting.mMatchType == GameSetting.MatchType.MultiplayerTwo) {
				
				PlayGamesPlatform.Instance.RealTime.CreateQuickGame (3, 3, 1, mListener);

			} 
		} catch (Exception e) {
			Debug.LogError("Error = "+ e.StackTrace);
		}
		
		// The clock is reset here, before matchmaking completes. UpdateTime only starts running
		// from SetupMatch.
		timeLeft = matchDuration; //cronometro che scorre
		
		matchLoadingGui.enabled = true;
	}
	
	//Operazioni da eseguire per rendere il Match Pronto
	public void SetupMatch(){
		// Update uses this flag to tell a room dropped mid-match apart from one that never
		// connected.
		matchStarted = true;
		Debug.Log ("CHECK " + matchLoadingGui);
		matchLoadingGui.enabled = false;
		
		//Creo la joystick prima qui, perchè ovviamente va creata per ogni player
		joystick = (GameObject)Instantiate(gameSetting.joystickPrefab,gameSetting.getJoystickSpawn(),Quaternion.identity);
		
		//Setup del cronometro e il tabellino dei punti
		time = (GameObject)Instantiate(gameSetting.timePrefab,gameSetting.timePrefab.transform.position,Quaternion.identity);
		score = (GameObject)Instantiate(gameSetting.scorePrefab,gameSetting.scorePrefab.transform.position,Quaternion.identity);

			try {
				matchPlayerGui.enabled = true; //attivo la Gui dove ci sono informazioni dono la partita per il giocatore
			} catch (Exception e) {
				Debug.LogError("Error = "+ e.StackTrace);			
			}

		//Settiamo metriche alla 0, perchè la partita è iniziata
		playerState.bordoHitCount = 0;
		playerState.matchKickCount = 0;
		playerState.poleHitCount = 0;

		//partita al via, comincia il Match in pratica
		KickStart ();
		// The tiny first delay makes the first tick almost immediate, and it then repeats every
		// second. MatchEnded and PlayerLeftMatch cancel it.
		InvokeRepeating( "UpdateTime", 0.0001f, 1.0f );
	}
	
	public void SetupFailed(){
		Debug.Log ("Setup failed");
		Application.LoadLevel(1);
	}
	
	//Creo tutto ciò che deve creare un Match con la nuova partita (palla e player)
	private void KickStart(){
		
		//Dopo il primo Kick, non ci sarà più bisogno di distruggere l'oggetto
		//Però è meglio tenerlo, probabilmente la configurazione sarà riassegnata più volte, bisognerà aggiungerla così in caso di goal.
		Destroy(ball);
		ball = (GameObject)Instantiate(gameSetting.ballPrefab,gameSetting.getBallSpawn(),Quaternion.identity);
		
		//Creazione player in base agli id dei partecipant
		SetupPlayers();
		
		goalGui.enabled = false;
		// Clearing goalDone last means goal detection only starts again once the new ball and
		// players are in place.
		gameSetting.goalDone = false;
		timingPlay = true;
	}
	
	private void OnGoal(char team){
		MatchPause();
		gameSetting.goalDone = true;
		goalGui.setLastGoal(team);
		goalGui.enabled = true;
		if(team == gameSetting.blueTeam){
			blueGoal++;
		}else{
			redGoal++;
		}

		// The goal is saved only to the personal stats of players on the scoring team. Every
		// teammate is credited, not just the one who kicked.
		if (mPlayer.GetComponent<PlayerControls> ().team == team) {
			Debug.Log("Hai segnato!");
			playerState.SaveGoals(); //Se il goal è stato fatto dal mio giocatore
		}

		UpdateScore();
		// The first team to reach three goals ends the match. The 3-second delay lets the goal
		// banner show before the end screen or the next kick-off.
		if(blueGoal >= maxGoal || redGoal >= maxGoal)
		{
			Invoke("MatchEnded", 3);
		} else 
		{
			Invoke("KickStart", 3);
		}
	}
	
	private void UpdateScore()
	{
		//ottengo la componente visiva del blu e del rosso, dove andrò ad applicare lo scoring aggiornato
		Transform scoreBlue = score.transform.FindChild("ScoreBlue");
		Transform scoreRed = score.transform.FindChild("ScoreRed");
		
		//setto il nuovo valore dei goal calcolati per ogni squadra alla corrispondente componente grafica
		scoreBlue.GetComponent<TextMesh>().text=blueGoal.ToString();
		scoreRed.GetComponent<TextMesh>().text=redGoal.ToString();
	}

	private void UpdateTime()
	{
		//Se il match è finito, allora discrimino tutti i players
		if (timeLeft <= 0f) 
		{
			foreach(GameObject p in players) 
			{
				p.GetComponent<PlayerControls>().controlsEnabled=false; //tutti i controlli riguardo i movimenti disabilitati
			}
			
			if(timingPlay) //verifico se il cronometro è stato già interrotto
			{
				Invoke("MatchEnded",3); //richiamo la funzione giusta
			}
			timingPlay=false; //in questo modo non ricade più nell'Update che richiama questa funzione
		}
		
		//se invece il match non è ancora terminato, allora il cronometro continua a scorrere
		if (timingPlay) 
		{
			timeLeft -= 1f;
			
			//mi ricavo i minuti e i secondi rimanenti
			int seconds = (int)(timeLeft%60f);
			// Example: timeLeft 125 gives seconds 5 and minutes 2, shown as "02:05".
			int minutes = (int)(timeLeft-seconds)/60;
			
			//ottengo le componenti grafiche dove andrò ad aggiornare il cronometro
			Transform min = time.transform.FindChild("Min");
			Transform sec = time.transform.FindChild("Sec");
			
			//setto il nuovo valore di Minuti e Secondi rimanenti alla corrispondente componente grafica
			//viene gestito il fatto che se il valore ha un solo carattere, ne aggiunge uno '0' prima
			min.GetComponent<TextMesh>().text = (minutes.ToString().Length<2) ? '0' + minutes.ToString() : minutes.ToString();
			sec.GetComponent<TextMesh>().text = (seconds.ToString().Length<2) ? '0' + seconds.ToString() : seconds.ToString();
		}
	}
	
	private void MatchPause()
	{
		timingPlay=false; //il cronometro non scorre più
		foreach(GameObject p in players)
		{
			p.GetComponent<PlayerControls>().controlsEnabled=false; //disabilito i comandi sui players
		}
	}
	
	private void MatchResume()
	{
		timingPlay=true; //il cronometro riattende a scorrere
	}
	
	private void MatchEnded(){ //metodo chiamato alla fine del match, indipendentemente dal risultato
		Debug.Log("MATCH ENDED!");

		matchEnded = true;

		CancelInvoke ("UpdateTime");
		
		//disconnetto il giocatore
		try {
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		} catch (Exception e) {
			Debug.LogError("Error = "+ e.StackTrace);
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting; //Per non tenere l'impedimento che lo schermo non vada mai in stand-by
		
		goalGui.enabled = false;
		
		if(blueGoal > redGoal){ //controllo il team vincente
			Debug.Log("BLUE WINS!");
			matchEndedGui.setWinnerTeam(gameSetting.blueTeam);
			matchEndedGui.enabled = true;
		} else if(blueGoal < redGoal){
			Debug.Log("RED WINS!");
			matchEndedGui.setWinnerTeam(gameSetting.redTeam);
			matchEndedGui.enabled = true;
		} else{
			Debug.Log("DRAW!");
			matchEndedGui.setWinnerTeam(gameSetting.pareggio);
			matchEndedGui.enabled = true;
		}
	}
	
	private void ShowConfirmGui(){
		matchAbortGui.enabled = true;
		goalGui.enabled = false;
	}
	
	private void SetupPlayers(){
				
		//Distruggo i vecchi player se ce ne sono di pregressi dal precedente match
		foreach(GameObject p in players) {
			Destroy(p);
		}
		players.Clear(); //Pulisco la lista ora

		List<Participant> participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		string personalId = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId; //mi ricavo il mio Id univoco come ogni giocatore

		// The spawn point, the team and the shirt number all come from the index. Every device
		// needs the same participant order to agree on who is who. Even indices play blue and odd
		// indices play red.
		for (int i=0; i < participants.Count; i++) {
			string participantId = participants[i].ParticipantId; //mi ricavo in un counter l'Id del giocatore
			string participantName = participants[i].DisplayName; //mi ricavo in un counter il nome del giocatore
			Debug.Log("Participant: name="+participantName);
			// getPlayerSpawns() needs at least as many entries as there are participants.
			GameObject p = (GameObject)Instantiate(gameSetting.playerPrefab,gameSetting.getPlayerSpawns()[i],Quaternion.identity);
			p.GetComponent<PlayerControls>().SetParticipantId(participantId); //setto il giocatore con l'Id univoco
			char team;
			if(i%2==0){ //player con numero pari saranno del team blu
				team = gameSetting.blueTeam;
			} else{ //player con numero dispari saranno del team rosso
				team = gameSetting.redTeam;
			}
			p.GetComponent<PlayerControls>().team = team; //setto il team per ogni player
			
			if(personalId == participants[i].ParticipantId){ //se l'Id univoco corrisponde con quello del giocatore che utilizza il device
				mPlayer=p;
				p.GetComponent<PlayerControls>().controlsEnabled=true; //abilito i controlli sui movimenti
				p.GetComponent<PlayerControls>().setBall(ball); //abilito i controlli sulla ball
				p.GetComponent<PlayerControls>().setJoystick(joystick); //abilito i controlli sulla joystick
				p.transform.FindChild("KickArea").GetComponent<SpriteRenderer>().sprite = gameSetting.kickAreaDark;
				// Broadcasts are staggered so that each device sends in its own slot. Example with
				// 2 players: index 0 sends at 2s, 6s, 10s and so on; index 1 sends at 4s, 8s and
				// so on, so there is one send every 2 s in total. A new repeat is added at every
				// kick-off and none is cancelled here.
				InvokeRepeating ("BallBroadcast", (2*(i+1)), (participants.Count * 2)); 
			}
			
			//impostazioni visive del player: colore e numero
			SpriteRenderer sr = p.GetComponent<SpriteRenderer>();
			if(team == gameSetting.blueTeam){
				sr.sprite = gameSetting.playerBlueSprite;
			} else{
				sr.sprite = gameSetting.playerRedSprite;
			}
			TextMesh tm = p.GetComponentInChildren<TextMesh>();
			tm.text = ""+(i+1);
			tm.font = gameSetting.playerNumberFont;
			
			players.Add(p); //aggiungo il giocatore p alla lista players

		}
	}

	public List<GameObject> getPlayers()
	{
		return players;
	}
	
	public string getPersonalId()
	{
		return mPlayer.GetComponent<PlayerControls>().GetParticipantId();
	}

	public GameObject getBall(){
		return ball;
	}



	public GameObject getJoystick(){
		// This returns null until SetupMatch has created the joystick.
		return joystick;
	}
	
	
	public void BallBroadcast()
	{
		mPlayer.GetComponent<PlayerControls>().BroadCastBallPosition();
	}

	public void PlayerLeftMatch()
	{
		timingPlay = false; //blocco il cronometro
		matchEnded = true;
		CancelInvoke ("UpdateTime");

		try {
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		} catch (Exception e) {
			Debug.LogError("Error = "+ e.StackTrace);
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting; //Per non tenere l'impedimento che lo schermo non vada mai in stand-by
		
		goalGui.enabled = false;

		// uleft is set from outside this class. It decides whether the local player's team or the
		// other team is declared the winner.
		if (uleft) 
		{
			Debug.Log ("Ha vinto l'avversario per il tuo abbandono");
			matchEndedGui.setWinnerTeam ((mPlayer.GetComponent<PlayerControls> ().team == gameSetting.blueTeam) 
			                             ? gameSetting.redTeam : gameSetting.blueTeam);
		} else {
			Debug.Log ("Hai vinto per abbandono dell'avversario");
			matchEndedGui.setWinnerTeam (mPlayer.GetComponent<PlayerControls> ().team);
		}

		matchEndedGui.enabled = true;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		//Mi salvo il tempo di Pausa status 
		if (pauseStatus) 
		{
			// Network.time keeps counting while the app is paused, so the time spent in the
			// background is taken off the match clock when the app resumes.
			currentTime = Network.time;
		} else {

			double pauseTime = Network.time - currentTime;

			// The clock is clamped at zero. The next UpdateTime tick then ends the match.
			double difference = timeLeft - pauseTime;
			if(difference <= 0)
			{
				timeLeft = 0f;
			}else{
				timeLeft = (float) difference;
			}
		}
	}

} //fine classe MultiplayerOnline
