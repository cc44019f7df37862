// Stand-in for UnityEngine's Social (the platform sign-in service is not rebuilt): nobody is signed in, so loads and reports fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ShowAchievementsUI() { }
		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback(new IUserProfile[0]); }
		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
	}
}
