// Stand-in for Google Play Games: sign-in with the device's account, leaderboards kept in memory,
// and real-time rooms whose opponents the host plays. Not the Play Games plug-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		static string deviceAccount;
		public static bool DebugLogEnabled;
		string user;
		Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
		public RealTimeMultiplayerClient RealTime = new RealTimeMultiplayerClient();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		// For the host: a device whose Play Games account is account (null: none), not signed in.
		public static void NewDevice(string account)
		{
			deviceAccount = account;
			instance = null;
		}

		public static void Activate() { Social.Active = Instance; }

		/// <summary>
		/// Signs in at once and synchronously with the device account; the Play Games plug-in signs
		/// in asynchronously and may show a sign-in screen.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			user = deviceAccount;
			callback(user != null);
		}

		public bool IsAuthenticated() { return user != null; }
		public string GetUserDisplayName() { return user ?? ""; }
		public void SignOut() { user = null; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user != null)
			{
				if (!boards.ContainsKey(board)) boards[board] = new Dictionary<string, long>();
				long best;
				boards[board].TryGetValue(user, out best);
				boards[board][user] = Math.Max(best, score);
			}
			callback(user != null);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards:" + (boards.Count == 0 ? " no scores" : ""));
			foreach (var board in boards)
				foreach (var score in board.Value) Console.WriteLine("  " + board.Key + ": " + score.Key + " " + score.Value);
		}

		public void ShowAchievementsUI() { Console.WriteLine("Achievements: none unlocked"); }
	}

	public class RealTimeMultiplayerClient
	{
		List<Participant> participants = new List<Participant>();
		Participant self;
		RealTimeMultiplayerListener listener;
		object pending;
		bool connected;
		public List<string> sent = new List<string>();

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			self = new Participant(PlayGamesPlatform.Instance.GetUserDisplayName());
			participants = new List<Participant> { self };
			// Always invents maxOpponents opponents at once and ignores minOpponents and variant;
			// Play Games matches real players.
			for (int i = 1; i <= maxOpponents; i++) participants.Add(new Participant("Opponent" + i));
			participants = participants.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();
			this.listener = listener;
			object room = pending = new object();
			Host.Later(() =>
			{
				if (pending != room) return;
				pending = null;
				connected = PlayGamesPlatform.Instance.IsAuthenticated();
				listener.OnRoomConnected(connected);
			});
		}

		public bool IsRoomConnected() { return connected; }
		public List<Participant> GetConnectedParticipants() { return participants.ToList(); }
		public Participant GetSelf() { return self; }

		public void LeaveRoom()
		{
			pending = null;
			connected = false;
		}

		public void SendMessageToAll(bool reliable, byte[] data)
		{
			if (!connected) return;
			string text = Encoding.UTF8.GetString(data);
			sent.Add(text);
			if (reliable) Console.WriteLine("Sent to room: " + text);
		}

		// For the host: participant id's message arrives.
		public void Receive(string id, string text)
		{
			if (connected) listener.OnRealTimeMessageReceived(true, id, Encoding.UTF8.GetBytes(text));
		}

		// For the host: participant id leaves; with no opponent left the room is no longer connected.
		public void Leave(string id)
		{
			participants.RemoveAll(p => p.ParticipantId == id);
			if (participants.All(p => p == self)) connected = false;
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Participant
	{
		public Participant(string name)
		{
			DisplayName = name;
			ParticipantId = "p_" + name;
		}
		public string DisplayName { get; private set; }
		public string ParticipantId { get; private set; }
	}

	/// <summary>
	/// Declares only two callbacks; the Play Games listener also has others, such as
	/// OnPeersDisconnected, so a departing peer is never reported to the game here.
	/// </summary>
	public interface RealTimeMultiplayerListener
	{
		void OnRoomConnected(bool success);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}
}
