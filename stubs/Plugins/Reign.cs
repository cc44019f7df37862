// Stand-in for the Reign plug-in's Scoreloop score service: no service is reachable, so sign-in and every request fail.
using UnityEngine;

namespace Reign
{
	public delegate void AuthenticateCallbackMethod(bool succeeded);
	public delegate void RequestAchievementsCallbackMethod(Achievement[] achievements, bool succeeded);
	public delegate void ReportScoreCallbackMethod(bool succeeded);
	public delegate void RequestScoresCallbackMethod(LeaderboardScore[] scores, bool succeeded);
	public delegate void ReportAchievementCallbackMethod(bool succeeded);

	public class LeaderboardDesc
	{
		public string ID;
		public int BB10_Scoreloop_Mode;
	}

	public class AchievementDesc
	{
		public string ID, BB10_Scoreloop_ID, BB10_Scoreloop_DescOverride;
	}

	public class ScoreDesc
	{
		public LeaderboardDesc[] BB10_Scoreloop_LeaderboardDescs;
		public AchievementDesc[] BB10_Scoreoid_AchievementDescs;
		public string BB10_Scoreloop_ID, BB10_Scoreloop_Secret, BB10_Scoreloop_Currency;
	}

	public class Achievement
	{
		public string ID, Name, Desc;
		public bool IsAchieved;
		public Texture AchievedImage, UnachievedImage;
	}

	public class LeaderboardScore
	{
		public int Score, Rank;
		public string UserName;
	}

	public static class ScoreManager
	{
		static ScoreDesc desc;

		public static bool IsAuthenticated { get; private set; }
		public static string UserID { get; private set; }

		public static void Init(ScoreDesc scoreDesc) { desc = scoreDesc; }

		// Signing in needs the Scoreloop service (and Init's game id); it cannot be reached here.
		public static void Authenticate(AuthenticateCallbackMethod callback)
		{
			IsAuthenticated = false;
			UserID = null;
			Debug.Log("Reign: Scoreloop sign-in failed (no service" + (desc == null ? ", not initialised)" : ")"));
			if (callback != null) callback(false);
		}

		public static void RequestAchievements(RequestAchievementsCallbackMethod callback) { if (callback != null) callback(null, false); }
		public static void ReportScore(string leaderboardID, int score, ReportScoreCallbackMethod callback) { if (callback != null) callback(false); }
		public static void RequestScores(string leaderboardID, int offset, int range, RequestScoresCallbackMethod callback) { if (callback != null) callback(null, false); }
		public static void ReportAchievement(string achievementID, ReportAchievementCallbackMethod callback) { if (callback != null) callback(false); }
	}
}
