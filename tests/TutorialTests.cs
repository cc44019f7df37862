/*
 * Xunit tests that drive a host session through the game's tutorial and level-start flows. Each
 * test builds a TutorialRun, which writes the given saved prefs to its own temporary file and
 * points the engine at it. It then starts the scene and, when a level is given, sets it as the
 * active level before the scene's first frame. Tests alternate scripted input through Do with
 * polling through WaitFor. They then assert on scene objects, static game state and the
 * "Research:" lines in the captured output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A run on its own prefs file (lines "type\tkey\tvalue"), the level chosen as the map would choose it.</summary>
sealed class TutorialRun : IDisposable
{
	/// <summary>
	/// GetTempFileName creates a fresh empty file, so parallel runs never share saved state; the
	/// constructor then overwrites it.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();
	/// <summary>
	/// Collects the host's log, which tests search for "Research:" events and for "Exception".
	/// </summary>
	public readonly StringWriter Output = new StringWriter();
	public readonly HostSession Host;

	/// <summary>
	/// The prefs are written before Engine.PrefsFile is set and the session is created, so the
	/// session starts from that saved state.
	/// </summary>
	public TutorialRun(string scene, string level, string saved = "")
	{
		File.WriteAllText(prefs, saved);
		Engine.PrefsFile = prefs;
		Host = new HostSession(Output, prefs);
		Host.Start(scene);
		// A null level leaves no active level chosen, the case the second test covers.
		if (level != null)	// chosen on the map, before the scene's first frame
			GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(level));
	}

	public void Do(params string[] lines) { Session.Do(Host, lines); }

	/// <summary>
	/// Every wait passes the same limit, 60, to Session.WaitFor.
	/// </summary>
	public void WaitFor(Func<bool> done, string what) { Session.WaitFor(Host, done, what, 60); }

	public static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Find returns null for a missing object, so callers check Find first, as the waits do, or
	/// this throws.
	/// </summary>
	public static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }

	public static LevelManager Level() { return (LevelManager)UnityEngine.Object.FindObjectOfType(typeof(LevelManager)); }

	/// <summary>
	/// Each using block, including each loop iteration, deletes its own prefs file.
	/// </summary>
	public void Dispose() { File.Delete(prefs); }
}

public class TutorialTests
{
	[Fact]
	public void FirstLevelDemonstratesTheCutThenStartsW1L1()
	{
		using TutorialRun run = new TutorialRun("GameScene", "W1L1");
		run.WaitFor(() => TutorialRun.Find("TutorialThinPanel(Clone)") != null, "the first message");
		Assert.Equal("WATCH HOW TO CHOP!", TutorialRun.Text("BannerText"));
		Assert.Equal(3, GameObject.Find("LogsContainer").transform.childCount);
		Assert.NotNull(TutorialRun.Find("TutorialFinger(Clone)"));
		run.Do("wait 1.5", "tap 512 384");
		run.WaitFor(() => TutorialRun.Find("MainText") != null && TutorialRun.Text("MainText") == "DRAW ONE PATH\nTHROUGH THE LOGS!", "the second message");
		run.Do("wait 1.5", "tap 512 384");
		run.WaitFor(() => TutorialRun.Find("TutorialSheet(Clone)") != null, "the sheet");
		// The replayed route cut the group's three logs.
		Assert.Equal(3, GamePlayStats.currTossObjList.Count);
		Assert.All(GamePlayStats.currTossObjList, toss => Assert.Equal(TossObject.CutStatuses.Success, toss.CutStatus));
		run.Do("wait 1", "press TutorialSheet(Clone)", "wait 3");
		Assert.Null(TutorialRun.Find("TutorialSheet(Clone)"));
		Assert.Equal("W1L1", TutorialRun.Level().levelXMLName);
		Assert.False(InteractionController.singleton.IsTutorial || InteractionController.singleton.IsDisabled);
		// Then the player's own tutorial group: missed, it is thrown again; cut clean in one swipe across, W1L1G1 follows.
		run.WaitFor(() => run.Output.ToString().Contains("Research: GameTutorialRetry W1L1"), "the tutorial group thrown again");
		TossableItem[] logs = null;
		// Logs still in play whose vertical speed is under 1.5 are taken as near the top, sorted
		// left to right. The assignment inside the lambda keeps the last query for use below.
		run.WaitFor(() => (logs = UnityEngine.Object.FindObjectsOfType(typeof(TossableItem)).Cast<TossableItem>().Where(l => !l.IsComplete
			&& Mathf.Abs(l.rigidbody.velocity.y) < 1.5f).OrderBy(l => l.transform.position.x).ToArray()).Length == 3, "the logs at the top");
		float y = logs[1].transform.position.y;
		// The swipe runs at the middle log's height from 0.6 left of the leftmost log to 0.6 right
		// of the rightmost. With logs at x -1, 0 and 1 it spans world x -1.6 to 1.6, at depth 5
		// from the camera.
		Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(logs[0].transform.position.x - 0.6f, y, 5));
		Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(logs[2].transform.position.x + 0.6f, y, 5));
		// The invariant culture with the "0" format gives whole pixel values with no locale
		// separators.
		run.Do(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0}", a.x, a.y, b.x, b.y));
		run.WaitFor(() => GamePlayStats.currTossObjList.Count == 1, "W1L1G1's log");
		// Split yields one more piece than there are matches, so this asserts the retry happened
		// exactly once and the clean cut moved on.
		Assert.Equal(1, run.Output.ToString().Split("GameTutorialRetry").Length - 1);
	}

	[Fact]
	public void TheDemonstrationStartsWithoutALevelChosen()
	{
		using TutorialRun run = new TutorialRun("GameScene", null);
		// With no level chosen, only the next level's name is set after the scene starts.
		GlobalStorage.Instance.nextLevelXMLName = "Tutorial1";
		run.WaitFor(() => TutorialRun.Find("TutorialThinPanel(Clone)") != null, "the first message");
		Assert.DoesNotContain("Exception", run.Output.ToString());
	}

	[Fact]
	public void CompletedFirstLevelAsksWhetherToReplayTheTutorial()
	{
		// Asked as the level starts and again on its summary's retry; replayed, the sheet closes on the summary's page.
		foreach (bool replay in new[] { true, false })
		{
			using TutorialRun run = new TutorialRun("GameScene", "W1L1", "int\tLevelRecordW1L1\t14\n");
			run.WaitFor(() => TutorialRun.Find("ReplayTutorialPopup") != null, "the question");
			run.Do("press skip");
			// The summary counts as shown once it sits at the origin with menu page 1 in force.
			run.WaitFor(() => TutorialRun.Find("LevelSummary").transform.position == Vector3.zero && tk2dButton.currentMenuIndex == 1, "the summary");
			run.Do("press retry");
			run.WaitFor(() => TutorialRun.Find("ReplayTutorialPopup") != null, "the question again");
			run.Do("press " + (replay ? "replay" : "skip"), "wait 2");
			Assert.Null(TutorialRun.Find("ReplayTutorialPopup"));
			Assert.Equal(1, tk2dButton.currentMenuIndex);	// the page in force before the question
			Assert.Equal(replay ? "Tutorial1" : "W1L1", TutorialRun.Level().levelXMLName);
			Assert.Equal(replay, TutorialRun.Find("Banner(Clone)") != null);
			if (!replay)
				continue;
			run.WaitFor(() => TutorialRun.Find("TutorialThinPanel(Clone)") != null, "the first message");
			run.Do("wait 1.5", "tap 512 384");
			run.WaitFor(() => TutorialRun.Find("MainText") != null && TutorialRun.Text("MainText") == "DRAW ONE PATH\nTHROUGH THE LOGS!", "the second message");
			run.Do("wait 1.5", "tap 512 384");
			run.WaitFor(() => TutorialRun.Find("TutorialSheet(Clone)") != null, "the sheet");
			run.Do("wait 1", "press TutorialSheet(Clone)", "wait 3");
			Assert.Null(TutorialRun.Find("TutorialSheet(Clone)"));
			// After the replayed demonstration, play returns to W1L1 with its three-log group.
			run.WaitFor(() => GameObject.Find("LogsContainer").transform.childCount == 3 && TutorialRun.Level().levelXMLName == "W1L1", "the player's tutorial group");
		}
	}

	[Fact]
	public void GroupBannersShowOnlyTheFirstTimeAndEndWithTheirAnimation()
	{
		foreach (bool completed in new[] { false, true })
		{
			using TutorialRun run = new TutorialRun("GameScene", "W2L1", completed ? "int\tLevelRecordW2L1\t1000\n" : "");
			run.WaitFor(() => GameObject.Find("LogsContainer").transform.childCount > 0, "the first group");
			Assert.Equal(!completed, TutorialRun.Find("Banner(Clone)") != null);
			if (completed)
				continue;
			Assert.Equal("CUT EXPLODING BARRELS!", TutorialRun.Text("BannerText"));
			// The banner removes itself once its animation ends, with no input.
			run.WaitFor(() => TutorialRun.Find("Banner(Clone)") == null, "the banner's end");
		}
	}

	[Fact]
	public void FirstLevelOfSessionGoesThroughTheAnimaticToTheLevel()
	{
		using TutorialRun run = new TutorialRun("HomeBase", null, "string\tLastLevelCompleted\tW1L1\nint\tLevelRecordW1L1\t14\n");
		run.Do("wait 1", "press map", "wait 1", "press ZoomWorld1", "wait 1", "press SelectWorld1Level2", "press SelectWorld1Level2");
		run.WaitFor(() => TutorialRun.Find("AnimaticCamera") != null && TutorialRun.Find("AnimaticCamera").GetComponent<Camera>().enabled, "the animatic");
		run.Do("wait 3");
		FrameSetter frames = (FrameSetter)UnityEngine.Object.FindObjectOfType(typeof(FrameSetter));
		// The animatic frame follows its audio at 24 frames per second, within one frame: at 3.0
		// seconds of audio it must lie in 71 to 73.
		Assert.InRange(frames.frame, (int)(frames.audio.time * 24) - 1, (int)(frames.audio.time * 24) + 1);
		Assert.True(frames.frame > 48 && TutorialRun.Find("Frame0").GetComponent<Renderer>().enabled);
		run.WaitFor(() => TutorialRun.Find("IntroAnimation") == null, "the white-out");
		Assert.False(GlobalStorage.Instance.IsFirstLevelOfSession);
		// The level start is not logged until the intro has finished.
		Assert.DoesNotContain("GameLevelStart", run.Output.ToString());
		run.WaitFor(() => run.Output.ToString().Contains("Research: GameLevelStart W1L2"), "the level after the forest explosion");
		string log = run.Output.ToString();
		Assert.True(log.IndexOf("Loaded scene IntroAnimation") < log.IndexOf("Loaded scene GameScene"));
		Assert.Equal("HomeBase", Application.loadedLevelName);
	}
}
