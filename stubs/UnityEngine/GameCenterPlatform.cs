// Stand-in for UnityEngine.SocialPlatforms.GameCenter's GameCenterPlatform (Game Center is not rebuilt): the completion banner setting, and a leaderboard screen that prints what it would show.
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { SocialService.completionBanner = value; }

		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
		{
			string shown = "";
			foreach (Score s in SocialService.Ranked(leaderboardID))
				shown += " " + s.rank + ". " + Social.localUser.userName + " " + s.value;
			Debug.Log("Game Center: leaderboard UI opens: " + leaderboardID + " (" + timeScope + "):" + (shown == "" ? " no scores" : shown));
		}
	}
}
