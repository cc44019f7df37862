/*
 * Drives the cabin's store through a host session and checks what its presses save in the prefs
 * file and show on screen. Each test writes its own prefs file. Most tests use OpenStore, which
 * seeds only the log reserve, starts the cabin and opens the store. The rest write the file
 * directly when they need other keys or another scene. The constructor and Dispose close any store
 * still open, and Dispose removes the file.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Session;

public class StoreTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own temp file.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	// A store left open stays subscribed to the static InventoryChanged after its scene is gone, which a fresh
	// run starts without (closed after each test too).
	public StoreTests()
	{
		CloseStore();
	}

	public void Dispose()
	{
		CloseStore();
		File.Delete(prefs);
	}

	static void CloseStore()
	{
		// Instance is null when no store has been opened yet.
		if (StoreManager.Instance != null)
			StoreManager.Instance.Close();
	}

	// The cabin with the given logs saved, its store opened from the store button.
	HostSession OpenStore(int logs)
	{
		// The file is overwritten, so every key other than the log reserve starts unset.
		File.WriteAllText(prefs, "int\tLogReserve\t" + logs + "\n");
		HostSession host = new HostSession(new StringWriter(), prefs);
		host.Start("HomeBase");
		Do(host, "wait 2", "press StoreButton", "wait 1");
		Assert.True(StoreManager.Instance.IsOpen);
		return host;
	}

	static bool Active(string path) { return GameObject.Find(path) != null; }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void OpensFromTheCabinWithRowsBuiltOnceAndClosesByEscapeAndBackButton()
	{
		HostSession host = OpenStore(0);
		Transform table = GameObject.Find("Table").transform;
		Assert.Equal(33, table.childCount);
		// Menu index 6 while the store is open; closing it returns the index to the cabin's 1.
		Assert.Equal(6, tk2dButton.currentMenuIndex);
		Do(host, "press 14 JACK", "wait 1");
		Assert.True(Active("14 JACK/OpenItems"));

		Do(host, "key Escape", "wait 1");
		Assert.False(StoreManager.Instance.IsOpen);
		Assert.Equal(1, tk2dButton.currentMenuIndex);
		Assert.Equal("HomeBase", Application.loadedLevelName);

		Do(host, "press StoreButton", "wait 1");
		// Still 33 rows after reopening, so opening again adds no rows, and the row expanded
		// before is folded.
		Assert.Equal(33, table.childCount);
		Assert.False(Active("14 JACK/OpenItems"));
		Do(host, "press ExitButton", "wait 1");
		Assert.False(StoreManager.Instance.IsOpen);
	}

	[Fact]
	public void BuyingWithLogsTakesThePriceAndSavesTheActiveItem()
	{
		// With 600 logs, the first purchase costs 500 and leaves 100, too few for the second. Only
		// Painting1 is owned and active, and 500 of 5000 spent logs gives 10% achievement
		// progress.
		HostSession host = OpenStore(600);
		Do(host, "press 14 JACK", "wait 1", "press BuyButton", "press 15 RANGER", "wait 1", "press BuyButton");

		Assert.Equal(100, PlayerPrefs.GetInt("LogReserve"));
		Assert.Equal("100", Text("TotalLogs"));
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryQuantityPainting1"));
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryActivePainting1"));
		Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantityPainting2"));
		Assert.Equal(500, PlayerPrefs.GetInt("TotalLogsSpent"));
		Assert.Equal(10f, PlayerPrefs.GetFloat("AchievementProgressSpendLogs5000"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressGet1Painting"));
	}

	[Fact]
	public void TogglingKeepsOnePictureActiveAndTheCabinFollows()
	{
		// With 1650 logs, both pictures and the hat are bought; the later picture becomes the
		// active one and switches the first off.
		HostSession host = OpenStore(1650);
		Do(host, "press 14 JACK", "wait 1", "press BuyButton", "press 15 RANGER", "wait 1", "press BuyButton",
			"press 21 CLASSY HAT", "wait 1", "press BuyButton");
		Assert.Equal(0, PlayerPrefs.GetInt("InventoryActivePainting1"));
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryActivePainting2"));

		// Pressing an icon toggles that item. Turning Jack on switches Ranger off; pressing Jack
		// again leaves neither on until Ranger is pressed.
		Do(host, "press 14 JACK/Icon");
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryActivePainting1"));
		Assert.Equal(0, PlayerPrefs.GetInt("InventoryActivePainting2"));
		Do(host, "press 14 JACK/Icon", "press 15 RANGER/Icon", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("InventoryActivePainting1"));
		Assert.Equal("ON", Text("15 RANGER/Toggle/ToggleButton/ToggleText"));

		// After the store closes, the cabin wall shows the active picture, and the bought hat is
		// saved under the fox.
		Do(host, "press ExitButton", "wait 1");
		tk2dSprite picture = GameObject.Find("Picture").GetComponent<tk2dSprite>();
		Assert.True(picture.GetComponent<Renderer>().enabled);
		Assert.Equal(picture.GetSpriteIdByName("picture_ranger"), picture.spriteId);
		Assert.Equal("Classy", PlayerPrefs.GetString("AnimalHatFox"));
	}

	[Fact]
	public void ARowExpandsAndIsMarkedReadAndTheDividerHelpFoldsAndUnfolds()
	{
		HostSession host = OpenStore(0);
		Assert.True(Active("14 JACK/New"));
		Do(host, "press 14 JACK", "wait 1");
		// Opening a row marks it read and hides its New marker.
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryReadPainting1"));
		Assert.False(Active("14 JACK/New"));
		Assert.Equal("A PORTRAIT FOR THE CABIN WALL.", Text("14 JACK/Description"));

		Transform help = GameObject.Find("02 SYRUPS_HELP").transform;
		Do(host, "press 01 SYRUPS", "wait 1");
		// Pressing the divider folds its help row to zero height, and a second press restores it.
		Assert.Equal(0f, help.localScale.y);
		Do(host, "press 01 SYRUPS", "wait 1");
		Assert.Equal(1f, help.localScale.y);
	}

	[Fact]
	public void AnInventoryManagerPlacedInTheCabinIsLoadedSoItsStoreSells()
	{
		File.WriteAllText(prefs, "int\tLogReserve\t600\n");
		HostSession host = new HostSession(new StringWriter(), prefs);
		host.Start("HomeBase");
		new GameObject("InventoryManager").AddComponent<InventoryManager>();	// placed in the scene before anything asks for one
		Do(host, "wait 2", "press StoreButton", "wait 1", "press 14 JACK", "wait 1", "press BuyButton");
		// The 500-log purchase leaves 100 of the seeded 600, as it does when the store is opened
		// normally.
		Assert.Equal(100, PlayerPrefs.GetInt("LogReserve"));
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryQuantityPainting1"));
	}

	[Fact]
	public void ALogBundleIsCancelledByTheBillingServiceUnlessItPays()
	{
		HostSession host = OpenStore(0);
		Do(host, "press 29 PILE OF LOGS", "wait 1");
		// This bundle is priced in money rather than logs, so buying it goes through
		// BillingService, which cancels unless told otherwise.
		Assert.Equal("$0.99", Text("29 PILE OF LOGS/Price"));
		Do(host, "press BuyButton");
		Assert.Equal("PURCHASE CANCELLED!", Text("ModalText"));
		Assert.True(Active("29 PILE OF LOGS/OpenItems/BuyButton"));
		// A cancelled purchase keeps the buy button shown and adds no logs.
		Assert.Equal(0, PlayerPrefs.GetInt("LogReserve"));

		Do(host, "press OkButton");
		Assert.False(Active("ModalText"));
		// Only the next purchase succeeds; it adds 1000 logs, and the total label follows.
		BillingService.SetNextPurchaseResult(true);
		Do(host, "press BuyButton");
		Assert.Equal("YOU'RE AXE-CELLENT!", Text("ModalText"));
		Assert.Equal(1000, PlayerPrefs.GetInt("LogReserve"));
		Assert.Equal("1000", Text("TotalLogs"));
	}

	[Fact]
	public void ActiveBeardsAndSyrupsAreConsumedInPlayAndCountedInTheLevelsStats()
	{
		// Two speed-up beards and one Blue Spruce syrup, each marked active.
		File.WriteAllText(prefs, "int\tInventoryQuantityBeardSpeedUp\t2\nint\tInventoryActiveBeardSpeedUp\t1\n"
			+ "int\tInventoryQuantitySyrupBlueSpruce\t1\nint\tInventoryActiveSyrupBlueSpruce\t1\n");
		HostSession host = new HostSession(new StringWriter(), prefs);
		host.Start("GameScene");
		// W1L2 chosen on the map (W1L1 would throw its tutorial group again until it is cut).
		GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel("W1L2"));
		host.Run("wait 1");
		// One beard is used when the level starts, and the item stays active with one left.
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryQuantityBeardSpeedUp"));
		Assert.Equal(1, PlayerPrefs.GetInt("InventoryActiveBeardSpeedUp"));

		// Nothing is cut: Blue Spruce replays the first missed group, and the level ends with its stats.
		host.Run("wait 30");
		// The syrup's quantity drops to 0, its use is counted, and the beard achievement
		// completes.
		Assert.Equal(0, PlayerPrefs.GetInt("InventoryQuantitySyrupBlueSpruce"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumSyrupsUsed"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressBeatLevel1Beard"));
	}
}
