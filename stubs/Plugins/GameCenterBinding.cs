// Stand-in of the Game Center phone plugin (not its code): Game Center is not available and nobody
// is signed in unless the host or a test says so; the calls are recorded.
using System.Collections.Generic;

public enum GameCenterLeaderboardTimeScope { Today = 0, Week = 1, AllTime = 2 }

public class GameCenterScore
{
	public int value;
}

public class GameCenterBinding
{
	/// <summary>Host or test settings.</summary>
	public static bool available, authenticated;
	public static string alias = "Player", identifier = "G:0";

	/// <summary>What was asked of Game Center, in order.</summary>
	public static readonly List<string> calls = new List<string>();

	public static bool isGameCenterAvailable() { return available; }

	public static bool isPlayerAuthenticated() { return authenticated; }

	public static string playerAlias() { return alias; }

	public static string playerIdentifier() { return identifier; }

	public static void authenticateLocalPlayer() { calls.Add("authenticateLocalPlayer"); }

	public static void reportScore(long score, string leaderboardId) { calls.Add("reportScore " + score + " " + leaderboardId); }

	public static void retrieveScoresForPlayerId(string playerId, string leaderboardId) { calls.Add("retrieveScoresForPlayerId " + playerId + " " + leaderboardId); }

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { calls.Add("showLeaderboardWithTimeScope " + timeScope); }
}
