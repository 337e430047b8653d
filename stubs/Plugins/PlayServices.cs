// A plain stand-in for the Play services plugin (sign-in, leaderboards, achievements, analytics):
// Connect connects at once, and each call prints one line with what it was given.
using System;

namespace SA.Common.Pattern
{
	public static class Singleton<T> where T : class, new()
	{
		static T instance;
		public static T Instance => instance ?? (instance = new T());
	}
}

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public class GooglePlayConnection
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;

	public void Connect()
	{
		State = GPConnectionState.STATE_CONNECTED;
		Console.WriteLine("[play services] Connect");
	}
}

public class GooglePlayManager
{
	public void ShowLeaderBoardsUI() => Console.WriteLine("[play services] ShowLeaderBoardsUI");
	public void ShowAchievementsUI() => Console.WriteLine("[play services] ShowAchievementsUI");
	public void SubmitScoreById(string leaderboardId, long score) => Console.WriteLine("[play services] SubmitScoreById " + leaderboardId + " " + score);
	public void UnlockAchievementById(string achievementId) => Console.WriteLine("[play services] UnlockAchievementById " + achievementId);
}

public class AndroidGoogleAnalytics
{
	public void StartTracking() => Console.WriteLine("[play services] StartTracking");
	public void SendEvent(string category, string action, string label) => Console.WriteLine("[play services] SendEvent " + category + " " + action + " " + label);
}
