using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using static Session;

public class ItemsTests
{
	// GameScene playing a level as if the map had chosen it, on its own prefs file (lines "type\tkey\tvalue").
	static void Play(string level, string[] prefs, Action<HostSession, StringWriter> body)
	{
		Session.Run("GameScene", prefs, (host, output) =>
		{
			// W1L1 chosen on the map starts with the tutorial demonstration; the scene's own level is W1L1 without it.
			if (level != "W1L1")
				GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(level));
			else
				CutTutorial(host);
			body(host, output);
		}, fresh: Fresh);
	}

	static void Fresh()
	{
		Engine.Reset();
		GlobalStorage.ClearSingleton();
		typeof(GoalManager).GetField("isDestroyed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	// An item of the store switched on, with its quantity.
	static string[] Owned(params string[] items)
	{
		return items.SelectMany(i => new[] { "int\tInventoryActive" + i + "\t1", "int\tInventoryQuantity" + i + "\t1" }).ToArray();
	}

	static T[] All<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
	}

	// Waits until n items in flight are turning at the top of their flight; they come left to right.
	static TossableItem[] AtTop(HostSession host, int n)
	{
		Func<TossableItem[]> flying = () => All<TossableItem>().Where(t => !t.IsComplete && !t.IsFailure && t.transform.position.z == 5
			&& Mathf.Abs(t.rigidbody.velocity.y) < 1.5f && Mathf.Abs(t.transform.position.y) < 1.5f).OrderBy(t => t.transform.position.x).ToArray();
		WaitFor(host, () => flying().Length >= n, n + " items at the top");
		return flying();
	}

	static Vector2 At(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	// The point of the screen's bottom edge below a world point.
	static Vector2 EdgeBelow(Vector3 world)
	{
		return new Vector2(At(world).x, 10);
	}

	static void Swipe(HostSession host, Vector2 from, Vector2 to, float seconds = 0.2f)
	{
		host.Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0} {4}", from.x, from.y, to.x, to.y, seconds));
	}

	static void Swipe(HostSession host, Vector3 from, Vector3 to)
	{
		Swipe(host, At(from), At(to));
	}

	static void CutDown(HostSession host, Component item)
	{
		Swipe(host, item.transform.position + Vector3.up * 0.55f, item.transform.position - Vector3.up * 0.55f);
	}

	// A swipe across items side by side, at the height of the middle one.
	static void CutAcross(HostSession host, params Component[] items)
	{
		float y = items[items.Length / 2].transform.position.y;
		Swipe(host, new Vector3(items[0].transform.position.x - 0.6f, y, 5), new Vector3(items[items.Length - 1].transform.position.x + 0.6f, y, 5));
	}

	// W1L1's tutorial group, its three upright logs cut clean in one swipe across (67), else it is thrown again.
	static void CutTutorial(HostSession host)
	{
		CutAcross(host, AtTop(host, 3));
		WaitFor(host, () => Total() > 0 && !InteractionController.singleton.IsRecorderPlaying(), "the tutorial's tally");
		host.Run("wait 1");
	}

	static int Total() { return All<ScoreSystem>()[0].TotalScore; }

	static void Tally(HostSession host, int total)
	{
		WaitFor(host, () => Total() > 0 && !InteractionController.singleton.IsRecorderPlaying(), "the tally");
		host.Run("wait 1.5");
		Assert.Equal(total, Total());
	}

	static bool Banner(string text) { return All<tk2dTextMesh>().Any(t => t.text == text); }

	[Fact]
	public void ABarrelExplodesOnItsCutAndCompletesTheItemsWithinItsBlast()
	{
		// W2L1G1: the barrel rises between two upright logs. The logs cut above it (2, 2 x 2, 25) leave it uncut, so the
		// group is thrown again and the score cleared. Cut alone, it takes both: 2 and 2 x 2, and 5 for the group.
		Play("W2L1", new string[0], (host, output) =>
		{
			Func<BombLog[]> atHeight = () => All<BombLog>().Where(b => Mathf.Abs(b.transform.position.y - 0.4f) < 0.01f).ToArray();
			WaitFor(host, () => atHeight().Length > 0, "the barrel at its height");
			BombLog first = atHeight()[0];
			TossableItem[] pair = All<TossableItem>().Where(t => t.isLog).OrderBy(t => t.transform.position.x).ToArray();
			float y = pair[0].transform.position.y + 0.25f;
			Swipe(host, new Vector3(pair[0].transform.position.x - 0.6f, y, 5), new Vector3(pair[1].transform.position.x + 0.6f, y, 5));
			WaitFor(host, () => Total() == 31, "the logs' tally");
			WaitFor(host, () => atHeight().Length > 0 && atHeight()[0] != first, "the group thrown again");
			BombLog barrel = atHeight()[0];
			TossableItem[] logs = All<TossableItem>().Where(t => t.isLog).ToArray();
			CutDown(host, barrel);
			Assert.True(logs.All(l => l.IsComplete));
			Tally(host, 11);
			Assert.Equal("11", All<ScoreSystem>()[0].totalScoreMesh.text);
			Assert.True(barrel == null || !barrel.gameObject.activeSelf);
			Assert.True(logs.All(l => l == null || !l.gameObject.activeSelf));
			Assert.False(GameObject.Find("WhiteOut").GetComponent<Renderer>().enabled);
		});
	}

	[Fact]
	public void TheJugBreaksInThePlaybackAndThrowsLogsWhoseStraightCutsAreMapleShots()
	{
		// W1L5G5: a log, cut before the jug (2, 5 for the group); the jug's three logs hang in a row: 2, 2 x 2, 2 x 3,
		// two maple shots of 5 and 5 for their group.
		Play("W1L5", new string[0], (host, output) =>
		{
			WaitFor(host, () => All<MapleSyrupJug>().Any(j => j.transform.position.y < 3 && j.rigidbody.velocity.y < 1), "the jug");
			MapleSyrupJug jug = All<MapleSyrupJug>()[0];
			TossableItem log = All<TossableItem>().First(t => t.isLog);
			CutAcross(host, log, jug);
			WaitFor(host, () => jug.brokenBottle.activeSelf && All<TossableItem>().Count(t => t.isLog && t.transform.position.z == 5) == 3, "the jug's logs");
			Assert.False(jug.wholeBottle.activeSelf);
			Assert.True(All<TossableItem>().Where(t => t.isLog).All(t => !t.rigidbody.useGravity));
			WaitFor(host, () => Time.timeScale > 0.3f && Total() == 7, "the end of the playback");
			Swipe(host, new Vector3(-1.3f, 0.4f, 5), new Vector3(1.3f, 0.4f, 5));
			Tally(host, 34);
		});
	}

	[Fact]
	public void AMulticutLogNeedsItsPassesAndTheMulticutBeardDoublesThemAtHalfTheScore()
	{
		// W3L5G1's log becomes a multicut of 2 passes worth 1 each; the beard raises the multiplier to 2: 4, and 5.
		// Down to the screen's edge keeps the cut going, and back up through the log makes the second pass.
		Play("W3L5", Owned("BeardMultiCut"), (host, output) =>
		{
			TossableItem log = AtTop(host, 1)[0];
			LogMulticut multi = log.GetComponent<LogMulticut>();
			Assert.Equal(2, log.RequiredNumOfCuts);
			Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantityBeardMultiCut"));
			Vector2 edge = EdgeBelow(log.transform.position);
			Swipe(host, At(log.transform.position + Vector3.up * 0.6f), edge);
			host.Run("frames 20");
			Assert.Equal(1, log.NumOfCutsRemaining);
			Assert.False(log.IsComplete);
			Assert.Equal("multicut1", multi.numberPlane.GetComponent<Renderer>().sharedMaterial.name);
			Swipe(host, edge, At(log.transform.position + Vector3.up * 0.6f));
			Assert.True(log.IsComplete);
			Tally(host, 9);
		});
	}

	[Fact]
	public void EachChildOfABundleWithACutCountNeedsTheBeardsDoubledCount()
	{
		// The level editor tosses a bundle of three logs with a cut count of 2: with the multicut beard each needs 4.
		Play("W1L2", Owned("BeardMultiCut"), (host, output) =>
		{
			WaitFor(host, () => !InteractionController.singleton.IsDisabled, "the level's start");
			LogTosser tosser = All<LogTosser>()[0];
			TossObject toss = new TossObject(12, 180f, 0f, 90f, 3.83f, 0f, 0f) { MultiCutCount = 2 };
			tosser.ManualSpawn(toss, tosser.logsContainer, false, false);
			Assert.Equal(new[] { 4, 4, 4 }, All<TossableItem>().Where(t => t.tossObj == toss).Select(t => t.RequiredNumOfCuts));
		});
	}

	[Fact]
	public void AOneWayLogCutsOnlyTheRightWayUnlessPecanSyrupIsUsed()
	{
		// W1L5G4: a one-way log lying flat cuts downward; upward it fails, or with pecan syrup cuts and uses it up.
		Play("W1L5", new string[0], (host, output) =>
		{
			TossableItem log = AtTop(host, 1)[0];
			Swipe(host, log.transform.position - Vector3.up * 0.55f, log.transform.position + Vector3.up * 0.55f);
			Assert.True(log.IsFailure);
			// Failed, it is pushed away from the screen.
			host.Run("frames 2");
			Assert.True(log.transform.position.z > 6);
		});
		Play("W1L5", Owned("SyrupPecan"), (host, output) =>
		{
			TossableItem log = AtTop(host, 1)[0];
			Swipe(host, log.transform.position - Vector3.up * 0.55f, log.transform.position + Vector3.up * 0.55f);
			Assert.True(log.IsComplete);
			Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantitySyrupPecan"));
			Assert.Equal(1, GamePlayStats.NumOfSyrupsUsedThisLevel);
			WaitFor(host, () => Banner("PECAN SYRUP USED!"), "the syrup message");
			Tally(host, 7);
		});
	}

	[Fact]
	public void AFourWayBlockNeedsOneCutAcrossEachWay()
	{
		// W2L4G4: down through it to the bottom edge, along to the left edge, then across it: both pairs of exits.
		Play("W2L4", new string[0], (host, output) =>
		{
			FourWayTossableItem block = (FourWayTossableItem)AtTop(host, 1)[0];
			Vector3 p = block.transform.position;
			Swipe(host, At(p + Vector3.up * 0.6f), EdgeBelow(p));
			host.Run("frames 10");
			Assert.True(block.Set1Complete && !block.Set2Complete && !block.IsComplete);
			Swipe(host, EdgeBelow(p), new Vector2(10, At(block.transform.position).y));
			Swipe(host, new Vector2(10, At(block.transform.position).y), At(block.transform.position + Vector3.right * 0.8f));
			Assert.True(block.IsComplete);
			Tally(host, 9);
		});
	}

	[Fact]
	public void ASpinnerSpinsAndStopsOnTheCutThatCompletesIt()
	{
		// W2L5G4: one quick swipe across the spinner as it will lie one and a half frames on.
		Play("W2L5", new string[0], (host, output) =>
		{
			SpinnerLog spinner = AtTop(host, 1)[0].GetComponent<SpinnerLog>();
			float a0 = spinner.transform.eulerAngles.z;
			host.Run("frames 1");
			float a1 = spinner.transform.eulerAngles.z, step = ((a1 - a0) % 360 + 540) % 360 - 180;
			Assert.True(Mathf.Abs(step) > 5);
			Vector3 across = Quaternion.Euler(0, 0, a1 + 1.4f * step) * Vector3.up * 0.6f, p = spinner.transform.position;
			Swipe(host, At(p + across), At(p - across), 1 / 60f);
			Assert.True(spinner.GetComponent<TossableItem>().IsComplete);
			float stopped = spinner.transform.eulerAngles.z;
			host.Run("frames 5");
			Assert.Equal(stopped, spinner.transform.eulerAngles.z);
			Tally(host, 7);
		});
	}

	[Fact]
	public void IceMeltsByFireCutInTheSameSwipeOrByCayenneSyrup()
	{
		// iceTutorial: fire log left, ice log right. Ice first fails and the group is thrown again; fire first takes
		// both: 2, 2 x 2, a straight shot of 25 and 5 for the group.
		Play("W2L3", new string[0], (host, output) =>
		{
			TossableItem[] pair = AtTop(host, 2);
			Assert.Equal(TossableItem.Specials.Fire, pair[0].Special);
			Assert.Equal(TossableItem.Specials.Ice, pair[1].Special);
			Swipe(host, pair[1].transform.position + Vector3.right * 0.6f, pair[0].transform.position - Vector3.right * 0.6f);
			Assert.True(pair[1].IsFailure && pair[0].IsComplete);
			WaitFor(host, () => pair.All(t => t == null), "the group thrown again");
			pair = AtTop(host, 2);
			CutAcross(host, pair);
			Assert.True(pair[0].IsComplete && pair[1].IsComplete);
			Tally(host, 36);
		});
		Play("W2L3", Owned("SyrupCayenne"), (host, output) =>
		{
			TossableItem ice = AtTop(host, 2)[1];
			CutAcross(host, ice);
			Assert.True(ice.IsComplete);
			Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantitySyrupCayenne"));
			Assert.Equal(1, GamePlayStats.NumOfSyrupsUsedThisLevel);
		});
	}

	[Fact]
	public void ATimeFreezeLogStopsTheSlowTimeRunningOut()
	{
		// W1L6G5: the time-freeze log cut on the way to the screen's edge, where the cut waits: the slow-time bar stays.
		Play("W1L6", new string[0], (host, output) =>
		{
			TossableItem item = AtTop(host, 2).First(t => t.GetComponent<TimeFreezeItem>() != null);
			Animation clock = item.GetComponentInChildren<Animation>();
			Assert.True(clock.isPlaying);
			Swipe(host, At(item.transform.position + Vector3.up * 0.55f), EdgeBelow(item.transform.position));
			Assert.True(item.IsComplete);
			Assert.False(clock.isPlaying);
			float left = FrozenTimer.singleton.TimerPercentLeft;
			host.Run("frames 20");
			Assert.True(left > 0.5f && left == FrozenTimer.singleton.TimerPercentLeft);
			Assert.Contains(All<PopBonusSwipe>(), p => p.transform.position.x == item.transform.position.x);
		});
	}

	[Fact]
	public void ABundleFliesAsOneBodyUntilTheSwipeComesNearAndItsLogsAreCutApart()
	{
		// W2L6G4: three logs stacked and tied together, cut down through: 2, 4, 6, two straight shots of 25 and 5 for
		// the group.
		Play("W2L6", new string[0], (host, output) =>
		{
			TossableItem[] logs = AtTop(host, 3).OrderBy(l => l.transform.position.y).ToArray();
			Assert.Equal(2, All<FixedJoint>().Length);
			Assert.True(logs.All(l => (l.rigidbody.velocity - logs[1].rigidbody.velocity).magnitude < 0.01f));
			Swipe(host, logs[2].transform.position + Vector3.up * 0.55f, logs[0].transform.position - Vector3.up * 0.55f);
			Assert.Empty(All<FixedJoint>());
			Assert.True(logs.All(l => l.IsComplete));
			Tally(host, 67);
			// A bundle placed as it is, built on waking, keeps its logs and itself once started.
			TossableItemBundle placed = (TossableItemBundle)Resources.Load("GameScene/Bundle", typeof(TossableItemBundle));
			placed.initOnAwake = true;
			GameObject bundle = (GameObject)UnityEngine.Object.Instantiate(placed.gameObject);
			host.Run("frames 2");
			Assert.True(bundle != null && bundle.GetComponentsInChildren<TossableItem>().Length == 3);
		});
	}

	[Fact]
	public void HittingAnAnimalFailsTheCutAndWipesTheScoreUnlessBlueSpruceSyrupIsUsed()
	{
		// W1L1: the tutorial group cut (67), the first log cut (7), the next two missed, then the rabbit of W1L1G10 hit.
		Play("W1L1", new string[0], (host, output) =>
		{
			CutDown(host, AtTop(host, 1)[0]);
			WaitFor(host, () => Total() == 74, "the first tally");
			WaitFor(host, () => All<Animal>().Length > 0, "the rabbit");
			Animal rabbit = All<Animal>()[0];
			AtTop(host, 2);
			Vector3 eye = Camera.main.transform.position;
			CutDown(host, rabbit);
			Assert.True(rabbit.GetComponent<TossableItem>().IsFailure);
			Assert.True(rabbit.reactionSprite.gameObject.activeSelf);
			Assert.NotEqual(eye, Camera.main.transform.position);
			Assert.Equal(1, GamePlayStats.NumOfAnimalHitThisLevel);
			WaitFor(host, () => Time.timeScale > 0.3f, "the game again");
			Assert.Equal(0, Total());
		});
		// The skunk of W2L7G4 raises its tail as the swipe comes near, and leaves its smell.
		Play("W2L7", new string[0], (host, output) =>
		{
			Skunk skunk = AtTop(host, 2).First(t => t.GetComponent<Skunk>() != null).GetComponent<Skunk>();
			CutDown(host, skunk);
			Assert.Equal("skunk2", skunk.sprite.GetCurrentSpriteDef().name);
			Assert.True(skunk.GetComponent<TossableItem>().IsFailure);
			Assert.NotNull(GameObject.Find("SkunkSmell(Clone)"));
		});
		// With blue spruce syrup the score stays; the failed group is thrown again and the syrup used up.
		Play("W1L1", Owned("SyrupBlueSpruce"), (host, output) =>
		{
			for (int i = 0; i < 3; i++)
			{
				CutDown(host, AtTop(host, 1)[0]);
				WaitFor(host, () => Total() == 67 + 7 * (i + 1), "tally " + (i + 1));
			}
			WaitFor(host, () => All<Animal>().Length > 0, "the rabbit");
			Animal rabbit = All<Animal>()[0];
			AtTop(host, 2);
			CutDown(host, rabbit);
			WaitFor(host, () => Banner("BLUE SPRUCE SYRUP USED!"), "the syrup message");
			WaitFor(host, () => All<Animal>().Any(a => a != rabbit), "the group thrown again");
			Assert.Equal(88, Total());
			Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantitySyrupBlueSpruce"));
		});
	}

	[Fact]
	public void BlueSpruceSyrupThrowsAFailedGroupAgainWithItsScoreRolledBack()
	{
		// W1L2G1: one of its two logs cut (2), the other missed.
		Play("W1L2", Owned("SyrupBlueSpruce"), (host, output) =>
		{
			TossableItem[] pair = AtTop(host, 2);
			CutAcross(host, pair[0]);
			WaitFor(host, () => Total() == 2, "the tally");
			WaitFor(host, () => Banner("BLUE SPRUCE SYRUP USED!"), "the syrup message");
			WaitFor(host, () => pair.All(t => t == null) && AtTop(host, 2).Length == 2, "the group thrown again");
			Assert.Equal(0, Total());
			Assert.Equal(1, GamePlayStats.NumOfSyrupsUsedThisLevel);
		});
	}

	[Fact]
	public void BeardsAreUsedAtLevelStartAndEachRaisesTheStartingMultiplier()
	{
		// Speed-up: slow time runs at 0.05, not 0.01. Less-time: the multiplier starts at 2 (the speed-up beard is used
		// up before it is counted), so W3L5G1's log scores 4, and the perfect bonus is doubled: 10.
		Play("W3L5", Owned("BeardSpeedUp", "BeardLessTime"), (host, output) =>
		{
			TossableItem log = AtTop(host, 1)[0];
			Vector2 edge = EdgeBelow(log.transform.position);
			Swipe(host, At(log.transform.position - Vector3.up * 0.5f), edge);
			Assert.Equal(0.05f, Time.timeScale, 4);
			Swipe(host, edge, At(log.transform.position + Vector3.up * 0.6f));
			Tally(host, 14);
			Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantityBeardSpeedUp"));
			Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantityBeardLessTime"));
		});
		// Game-over: W3L5G1 cut (2 x 2, 5), W3L5G2 missed: the level ends there with 0.
		Play("W3L5", Owned("BeardGameOver"), (host, output) =>
		{
			CutDown(host, AtTop(host, 1)[0]);
			WaitFor(host, () => Total() == 9, "the first tally");
			LevelSummary summary = All<LevelSummary>()[0];
			WaitFor(host, () => summary.transform.position == Vector3.zero, "the summary");
			Assert.Equal("0", summary.logScoreText.text);
			Assert.Contains("Research: GameLevelScore W3L5, 0", output.ToString());
		});
		// W1L1 chosen on the map starts with the demonstration, where beards do not work: they are kept for the level.
		Session.Run("GameScene", Owned("BeardSpeedUp", "BeardGameOver", "BeardMultiCut"), (host, output) =>
		{
			GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel("W1L1"));
			WaitFor(host, () => Banner("WATCH HOW TO CHOP!"), "the demonstration");
			Assert.Equal(new[] { 1, 1, 1 }, new[] { "BeardSpeedUp", "BeardGameOver", "BeardMultiCut" }.Select(b => PlayerPrefs.GetInt("InventoryQuantity" + b)));
		}, fresh: Fresh);
	}
}
