using UnityEngine;
using System.Globalization;
using System.Text;
using GooglePlayGames.BasicApi.Multiplayer;

//Riceve gli eventi della Room di Play Games e li passa a MultiplayerOnline
public class MultiplayerListener : RealTimeMultiplayerListener
{
	private static MultiplayerListener instance;

	public static MultiplayerListener getInstance()
	{
		if (instance == null)
		{
			instance = new MultiplayerListener();
		}
		return instance;
	}

	public void OnRoomConnected(bool success)
	{
		MultiplayerOnline online = GameObject.Find("Multiplayer").GetComponent<MultiplayerOnline>();
		if (success)
		{
			online.SetupMatch();
		} else {
			online.SetupFailed();
		}
	}

	//Messaggi: "P x y" posizione del giocatore che invia, "B x y vx vy" posizione e velocità della palla
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
	{
		string[] message = Encoding.UTF8.GetString(data).Split(' ');
		float[] values = new float[message.Length - 1];
		for (int i = 1; i < message.Length; i++)
		{
			values[i - 1] = float.Parse(message[i], CultureInfo.InvariantCulture);
		}
		MultiplayerOnline online = GameObject.Find("Multiplayer").GetComponent<MultiplayerOnline>();
		if (message[0] == "P")
		{
			foreach (GameObject p in online.getPlayers())
			{
				if (p.GetComponent<PlayerControls>().GetParticipantId() == senderId)
				{
					p.transform.position = new Vector3(values[0], values[1], 0f);
				}
			}
		} else if (message[0] == "B") {
			GameObject ball = online.getBall();
			ball.transform.position = new Vector3(values[0], values[1], 0f);
			ball.GetComponent<Rigidbody2D>().velocity = new Vector2(values[2], values[3]);
		}
	}
}
