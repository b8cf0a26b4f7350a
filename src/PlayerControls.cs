/*
 * Moves one player with the joystick and kicks the ball, and in online matches shares positions
 * with the room. While controlsEnabled is set, each frame adds the joystick axes times speed times
 * deltaTime to the position. Outside practice, each frame also sends an unreliable "P x y" message
 * to everyone. setBall and setJoystick must be called before the controls are enabled, since
 * Update and Kick use those objects without checks. Send writes each number with the invariant
 * culture, in the "type then numbers" form that MultiplayerListener splits and parses.
 */
using UnityEngine;
using System.Globalization;
using System.Text;
using GooglePlayGames;

//Comandi del giocatore: movimento con la joystick e tiro della palla
public class PlayerControls : MonoBehaviour
{
	public GUISkin GuiSkin;
	public char team;
	public bool controlsEnabled;
	public float speed = 5f;
	public float kickForce = 20f;
	public float kickRadius = 1.5f; //raggio della KickArea
	private float fontsize = 0.027f;
	private string participantId;
	private GameObject ball;
	private GameObject joystick;
	protected AppString appString;
	protected PlayerState playerState;

	void Start()
	{
		appString = GameObject.Find("Common").GetComponent<AppString>();
		playerState = GameObject.Find("Common").GetComponent<PlayerState>();
	}

	void Update()
	{
		if (!controlsEnabled) return;
		// For example, with the stick at (1, 0), speed 5 and 0.02 s frames, the player moves 0.1
		// units right each frame.
		transform.position = transform.position + (Vector3)(joystick.GetComponent<Joystick>().position * speed * Time.deltaTime);
		if (GameSetting.mMatchType != GameSetting.MatchType.Practice) //in partita la posizione va agli altri giocatori
		{
			Send(false, "P", transform.position.x, transform.position.y);
		}
	}

	void OnGUI()
	{
		if (!controlsEnabled) return;
		GUI.skin = GuiSkin;
		GUI.skin.button.fontSize = (int)(Screen.width * fontsize);
		if (GUI.Button(new Rect(Screen.width - Screen.height * 0.3f, Screen.height * 0.7f, Screen.height * 0.25f, Screen.height * 0.25f), appString.player_kick))
		{
			Kick();
		}
	}

	//La palla parte nella direzione dal giocatore alla palla, solo se è nella KickArea
	private void Kick()
	{
		Vector2 direction = ball.transform.position - transform.position;
		// For example, with the player at (0, 0) and the ball at (1, 0), the distance 1 is within
		// 1.5, so the ball gets velocity (20, 0) and the kick is counted. A ball 2 units away is
		// left alone and not counted.
		if (direction.magnitude > kickRadius) return;
		ball.GetComponent<Rigidbody2D>().velocity = direction.normalized * kickForce;
		playerState.matchKickCount++;
	}

	public void BroadCastBallPosition()
	{
		Vector2 velocity = ball.GetComponent<Rigidbody2D>().velocity;
		Send(true, "B", ball.transform.position.x, ball.transform.position.y, velocity.x, velocity.y);
	}

	private void Send(bool reliable, string type, params float[] values)
	{
		string message = type;
		foreach (float v in values)
		{
			message += " " + v.ToString(CultureInfo.InvariantCulture);
		}
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, Encoding.UTF8.GetBytes(message));
	}

	public void SetParticipantId(string id)
	{
		participantId = id;
	}

	public string GetParticipantId()
	{
		return participantId;
	}

	public void setBall(GameObject ball)
	{
		this.ball = ball;
	}

	public void setJoystick(GameObject joystick)
	{
		this.joystick = joystick;
	}
}
