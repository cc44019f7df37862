using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Session;

public class ScoresTests
{
	// A session for the platform (as --platform picks it) on its own prefs file (lines "type\tkey\tvalue"), started at scene.
	static void Run(string platform, string scene, string[] prefs, Action<HostSession, StringWriter> body, string level = null)
	{
		Session.Run(scene, prefs, (host, output) =>
		{
			if (level != null)	// chosen on the map
				GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(level));
			host.Run("wait 1");
			body(host, output);
		}, platform);
	}

	// Runs frames until the condition holds, at most 60 s.
	static void Until(HostSession host, Func<bool> done) { WaitFor(host, done, "the condition", 60); }

	static bool Has(StringWriter output, params string[] lines) { return Array.TrueForAll(lines, l => output.ToString().Contains(l)); }

	static LevelSummary Summary() { return (LevelSummary)UnityEngine.Object.FindObjectOfType(typeof(LevelSummary)); }

	static string Name(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	// From the title (signed in there) through the cabin's map to level W1L2 and its summary; saved: W1L2 done with a best
	// of 20, the first storyboard watched, ten animals hit, a phone's rating alert not yet due.
	static readonly string[] ToLevelTwo = { "press PlayButton", "wait 1", "press map", "press ZoomWorld1", "press SelectWorld1Level2", "press SelectWorld1Level2" };
	static readonly string[] LevelTwoDone = { "int\tLevelRecordW1L2\t20", "string\tLastLevelCompleted\tW1L2", "int\tStoryboardWatched1\t1",
		"int\tAnimalHitCount\t10", "int\tnumTimesUntilShowRating\t100" };

	[Fact]
	public void LevelBestOverallTotalAndFullAchievementsReachSteamAndTheTitleReportsThemAgain()
	{
		// W1L1 played without a cut: the stored best 20 is reported, and the tenth animal hit completes HitAnimals10.
		Run("Standalone", "GameScene", new[] { "int\tLevelRecordW1L1\t20", "int\tAnimalHitCount\t10" }, (host, output) =>
		{
			Until(host, () => Has(output, "Steam: achievement HitAnimals10 unlocked", "Steam: JL1_W1L1 uploaded 20 (best 20)", "Steam: JL1_OVERALL uploaded 20 (best 20)"));

			host.Start("TitleScreen");
			host.Run("wait 1.5");
			Assert.Equal(3, output.ToString().Split("Steam: achievement HitAnimals10 unlocked").Length);
		});
	}

	[Fact]
	public void SummaryRowsShowTheLevelsLeaderboardOrOffline()
	{
		// The first board find (W1L1's, as the summary reports its best) fails; the summary's own lookup starts it again.
		Run("Standalone", "GameScene", new[] { "int\tLevelRecordW1L1\t20" }, (host, output) =>
		{
			((ManagedSteam.Steam)Steamworks.SteamInterface).FailingFinds = 1;
			LeaderboardItem row = Summary().leaderboardItems[0];
			Until(host, () => row.gameObject.activeSelf);
			Assert.Equal("1.", row.rank.text);
			Assert.Equal(Environment.UserName, row.name.text);
			Assert.Equal("20", row.score.text);
			Assert.Equal(row.playerColor, row.name.color);
			Assert.False(Summary().leaderboardItems[1].gameObject.activeSelf);
			Assert.False(Summary().leaderboardRetrieving.gameObject.activeSelf);
		});
		// No best yet (W1L2; W1L1 would throw its tutorial group again until cut): a score of 0 is never uploaded, so
		// the board has no entry for the player.
		Run("Standalone", "GameScene", new string[0], (host, output) =>
		{
			Until(host, () => Summary().leaderboardRetrieving.text == "(CURRENTLY OFFLINE)");
			Assert.False(Summary().leaderboardItems[0].gameObject.activeSelf);
		}, "W1L2");
	}

	[Fact]
	public void ScoreloopSignsInTakesScoresAndAchievementsAndPagesTheBoard()
	{
		// The achievements asked for at sign-in answer failed; the credits' achievement is still reported.
		Run("BB10", "LogoScene", LevelTwoDone, (host, output) =>
		{
			Reign.ScoreManager.AchievementRequestsFail = true;
			Until(host, () => Has(output, "Scoreloop: " + Environment.UserName + " signed in"));
			host.Run("wait 1");
			Reign.ScoreManager.AchievementRequestsFail = false;
			Assert.True(GameObject.Find("ScoreloopButton").GetComponent<Renderer>().enabled);

			Do(host, "press CreditsButton", "wait 1", "swipe 100 700 100 700 9", "tap 100 700", "wait 0.5");
			Assert.Contains("Scoreloop: achievement Credits unlocked", output.ToString());

			Do(host, "press ScoreloopButton", "wait 1");
			Assert.True(ScoreloopManager.showingAchievementBoard);
			Assert.Equal(92f, GameObject.Find("AchievementBoard").transform.position.y, 0);
			Assert.Equal("Credits", Name("AchievementName1"));
			Assert.Equal(Color.white, GameObject.Find("AchievementName1").GetComponent<TextMesh>().color);
			Assert.Equal(0.8f, GameObject.Find("AchievementName0").GetComponent<TextMesh>().color.r, 3);
			Do(host, "press NextAchievementsButton", "press NextAchievementsButton");
			Assert.Equal("BuyAllBeards", Name("AchievementName0"));
			Assert.Equal("", Name("AchievementName7"));
			Do(host, "press PrevAchievementsButton");
			Assert.Equal("PlaidAll", Name("AchievementName0"));
			Do(host, "press CloseAchievementsButton");
			Assert.False(ScoreloopManager.showingAchievementBoard);
			Assert.Null(GameObject.Find("AchievementBoard"));

			Do(host, ToLevelTwo);
			Until(host, () => Has(output, "Scoreloop: achievement HitAnimals10 unlocked", "Scoreloop: JL1_W1L2 score 20 (best 20)"));
		});
	}

	[Fact]
	public void GameCenterSignsInTakesProgressAndScoresAndOpensItsScreens()
	{
		Run("iPhone", "TitleScreen", LevelTwoDone, (host, output) =>
		{
			string user = Environment.UserName;
			Assert.Contains("Game Center: " + user + " signed in", output.ToString());
			Assert.False(GameObject.Find("ScoreloopButton").GetComponent<Renderer>().enabled);

			Do(host, "press CreditsButton", "wait 1", "swipe 100 700 100 700 9", "tap 100 700", "wait 0.5");
			Assert.Contains("Game Center banner: achievement Credits completed", output.ToString());
			Do(host, "press ScoreloopButton");
			Assert.Contains("Game Center: achievements UI opens: Credits 100%", output.ToString());

			Do(host, ToLevelTwo);
			Until(host, () => Has(output, "Game Center: achievement HitAnimals10 100%", "Game Center: JL1_W1L2 score 20 (best 20)", "Game Center: JL1_OVERALL score 20 (best 20)"));
			// The entries around the player came back (the summary then names its rows through Steam only, which a phone lacks).
			Until(host, () => !Summary().leaderboardRetrieving.gameObject.activeSelf);
			Do(host, "press leaderboards");
			Assert.Contains("Game Center: leaderboard UI opens: JL1_W1L2 (Week): 1. " + user + " 20", output.ToString());
		});
	}

	[Fact]
	public void GameCenterSendsAFailedScoreOrProgressAgainOnTheNextPass()
	{
		// Game Center answers failed to the credits' achievement and to W1L2's summary; W1L3's summary sends them again.
		Run("iPhone", "TitleScreen", LevelTwoDone, (host, output) =>
		{
			Social.reportsFail = true;
			Do(host, "press CreditsButton", "wait 1", "swipe 100 700 100 700 9", "tap 100 700", "wait 0.5");
			Do(host, ToLevelTwo);
			Until(host, () => Summary() != null && Summary().transform.position == Vector3.zero && tk2dButton.currentMenuIndex == 1);
			host.Run("wait 1");
			Social.reportsFail = false;
			Do(host, "press next");
			Until(host, () => Has(output, "Game Center: JL1_W1L2 score 20 (best 20)", "Game Center: achievement Credits 100%"));
		});
	}
}
