// Stand-in for UnityEngine.SocialPlatforms.GameCenter's GameCenterPlatform (Game Center is not rebuilt): there is no platform UI to show.
namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { }
	}
}
