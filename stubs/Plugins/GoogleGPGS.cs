// Stand-in for the games-services plugin: a local player, leaderboards, achievements, rooms,
// messages, cloud data and saved games kept in memory. There is no matching server: in its place a
// new room seats the local participant and the requested minimum number of stand-in opponents
// (opponent-1, opponent-2, ...). Each call logs what it did or holds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoogleLeaderboardTimeSpan { DAILY, WEEKLY, ALL_TIME }
public enum GoogleLeaderboardCollection { PUBLIC, SOCIAL }

public class GoogleParticipant
{
	public string participantId;
	public GoogleParticipant(string participantId) { this.participantId = participantId; }
}

public class GoogleRoom
{
	public string roomId;
	public List<GoogleParticipant> participants = new List<GoogleParticipant>();
}

public class GoogleGPGS
{
	static readonly GoogleGPGS instance = new GoogleGPGS();
	public static GoogleGPGS Instance() => instance;

	const string Self = "local-player";
	bool loggedIn;
	int rooms;
	GoogleRoom room;
	readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();
	readonly HashSet<string> unlocked = new HashSet<string>();
	readonly Dictionary<string, int> steps = new Dictionary<string, int>();
	readonly Dictionary<int, byte[]> cloud = new Dictionary<int, byte[]>();
	readonly List<string> savedGames = new List<string>();

	static void Log(string text) => Debug.Log("GPGS: " + text);
	static string Bytes(byte[] data) => data == null ? "nothing" : string.Join(",", data);

	public void Login() { loggedIn = true; Log("signed in as " + Self); }
	public void Logout() { loggedIn = false; Log("signed out"); }
	public bool IsUserLoggedIn() => loggedIn;

	public void SubmitScore(string leaderboardId, long score)
	{
		leaderboards[leaderboardId] = leaderboards.TryGetValue(leaderboardId, out long best) && best > score ? best : score;
		Log("score " + score + " submitted to " + leaderboardId + ", best " + leaderboards[leaderboardId]);
	}

	public void UnlockAchievement(string achievementId) { unlocked.Add(achievementId); Log("achievement " + achievementId + " unlocked"); }

	public void IncrementAchievement(string achievementId, int steps)
	{
		this.steps[achievementId] = this.steps.GetValueOrDefault(achievementId) + steps;
		Log("achievement " + achievementId + " at " + this.steps[achievementId] + " steps");
	}

	string Achievements() => "unlocked [" + string.Join(", ", unlocked) + "], steps [" + string.Join(", ", steps.Select(s => s.Key + "=" + s.Value)) + "]";
	string Boards() => "[" + string.Join(", ", leaderboards.Select(l => l.Key + "=" + l.Value)) + "]";

	public void ShowAchievements() => Log("achievements: " + Achievements());
	public void ShowAllLeaderboards() => Log("leaderboards: " + Boards());
	public void LoadAchievements() => Log("loaded achievements: " + Achievements());
	public void LoadLeaderboardMetadata(string leaderboardId) => Log("leaderboard " + leaderboardId + (leaderboards.ContainsKey(leaderboardId) ? " has scores" : " has no scores"));

	public void LoadLeaderboardScores(string leaderboardId, GoogleLeaderboardTimeSpan span, int count, GoogleLeaderboardCollection collection, bool playerCentered) =>
		Log("top " + count + " of " + leaderboardId + " (" + span + ", " + collection + "): " + (leaderboards.TryGetValue(leaderboardId, out long s) ? Self + "=" + s : "none"));

	public void LoadCurrentPlayerLeaderboardScore(string leaderboardId, GoogleLeaderboardTimeSpan span, GoogleLeaderboardCollection collection) =>
		Log(Self + " on " + leaderboardId + " (" + span + ", " + collection + "): " + (leaderboards.TryGetValue(leaderboardId, out long s) ? s.ToString() : "no score"));

	public void ShowInvitationInbox() => Log("invitation inbox: no invitations");

	void OpenRoom(string how, int opponents)
	{
		room = new GoogleRoom { roomId = "room-" + ++rooms };
		room.participants.Add(new GoogleParticipant(Self));
		for (int i = 1; i <= opponents; i++) room.participants.Add(new GoogleParticipant("opponent-" + i));
		Log(how + ": opened " + room.roomId + " holding " + string.Join(", ", room.participants.Select(p => p.participantId)));
	}

	public void StartQuickGame(int minOpponents, int maxOpponents, int variant) => OpenRoom("quick game for " + minOpponents + "-" + maxOpponents + " opponents", minOpponents);
	public void InvitePlayersToRoom(int minOpponents, int maxOpponents) => OpenRoom("invite " + minOpponents + "-" + maxOpponents + " players", minOpponents);
	public GoogleRoom GetCurrentRoom() => room;
	public string GetSelfParticipantId() => room == null ? null : Self;

	public void LeaveRoom(string roomId)
	{
		if (room != null && room.roomId == roomId) room = null;
		Log("left " + roomId);
	}

	void Deliver(string kind, string roomId, IEnumerable<string> to, byte[] data) =>
		Log(kind + " message in " + roomId + " [" + Bytes(data) + "] to " + (to.Any() ? string.Join(", ", to) : "no one"));

	IEnumerable<string> Others() => room.participants.Where(p => p != null && p.participantId != Self).Select(p => p.participantId);
	public void BroadcastReliableMessage(string roomId, byte[] data) => Deliver("reliable", roomId, Others(), data);
	public void BroadcastUnreliableMessage(string roomId, byte[] data) => Deliver("unreliable", roomId, Others(), data);
	public void SendReliableMessage(string roomId, string participantId, byte[] data) => Deliver("reliable", roomId, new[] { participantId }, data);
	public void SendUnreliableMessage(string roomId, string participantId, byte[] data) => Deliver("unreliable", roomId, new[] { participantId }, data);

	public void SaveDataToCloud(int slot, byte[] data, bool immediate) { cloud[slot] = data; Log("cloud slot " + slot + " saved [" + Bytes(data) + "]"); }
	public void LoadDataFromCloud(int slot) => Log("cloud slot " + slot + " holds [" + Bytes(cloud.GetValueOrDefault(slot)) + "]");

	public void SaveGame(byte[] data, byte[] coverImage, string description)
	{
		savedGames.Add(description + " [" + Bytes(data) + "]");
		Log("game saved: " + description + " [" + Bytes(data) + "]");
	}

	public void ShowSavedGames() => Log("saved games: " + (savedGames.Count == 0 ? "none" : string.Join("; ", savedGames)));
}
