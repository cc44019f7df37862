using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Session;

public class GameplayTests
{
	// GameScene on its own prefs file (lines "type\tkey\tvalue"), playing level as if the map had chosen it, or with
	// null the scene's own level, W1L1 (which the map would open with its tutorial).
	static void Play(string level, string[] prefs, Action<HostSession, StringWriter> body)
	{
		Session.Run("GameScene", prefs, (host, output) =>
		{
			if (level != null)
				GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(level));
			body(host, output);
		});
	}

	static TossableItem[] Flying()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(TossableItem)).Cast<TossableItem>().Where(l => !l.IsComplete && !l.IsFailure).ToArray();
	}

	// Waits until n logs are turning at the top of their flight, as look would show them.
	static TossableItem[] AtTop(HostSession host, int n)
	{
		WaitFor(host, () => Flying().Count(l => Mathf.Abs(l.rigidbody.velocity.y) < 1.5f) >= n, n + " logs at the top");
		return Flying().OrderBy(l => l.transform.position.x).ToArray();
	}

	// A swipe between two world points of the log plane, aimed through the camera that draws the logs.
	static void Swipe(HostSession host, Vector3 from, Vector3 to)
	{
		Vector3 a = Camera.main.WorldToScreenPoint(from), b = Camera.main.WorldToScreenPoint(to);
		host.Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0}", a.x, a.y, b.x, b.y));
	}

	static void CutDown(HostSession host, TossableItem log)
	{
		Swipe(host, log.transform.position + Vector3.up * 0.55f, log.transform.position - Vector3.up * 0.55f);
	}

	// The vertical logs side by side, swiped through from left to right at the height of the one in the middle.
	static void CutAcross(HostSession host, TossableItem[] logs)
	{
		float y = logs[logs.Length / 2].transform.position.y;
		Swipe(host, new Vector3(logs[0].transform.position.x - 0.6f, y, 5), new Vector3(logs[logs.Length - 1].transform.position.x + 0.6f, y, 5));
	}

	// W1L1's tutorial group (played when the level was not completed before, tossed again until it is cut clean):
	// its three upright logs in one straight swipe, 67 with the combo and bonuses.
	static void CutTutorial(HostSession host)
	{
		CutAcross(host, AtTop(host, 3));
		WaitFor(host, () => Score().TotalScore == 67, "the tutorial's tally");
	}

	static ScoreSystem Score() { return (ScoreSystem)UnityEngine.Object.FindObjectOfType(typeof(ScoreSystem)); }

	static LevelSummary Summary() { return (LevelSummary)UnityEngine.Object.FindObjectOfType(typeof(LevelSummary)); }

	static bool SummaryShown() { return Summary() != null && Summary().transform.position == Vector3.zero; }

	[Fact]
	public void ALevelIsPlayedFromItsTossesToItsSummary()
	{
		// W1L1 (bronze 5, gold 10). The tutorial group cut (67). Group 1 cut: 2 for the log, 5 for the perfect group.
		// Group 2 missed: its log falls away. Group 3 cut. The first score is saved; the reserve gets 81 (and 200 for the three goals completed).
		Play(null, new[] { "int\tLogReserve\t30" }, (host, output) =>
		{
			CutTutorial(host);
			CutDown(host, AtTop(host, 1)[0]);
			WaitFor(host, () => Score().TotalScore == 74, "the first tally");
			TossableItem missed = AtTop(host, 1)[0];
			WaitFor(host, () => missed == null || !missed.gameObject.activeSelf, "the missed log to fall");
			Assert.Equal(74, Score().TotalScore);
			CutDown(host, AtTop(host, 1)[0]);
			WaitFor(host, SummaryShown, "the summary");
			Assert.Equal("81", Summary().logScoreText.text);
			Assert.Equal("FIRST SWING", Summary().levelNameText.text);
			Assert.Equal(81, PlayerPrefs.GetInt("LevelRecordW1L1"));
			Assert.Equal(311, PlayerPrefs.GetInt("LogReserve"));
			Assert.Equal("W1L1", PlayerPrefs.GetString("LastLevelCompleted"));
			Assert.Equal("W1L2", PlayerPrefs.GetString("RecommendedNextLevel"));
			Assert.True(Summary().firstTimeButtonsContainer.activeSelf && !Summary().nextMedalContainer.activeSelf);
			WaitFor(host, () => GameObject.Find("Animal") != null
				&& GameObject.Find("Animal").GetComponent<Animal>().sashSprite.GetCurrentSpriteDef().name == "RabbitGold", "the gold fanfare");
		});
	}

	[Fact]
	public void TheSummaryKeepsABetterRecordAndSavesTheProgressItReaches()
	{
		// A weaker run of the world's last level: the record and reserve stay; the level counts as completed, and
		// world 2 is still locked, so the next level recommended is this one.
		Play("W1L6", new[] { "int\tLevelRecordW1L6\t20", "string\tLastLevelCompleted\tW1L5", "int\tLogReserve\t30" }, (host, output) =>
		{
			WaitFor(host, SummaryShown, "the summary");
			Assert.Equal(20, PlayerPrefs.GetInt("LevelRecordW1L6"));
			Assert.Equal("20", Summary().bestLogScoreText.text);
			Assert.Equal(30, PlayerPrefs.GetInt("LogReserve"));
			Assert.Equal("W1L6", PlayerPrefs.GetString("LastLevelCompleted"));
			Assert.Equal("W1L6", PlayerPrefs.GetString("RecommendedNextLevel"));
			Assert.Equal(1, PlayerPrefs.GetInt("WorldBlocked1"));
			Assert.Equal("24", Summary().nextMedalNumText.text);
		});
	}

	[Fact]
	public void SummaryButtonsRetryPlayNextAndLeave()
	{
		// W1L2 already has a record (bronze is 8), so its summary offers "next" even after a run without a cut.
		Play("W1L2", new[] { "int\tLevelRecordW1L2\t9" }, (host, output) =>
		{
			WaitFor(host, () => SummaryShown() && tk2dButton.currentMenuIndex == 1, "the summary");
			Do(host, "press retry", "key Escape");	// the summary is left: the key no longer takes it to the cabin
			WaitFor(host, () => Flying().Length > 0, "the retried level");
			Assert.Equal("W1L2", ((LevelManager)UnityEngine.Object.FindObjectOfType(typeof(LevelManager))).levelXMLName);
			WaitFor(host, () => SummaryShown() && tk2dButton.currentMenuIndex == 1, "the second summary");
			host.Run("press next");
			WaitFor(host, () => Flying().Length > 0, "the next level");
			Do(host, "press next", "wait 1"); // the summary waits off screen
			Assert.Contains("no control next on screen", output.ToString());
			Assert.Equal("W1L3", ((LevelManager)UnityEngine.Object.FindObjectOfType(typeof(LevelManager))).levelXMLName);
		});
		// The store button shows once 1-4 is completed.
		Play("W1L2", new[] { "string\tLastLevelCompleted\tW1L4" }, (host, output) =>
		{
			WaitFor(host, () => SummaryShown() && tk2dButton.currentMenuIndex == 1, "the summary");
			host.Run("press store");
			host.Run("wait 1");
			Assert.True(StoreManager.Instance.IsOpen);
			host.Run("press ExitButton");
			host.Run("wait 1");
			Assert.False(StoreManager.Instance.IsOpen);
			host.Run("key Escape");
			WaitFor(host, () => Application.loadedLevelName == "HomeBase", "the cabin");
		});
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsContinueRetryAndGoHome()
	{
		Play("W1L2", new string[0], (host, output) =>
		{
			host.Run("wait 1");
			Func<string, string> tapAt = name =>
			{
				Vector3 p = GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(GameObject.Find(name).transform.position);
				return string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}", p.x, p.y);
			};
			host.Run(tapAt("PauseBtn"));
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0f, GameObject.Find("PauseMenu").transform.position.y);
			Assert.Equal("SCORE: 0", GameObject.Find("PauseScore").GetComponent<tk2dTextMesh>().text);
			host.Run("key Escape");
			Assert.Equal(0.4f, Time.timeScale, 3);
			Assert.Equal(5f, GameObject.Find("PauseMenu").transform.position.y);
			host.Run("key Escape");	// paused again
			host.Run(tapAt("RetryBtn"));
			host.Run("wait 0.5");
			Assert.Equal(2, output.ToString().Split("Loaded scene GameScene").Length - 1);
			host.Run("wait 1");
			host.Run(tapAt("PauseBtn"));
			host.Run(tapAt("HomeBaseBtn"));
			WaitFor(host, () => Application.loadedLevelName == "HomeBase", "the cabin");
		});
	}

	[Fact]
	public void AnInfiniteLevelEndsAfterThreeFailedGroupsWithoutAMedal()
	{
		Play("W1L7", new string[0], (host, output) =>
		{
			host.Run("wait 1");
			Assert.True(GameObject.Find("TotalFail") != null);
			Assert.Equal("3", GameObject.Find("FailTotalText").GetComponent<tk2dTextMesh>().text);
			WaitFor(host, SummaryShown, "the summary");
			host.Run("wait 2");
			Assert.Equal("0", Score().failTotalText.text);
			Assert.True(Summary().infinitreeLogo.activeSelf);
			Assert.False(Summary().nextMedalContainer.activeSelf);
			Assert.Null(GameObject.Find("Animal"));
			// Restarted, or begun again in the same scene as the level editor's start does, it has its three tries again.
			((LevelManager)UnityEngine.Object.FindObjectOfType(typeof(LevelManager))).RestartLevel();
			Assert.Equal("3", Score().failTotalText.text);
			WaitFor(host, () => Score().failTotalText.text == "0", "the three tries used again");
			((MainGameInitManager)UnityEngine.Object.FindObjectOfType(typeof(MainGameInitManager))).BeginLevel();
			Assert.Equal("3", Score().failTotalText.text);
		});
	}

	[Fact]
	public void TheLevelsWeatherAndWorldTexturesAreSet()
	{
		Play("W2L1", new string[0], (host, output) =>
		{
			host.Run("wait 0.5");
			WeatherManager weather = (WeatherManager)UnityEngine.Object.FindObjectOfType(typeof(WeatherManager));
			Assert.True(weather.rainParticleEmitter.emit);
			Assert.False(weather.snowParticleEmitter.emit);
			Assert.Equal("BackgroundRainforest", GameObject.Find("Background").GetComponent<Renderer>().material.mainTexture.name);
			Assert.Equal("BackgroundRainforest_sky", GameObject.Find("SkyClouds").GetComponent<Renderer>().material.mainTexture.name);
			Assert.Equal("w2_logTexture", AtTop(host, 1)[0].logRenderer.material.mainTexture.name);
			Assert.Equal("stump_bg_plane_world2", GameObject.Find("Stump2").GetComponent<Renderer>().material.mainTexture.name);
		});
	}

	[Fact]
	public void AStraightSwipeThroughTwoLogsEarnsTheStraightShot()
	{
		// Two upright logs side by side: 2 and 2 x 2 for the combo, 25 for the straight shot, 5 for the perfect group.
		Play("W1L2", new string[0], (host, output) =>
		{
			CutAcross(host, AtTop(host, 2));
			WaitFor(host, () => Score().TotalScore > 0, "the tally");
			Assert.Equal(36, Score().TotalScore);
		});
	}

	[Fact]
	public void AFailedCutResetsTheMultiplier()
	{
		// Upright, lying, upright: the lying log is entered from its end and fails, so the third log scores 2 x 1 again,
		// not 2 x 2, and the group earns no perfect bonus; the line through the two cut logs is a straight shot (25).
		Play("W1L3", new string[0], (host, output) =>
		{
			CutAcross(host, AtTop(host, 3));
			WaitFor(host, () => Score().TotalScore > 0, "the tally");
			Assert.Equal(29, Score().TotalScore);
		});
	}

	[Fact]
	public void OnlyACutThatLeavesNoLogOfTheGroupUncutEarnsThePerfectBonus()
	{
		// W1L2's second group throws its second log 0.6 s after the first: cutting the first alone scores 2 and no bonus.
		Play("W1L2", new string[0], (host, output) =>
		{
			TossableItem[] pair = AtTop(host, 2);
			WaitFor(host, () => pair.All(l => l == null || !l.gameObject.activeSelf), "the first group to go");
			CutDown(host, AtTop(host, 1)[0]);
			WaitFor(host, () => Score().TotalScore > 0, "the tally");
			host.Run("wait 2");
			Assert.Equal(2, Score().TotalScore);
		});
	}
}
