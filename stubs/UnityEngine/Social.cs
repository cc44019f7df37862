// Stand-in for UnityEngine's Social (the platform's sign-in service is not rebuilt): the device's player signs in, scores and progress are kept for the run, answers come on a later frame.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();
		// While set, reported scores and progress answer failed (a test's service outage).
		public static bool reportsFail;

		// The platform's own screen is not drawn; it prints what it would show.
		public static void ShowAchievementsUI()
		{
			string shown = "";
			foreach (var p in SocialService.progress)
				shown += " " + p.Key + " " + p.Value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "%";
			Debug.Log("Game Center: achievements UI opens:" + (shown == "" ? " none" : shown));
		}

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			SocialService.Later(() => callback(SocialService.signedIn && Array.IndexOf(userIDs, localUser.id) >= 0 ? new IUserProfile[] { localUser } : new IUserProfile[0]));
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			SocialService.Later(() =>
			{
				if (SocialService.signedIn && !reportsFail)
				{
					if (!SocialService.best.TryGetValue(board, out long old) || score > old)
						SocialService.best[board] = score;
					Debug.Log("Game Center: " + board + " score " + score + " (best " + SocialService.best[board] + ")");
				}
				callback(SocialService.signedIn && !reportsFail);
			});
		}

		// Progress only grows; with the completion banner on, reaching 100 shows it once.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			SocialService.Later(() =>
			{
				if (SocialService.signedIn && !reportsFail)
				{
					SocialService.progress.TryGetValue(achievementID, out double old);
					if (progress > old)
						SocialService.progress[achievementID] = progress;
					Debug.Log("Game Center: achievement " + achievementID + " " + SocialService.progress[achievementID].ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "%");
					if (SocialService.completionBanner && old < 100 && progress >= 100)
						Debug.Log("Game Center banner: achievement " + achievementID + " completed");
				}
				callback(SocialService.signedIn && !reportsFail);
			});
		}
	}
}
