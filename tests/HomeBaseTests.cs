/*
 * Drives the cabin scene (HomeBase), and its entry from the title screen, through a scripted host,
 * then checks scene objects, the static menu index and saved prefs. HomeRun writes a temp prefs
 * file and sets Engine.PrefsFile to it, then optionally seeds saved progress through SaveData.
 * Start next builds a HostSession on that same path and loads a scene. Do, Tap and Text then act
 * on and read the live session. Dispose deletes the file. The tests read Unity statics such as
 * Application.loadedLevelName and tk2dButton.currentMenuIndex directly after their waits.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A home-base run on its own prefs file, started as the console starts it.</summary>
sealed class HomeRun : IDisposable
{
	/// <summary>
	/// GetTempFileName creates an empty file with a unique name, so each run keeps its own prefs;
	/// Dispose removes it.
	/// </summary>
	public readonly string Prefs = Path.GetTempFileName();
	/// <summary>
	/// Collects what the host writes, which tests search for lines such as "Research:
	/// CabinClickFire".
	/// </summary>
	public readonly StringWriter Output = new StringWriter();
	/// <summary>
	/// Null until Start is called; Do and Tap need it set.
	/// </summary>
	public HostSession Host;

	/// <summary>Saved progress: the highest level completed, each regular level up to it with the record, every storyboard watched.</summary>
	public HomeRun(string highest = null, int record = 0, string extraPrefs = "")
	{
		// The raw lines given (tab-separated type, key and value rows) are written first, so these
		// keys sit in the file before any seeding below adds to it.
		File.WriteAllText(Prefs, extraPrefs);
		// Set before the SaveData calls so that seeding and the later session use this file.
		Engine.PrefsFile = Prefs;
		if (highest != null)
		{
			WorldLevel top = new WorldLevel(highest);
			SaveData.SetHighestLevelCompleted(top);
			// Levels seeded per world, one fewer than the level-details counts 7, 10, 10, 1 for
			// worlds 1 to 3, which leaves out their final infinite level. The inner loop stops at
			// the count or at the first level past top. For example, "W1L3" records W1L1 to W1L3
			// only, and world 2 stops at once; "W4L1" records all 25.
			int[] levels = { 6, 9, 9, 1 };
			for (int w = 1; w <= 4; w++)
				for (int l = 1; l <= levels[w - 1] && new WorldLevel(w, l) <= top; l++)
					SaveData.SetRecordLogSplitByWorldLevel(new WorldLevel(w, l), record);
			// Storyboards 1 to 5 are marked only when progress is seeded; a fresh run leaves them
			// unwatched.
			for (int i = 1; i <= 5; i++)
				SaveData.SetStoryboardAsWatched(i);
		}
	}

	/// <summary>
	/// Returns this so that construction and start chain in one using declaration; MailTests passes
	/// "Android" for touch input.
	/// </summary>
	public HomeRun Start(string scene, string platform = "Standalone")
	{
		Host = new HostSession(Output, Prefs, platform);
		Host.Start(scene);
		return this;
	}

	public void Do(params string[] lines) { Session.Do(Host, lines); }

	/// <summary>Taps the active object's screen point through the main camera.</summary>
	public void Tap(string name)
	{
		// Converts the named object's world position to a screen point through Camera.main.
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		// Invariant formatting keeps '.' as the decimal mark whatever the machine's culture.
		Host.Run(FormattableString.Invariant($"tap {p.x} {p.y}"));
	}

	public static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	/// <summary>
	/// Removes only the prefs file.
	/// </summary>
	public void Dispose() { File.Delete(Prefs); }
}

public class HomeBaseTests
{
	/// <summary>
	/// With every regular level at 1000 and W4L1 completed, entering from the title screen shows
	/// the ending line, the trophy, and four achievements at 100.
	/// </summary>
	[Fact]
	public void TitleStartEntersCabinWithReturnWorkAndEscapeLeaves()
	{
		using HomeRun run = new HomeRun("W4L1", 1000).Start("TitleScreen");
		run.Do("wait 1", "press PlayButton", "wait 1");
		Assert.Equal("HomeBase", Application.loadedLevelName);
		Assert.StartsWith("It's over.", HomeRun.Text("JackBubble"));
		Assert.True(GameObject.Find("Trophy").GetComponent<Renderer>().enabled);
		foreach (string a in new[] { "BeatWorld4", "BronzeAll", "GoldAll", "PlaidAll" })
			Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgress" + a));

		run.Do("key Escape", "wait 1");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	/// <summary>
	/// No level progress; paintings 1 and 3 are owned with 1 active, plus a classy hat and maple
	/// syrup. The picture tap moves the active painting from 1 to 3.
	/// </summary>
	[Fact]
	public void CabinTapsSparkFireCyclePicturesAndPushAnimals()
	{
		using HomeRun run = new HomeRun(null, 0, "int\tInventoryQuantityPainting1\t1\nint\tInventoryQuantityPainting3\t1\n" +
			"int\tInventoryActivePainting1\t1\nint\tInventoryQuantityHatClassy\t1\nint\tInventoryQuantitySyrupMaple\t1\n").Start("HomeBase");
		run.Do("wait 2.5", "press FireplaceClicked", "press PictureClicked");
		// Only an owned syrup appears on the cabinet.
		Assert.NotNull(GameObject.Find("Cabinet/SyrupMaple"));
		Assert.Null(GameObject.Find("Cabinet/SyrupPecan"));
		Assert.Contains("Research: CabinClickFire", run.Output.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("InventoryActivePainting1"));
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryActivePainting3"));

		Transform rabbit = GameObject.Find("Rabbit").transform;
		// Height taken before the tap; 0.3 s later the rabbit must be over 0.05 higher.
		float y = rabbit.position.y;
		run.Tap("Rabbit");
		run.Do("wait 0.3");
		Assert.True(rabbit.position.y > y + 0.05f);
		Assert.Equal("Classy", PlayerPrefs.GetString("AnimalHatRabbit"));
		Assert.True(GameObject.Find("HatClassy") != null);
		Assert.Equal(1, PlayerPrefs.GetInt("AnimalClickCount"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("AchievementProgressTapAnimals"));
	}

	/// <summary>
	/// Only world 1 is unlocked at W1L3, so zooming world 2 leaves the map index at 2. A played
	/// level shows its best and award target ("15 FOR" at 12), while the unplayed W1L4 shows "12
	/// FOR" and no best.
	/// </summary>
	[Fact]
	public void MapZoomsOnlyUnlockedWorldsAndShowsLevelDetails()
	{
		using HomeRun run = new HomeRun("W1L3", 12).Start("HomeBase");
		run.Do("wait 0.5", "press map", "press ZoomWorld2");
		Assert.Equal(2, tk2dButton.currentMenuIndex);
		Assert.Null(GameObject.Find("World2"));

		run.Do("press ZoomWorld1", "press SelectWorld1Level2", "wait 0.5");
		Assert.Equal(3, tk2dButton.currentMenuIndex);
		Assert.Equal("TWO AT ONCE", HomeRun.Text("LevelName"));
		Assert.Equal("BEST: 12", HomeRun.Text("HighScore"));
		Assert.Equal("15 FOR", HomeRun.Text("ScoreToNextAward"));
		Assert.NotNull(GameObject.Find("AnimalPlaceholder/Hello/Sash"));
		string animal = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(1, 2)).AnimalName;
		Assert.Equal("", PlayerPrefs.GetString("AnimalHat" + animal + "Summary(Clone)"));	// its hat is kept under its animal's name
		run.Do("press SelectWorld1Level4", "wait 0.5");
		Assert.Equal("12 FOR", HomeRun.Text("ScoreToNextAward"));
		Assert.Null(GameObject.Find("HighScore"));

		run.Do("press BackToHome", "wait 0.5");
		Assert.Equal(2, tk2dButton.currentMenuIndex);
		run.Do("press closemap", "wait 0.5");
		Assert.False(Map.Instance.IsOpen);
		Assert.Equal(1, tk2dButton.currentMenuIndex);

		// A level past the next playable one takes no press: the details and the play button stay, and it plays W1L4.
		run.Do("press map", "press ZoomWorld1", "press SelectWorld1Level4", "wait 0.5");
		Vector3 play = GameObject.Find("PlayCurrentLevel").transform.position;
		// Pressed twice because, as the next test shows, a second press on the selected level
		// plays it.
		run.Do("press SelectWorld1Level6", "press SelectWorld1Level6", "wait 0.5");
		// "SPIN CYCLE" is W1L4's name, as the loading screen in the next test shows.
		Assert.Equal("SPIN CYCLE", HomeRun.Text("LevelName"));
		Assert.Equal(play, GameObject.Find("PlayCurrentLevel").transform.position);
		run.Do("press PlayCurrentLevel", "wait 0.3");
		Assert.Equal("W1L4", GlobalStorage.Instance.nextLevelXMLName);
	}

	[Fact]
	public void PlayingALevelShowsLoadingScreenThenLoadsTheGame()
	{
		using HomeRun run = new HomeRun("W1L3", 12).Start("HomeBase");
		// Cleared before the level is chosen.
		GlobalStorage.Instance.IsFirstLevelOfSession = false;
		// The second press on an already selected level starts it.
		run.Do("wait 0.5", "press map", "press ZoomWorld1", "press SelectWorld1Level4", "press SelectWorld1Level4", "wait 0.3");
		Assert.Equal(10f, Camera.main.transform.position.x);
		Assert.Equal("SPIN CYCLE", HomeRun.Text("GameLoadingScreen/LevelName"));
		Assert.Equal("W1L4", GlobalStorage.Instance.nextLevelXMLName);
		// After 0.3 s the loading screen is up but HomeBase is still loaded; GameScene follows
		// within 2 more seconds.
		Assert.Equal("HomeBase", Application.loadedLevelName);

		run.Do("wait 2");
		Assert.Equal(LoaderIntermediate.LoadSceneTypes.Game, GlobalStorage.Instance.LoadSceneType);
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	/// <summary>
	/// The win screen sets the menu index to -2 and holds BeatWorld4 at 0. A tap after one second
	/// restores index 1, awards the achievement and clears the flag.
	/// </summary>
	[Fact]
	public void WinScreenLocksCabinUntilPressedAfterItsLockTime()
	{
		using HomeRun run = new HomeRun("W4L1", 1000).Start("HomeBase");
		GlobalStorage.Instance.IsFirstReturnToHomeBaseSinceCompletingTheGame = true;
		run.Do("wait 0.5", "press map", "tap 400 650");
		Assert.NotNull(GameObject.Find("WinScreen(Clone)"));
		Assert.False(Map.Instance.IsOpen);
		Assert.Equal(-2, tk2dButton.currentMenuIndex);
		Assert.Equal(0f, PlayerPrefs.GetFloat("AchievementProgressBeatWorld4"));

		run.Do("wait 1", "tap 400 650");
		Assert.Equal(1, tk2dButton.currentMenuIndex);
		Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressBeatWorld4"));
		Assert.False(GlobalStorage.Instance.IsFirstReturnToHomeBaseSinceCompletingTheGame);
	}

	/// <summary>
	/// Every world's details XML is parsed. The last level of worlds 1 to 3 must be infinite, and
	/// thresholds must be positive and never fall from Bronze up to Plaidinum.
	/// </summary>
	[Fact]
	public void LevelDetailsDataHoldsTheNamedLevelsWithRisingThresholdsAndTheirAnimals()
	{
		using HomeRun run = new HomeRun("W4L1").Start("HomeBase");
		AnimalSummaryList animals = (AnimalSummaryList)UnityEngine.Object.FindObjectOfType(typeof(AnimalSummaryList));
		int[] counts = { 7, 10, 10, 1 };
		for (int w = 1; w <= 4; w++)
		{
			WorldDetailsObject world = LevelDetailsXMLParser.ParseLevelDetailsXML(ResourceLoader.LoadXMLFromResources("LevelDetailsWorld" + w, "LevelDetailsXML"), w);
			Assert.Equal(counts[w - 1], world.LevelDetailsObjList.Count);
			for (int l = 1; l <= counts[w - 1]; l++)
			{
				LevelDetailsObject level = world.LevelDetailsObjList[l - 1];
				Assert.Equal(new WorldLevel(w, l), level.WorldLevel);
				Assert.Equal(w < 4 && l == counts[w - 1], level.IsInfinite);
				// Stops below Plaidinum because each step compares s with s + 1; Plaidinum's value
				// is then at least the positive one before it.
				for (var s = LevelDetailsObject.AwardStatuses.Bronze; s < LevelDetailsObject.AwardStatuses.Plaidinum; s++)
					Assert.True(level.GetThreshold(s) > 0 && level.GetThreshold(s) <= level.GetThreshold(s + 1), level.XMLFileName);
				if (level.IsInfinite)
					continue;
				// Index l - 1 holds because the infinite level is the last in each list.
				Assert.Equal(level.AnimalName, animals.GetWorldList(w)[l - 1].name);
				Assert.NotNull(Resources.Load("AnimalSummary/" + level.AnimalName + "Summary"));
			}
		}
	}
}
