/*
 * Runs the toss-and-cut gameplay for one level. LoadLevel chooses the level's groups: parsed level
 * XML for normal levels, or every group of the world with a random pick each round for the three
 * infinite levels. InitLogTossing applies the beard items it consumes and starts the first group.
 * Each group then passes through QueueNextGroup, WaitAndSpawnNextGroup and one WaitAndSpawnNext
 * coroutine per toss object. Items report their removal through TossableItemRemovedFromScene, and
 * when the group's counter reaches zero, GroupComplete retries, repeats, advances or ends the
 * level through LevelComplete. Awake and then Init must run before any spawning, because they fill
 * the arrays indexed by item index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
/// <summary>
/// All timing here runs as coroutines on this component, so StopAllCoroutines in Retry and
/// KillAllGroupTosses cancels pending spawns, delays and group-end handling together.
/// </summary>
public class LogTosser : MonoBehaviour {
	public delegate void EventHandler();

	/// <summary>
	/// Raised from LevelEnd, after WaitAndEndLevel has waited half a second and
	/// GamePlayStats.LevelEnd has recorded the result.
	/// </summary>
	public event EventHandler LevelComplete;
	/// <summary>
	/// For normal levels these are the loaded level's groups in play order. For infinite levels
	/// they are all groups of the world, and levelGroupIndex is drawn from them at random.
	/// </summary>
	private List<GroupTossObject> levelGroups = new List<GroupTossObject>(); 

	/// <summary>
	/// A list of all possible GameObjects that could be spawned when this script tosses things.
	/// </summary>
	public GameObject[] tossedObjects;
	/// <summary>
	/// How many tossable items each tossedObjects entry yields: 1 for a plain item, or the bundle's
	/// numOfItems. It is indexed like tossedObjects and filled in Awake.
	/// </summary>
	private int[] tossItemsPerTossObj;
	/// <summary>
	/// The camera that is used to draw all the Tossable objects in the game.
	/// It is used as a reference for where those objects should be tossed from.
	/// </summary>
	public Camera tossCamera;
	/// <summary>
	/// The parent of all the logs. Used for keeping a clean scene hierarchy.
	/// </summary>
	public Transform logsContainer;
	public ScoreSystem scoringSystem;
	/// <summary>
	/// A list of all the TossObjects grouped in parent GroupTossObject objects
	/// </summary>
	private List<GroupTossObject> groupTossObjList;
	/// <summary>
	/// Index into levelGroups of the group in play. It is set to 0 on load and Retry, and
	/// GroupComplete advances or rerolls it.
	/// </summary>
	private int levelGroupIndex;
	private float launchCircleRadius;
	/// <summary>
	/// One flag per tossedObjects slot, true only when that prefab has a TossableItem marked isLog.
	/// Null slots and bundles read false.
	/// </summary>
	private bool[] areLogs;
	/// <summary>
	/// True for level names starting with "Tutorial". It routes the level start through the watch
	/// banner and PauseTutorialStart, and adds longer waits and a tutorial sheet at each group end.
	/// </summary>
	private bool isAutoTutorial;
	public float firstTutorialStartDelay;
	public List<Vector3> tutorialLogPos;
	public List<Vector3> tutorialLogRotations;
	/// <summary>
	/// Lets LoadLevel run Init only on its first call.
	/// </summary>
	private bool isInitSetupComplete = false;
	/// <summary>
	/// True from ManualSpawnGroup until its longest toss delay has elapsed, or until
	/// KillAllGroupTosses runs.
	/// </summary>
	private bool isManualSpawnGroupTossing = false;
	public float edgeOfScreenPercentToClearOnCutStart = 10f;
	private bool isLevelPrevCompleted = false;
	public GameObject tutorialBannerPrefab;
	/// <summary>
	/// Set when a syrup retry is consumed. The next group spawn or maple syrup re-toss rolls back
	/// the last score once and then clears the flag.
	/// </summary>
	private bool rollbackScoreOnToss = false;
	public GameObject tutorialReminderPrefab;
	/// <summary>
	/// Set by MapleSyrupTossSetGroup. When a group is repeated, only the jug is re-tossed, using
	/// lastMapleSyrupTossIndex as its animation index. QueueNextGroup and InitLogTossing clear the
	/// flag.
	/// </summary>
	private bool isMapleSyrupToss = false;
	private int lastMapleSyrupTossIndex = -1;
	/// <summary>
	/// Both beard flags hold only if the item was consumed at level start in a level where beards
	/// work.
	/// </summary>
	private bool isNoFailBeardEnabled = false;
	private bool isMulticutBeardEnabled = false;
	/// <summary>
	/// Consumed in GroupComplete to repeat a group that had unsuccessful cuts, with the last score
	/// rolled back.
	/// </summary>
	public const InventoryType SYRUP_RETRY_NO_PERFECT_CUT_GROUP = InventoryType.SyrupBlueSpruce;
	public const InventoryType BEARD_SPEED_UP_SLOW_TIME = InventoryType.BeardSpeedUp;
	/// <summary>
	/// Passed to TimeManager when the speed beard was consumed; otherwise the multiplier is 1.
	/// </summary>
	private const float SLOW_TIME_SPEED_UP_MULTIPLIER = 5f;
	public const InventoryType BEARD_NO_FAIL = InventoryType.BeardGameOver;
	public const InventoryType BEARD_MULTICUT = InventoryType.BeardMultiCut;
    /// <summary>
    /// Counts tutorial1 retries; on the fifth failure the GameScene scene is loaded instead of
    /// another Retry.
    /// </summary>
    private int tutorialTryCount = 0;

	/// <summary>
	/// Applied once to a spawned item's scale on phone platforms; animals are excluded in
	/// SpawnNewItem.
	/// </summary>
	public const float SMALL_SCREEN_TOSS_ITEM_SCALE = 1.2f;
	public const float LAUNCH_DEPTH = 5f;

    [HideInInspector]
    public bool isFirstLevelTutorialReplay = false;

	public bool IsManualSpawnGroupTossing {
		get { return isManualSpawnGroupTossing; }
	}

	public float LaunchCircleRadius {
		get { return launchCircleRadius; }
	}

	/// <summary>
	/// Must be less than the Z of the Log prefab, but far enough away so that objects are not too large.
	/// </summary>
	public float LaunchDepth {
		get { return LAUNCH_DEPTH;}
	}

	/// <summary>
	/// Fails left on an infinite level. With a maximum of 3, one failed group makes tossFailTotal
	/// 1, so this returns 2. On other levels tossFailTotal stays 0, so it reads 3.
	/// </summary>
	public int TossFailLeft {
		get { return INFINITE_TOSS_FAIL_MAX - tossFailTotal; }
	}

	/// <summary>
	/// Items still alive in the current group. WaitAndSpawnNextGroup counts bundle children one by
	/// one, and each TossableItemRemovedFromScene call subtracts one. The group ends only when this
	/// reaches exactly zero.
	/// </summary>
	private int numOfTossableItemsInGroup = 0;
	// Use this for initialization
	public void Awake() {
		// Create the array that stores the number of tossItems per tossobj
		tossItemsPerTossObj = new int[tossedObjects.Length];
		for (int i = 0; i < tossedObjects.Length; i++) {
			TossableItem tempTossItem = tossedObjects[i].GetComponent<TossableItem>();
			tossItemsPerTossObj[i] = 1;
			if (tempTossItem != null) {
				// Stamping the slot index on the prefab lets WaitAndSpawnNextGroup map a bundle
				// child's prefab back to its slot.
				tempTossItem.itemIndex = i;
			} else {
				TossableItemBundle tossableItemBundle = tossedObjects[i].GetComponent<TossableItemBundle>();
				if (tossableItemBundle != null) {
					tossItemsPerTossObj[i] = tossableItemBundle.numOfItems;
				}
			}
		}
	}

	/// <summary>
	/// Called lazily from the first LoadLevel and guarded by isInitSetupComplete, so it runs once.
	/// </summary>
	public void Init() {
		isInitSetupComplete = true;
		isManualSpawnGroupTossing = false;
		SetupAreLogsArrayByIndex();

		// Calculate the distance and radius of the circle around which the launch position can be
		Vector3 screenCorner = tossCamera.ScreenToWorldPoint(new Vector3(0, 0, LaunchDepth));
		float width = Mathf.Abs(screenCorner.x * 2);
		float height = Mathf.Abs(screenCorner.y * 2);
		launchCircleRadius = Mathf.Sqrt((width / 2) * (width / 2) + (height / 2) * (height / 2));
		// The radius actually kept is the fixed constant, so launch positions are the same on
		// every screen.
		launchCircleRadius = FIXED_LAUNCH_CIRCLE_RADIUS;

		// Gives the stats the number of item slots.
		GamePlayStats.Setup(tossedObjects.Length);
	}

	private const int INFINITE_TOSS_FAIL_MAX = 3;

	private bool isInfiniteLevel;
    private int tossFailTotal;

	public ScoreSystem scoreSystem;

	/// <summary>
	/// Only prepares the level; tossing starts when InitLogTossing is called.
	/// </summary>
	public void LoadLevel(string levelName, bool isLevelPreviouslyComplete) {
		// These three level names run as infinite levels: random groups, and a limit of three
		// failed groups.
		isInfiniteLevel = levelName == "W1L7" || levelName == "W2L10" || levelName == "W3L10";
		isLevelPrevCompleted = isLevelPreviouslyComplete;

		if (!isInitSetupComplete) {
			// Setup all variables and array lengths upon statup
			Init();
		}
		// Set the time in the log tosser win
		TimeManager.SetGamePlayTime();

		// Reset variables to make sure the game starts fresh
		levelGroupIndex = 0;
		tossFailTotal = 0;

		// Parsed once and cached across loads; every level, including infinite ones, selects from
		// this list.
		if (groupTossObjList == null) {
			// Parse Xmls only once because XML parsing takes a long time
			groupTossObjList = TossXMLParser.ParseGroupTossXML(ResourceLoader.LoadXMLFromResources("Groups", "LevelXMLs"));
		}

		if (isInfiniteLevel) {
			levelGroups = TossXMLParser.GetTossesForWorld(levelName, groupTossObjList);
			// Random.Range with int bounds excludes the upper bound, so the index lies in [0,
			// Count).
			levelGroupIndex = UnityEngine.Random.Range(0, levelGroups.Count);
		} else {
			levelGroups = TossXMLParser.ParseLevelXML(ResourceLoader.LoadXMLFromResources(levelName, "LevelXMLs"), groupTossObjList);
		}

		isAutoTutorial = levelName.StartsWith("Tutorial");

		// With both flags false, InitLogTossing consumes no beards and GroupComplete consumes no
		// syrup on these levels.
		if (levelName == "W4L1" || levelName == "Tutorial1") {
			areBeardAvailableToWork = false;
			areSyrupsAvailableToWork = false;
		} else {
			areBeardAvailableToWork = true;
			areSyrupsAvailableToWork = true;
		}

		scoreSystem.Init();
		// The displayed fail allowance starts at TossFailLeft, the full allowance since
		// tossFailTotal was reset above.
		scoreSystem.SetTossFailTotal(TossFailLeft);
	}

	/// <summary>
	/// Coroutines are stopped first, so pending spawns and group-end routines from the failed
	/// attempt cannot act on the restarted level. Logs, the index, the fail count and the score are
	/// then reset before tossing restarts.
	/// </summary>
	public void Retry() {
		this.StopAllCoroutines();
		ClearAllLogsInLogContainer();
		levelGroupIndex = 0;
		tossFailTotal = 0;
		scoreSystem.SetTossFailTotal(TossFailLeft);
		scoringSystem.ClearScore();
		InitLogTossing();
	}

	/// <summary>
	/// Increments the total time since the tosser was activated. This is used to prevent the splitscreen
	/// audio from playing all at once.
	/// </summary>
	void Update() {
		// Accumulates time since the last toss sound; SpawnNewItem compares it against
		// tossSoundWaitTime.
		tossSoundTime += Time.deltaTime;
	}
    /// <summary>
    /// Starting at 0.69 against a wait of 0.7 lets the first sound play after about 0.01 s. Each
    /// sound resets the timer to 0, so items spawned together play a single sound.
    /// </summary>
    private float tossSoundTime = 0.69f;
    private float tossSoundWaitTime = 0.7f;

	public void SetupAreLogsArrayByIndex() {
		areLogs = new bool[tossedObjects.Length];
		for (int i = 0; i < tossedObjects.Length; i++) {
			bool isLog = false;

			if (tossedObjects[i] != null) {
				TossableItem tossableItem = tossedObjects[i].GetComponent<TossableItem>();
				if (tossableItem != null && tossableItem.isLog) {
					isLog = true;
				}
			}

			areLogs[i] = isLog;
		}
	}

	/// <summary>
	/// Counts, over every loaded group, the toss objects whose item index is a log. Bundle entries
	/// never count, because areLogs is false for bundles. For infinite levels this spans every
	/// group of the world.
	/// </summary>
	public int CountTotalNumberOfLogs() {
		int numOfLogs = 0;
		for (int i = 0; i < levelGroups.Count; i++) {
			GroupTossObject currGroup = levelGroups[i];

			if (currGroup.tossObjList != null) {
				for (int j = 0; j < currGroup.tossObjList.Count; j++) {
					TossObject currTossObj = currGroup.tossObjList[j];

					if (currTossObj != null && IsItemIDLog(currTossObj.ItemIndex)) {
						numOfLogs++;
					}
				}
			}
		}

		return numOfLogs;
	}

	/// <summary>
	/// Negative ids are not logs. Other ids read areLogs, so Init must have run.
	/// </summary>
	public bool IsItemIDLog(int itemID) {
		if(itemID < 0) {
			return false;
		}	
		
		return areLogs[itemID];
	}

	/// <summary>
	/// Can be called externally to start the log tossing processess with whatever level has been loaded up.ish
	/// </summary>
	public void InitLogTossing() {
		// Restores the sound timer so that the first toss of the attempt can be heard.
		tossSoundTime = 0.69f;
		tossSoundWaitTime = 0.7f;

		rollbackScoreOnToss = false;
		isMapleSyrupToss = false;

		// Clears objects queued by the previous attempt before new ones are spawned.
		if(destructionPool.Count > 0) {
			DestroyDestructionPool();
		}
 
		InteractionController.singleton.IsTutorial = isAutoTutorial;

		FrozenTimer.singleton.InitLevel(areBeardAvailableToWork);

		// The item is consumed only where beards are available, so it is kept for a level where it
		// works.
		bool hasBeardSpeed = areBeardAvailableToWork && InventoryManager.Instance.ConsumeItem(BEARD_SPEED_UP_SLOW_TIME);
		// With the speed beard, slow time uses multiplier 5 and spinners use 0.2; without it, both
		// are 1.
		TimeManager.ChangeSlowTimeMultiplier(hasBeardSpeed ? SLOW_TIME_SPEED_UP_MULTIPLIER : 1f);
		SpinnerLog.spinnerBeardMultiplier = hasBeardSpeed ? 0.2f : 1f;
		// The starting multiplier is one more than the number of active beards, for example 3 with
		// two beards.
		InteractionController.singleton.recorder.SetupMultiplierStartingPoint(GetStartingMultiplier());

		// Both beards are consumed at each level start where beards are available, and on each
		// Retry, since Retry calls this method too.
		isNoFailBeardEnabled = areBeardAvailableToWork && InventoryManager.Instance.ConsumeItem(BEARD_NO_FAIL);
		isMulticutBeardEnabled = areBeardAvailableToWork && InventoryManager.Instance.ConsumeItem(BEARD_MULTICUT);

		// Resets the bomb's syrup flag at each level start and each Retry.
		BombLog.syrupUsed = false;

		// Statistics
		GamePlayStats.LevelStart();

		// In the tutorial, interaction is not re-enabled here, and the first group is queued 0.4 s
		// later by PauseTutorialStart.
		if (isAutoTutorial) {
			Banner tempBanner = (Instantiate(tutorialBannerPrefab) as GameObject).GetComponent<Banner>();
			tempBanner.SetBannerText("Watch how to Chop!");
			tempBanner.animationIndex = 1;

			StartCoroutine(PauseTutorialStart());
		} else {
			InteractionController.singleton.IsDisabled = false;
			QueueNextGroup();
		}
	}

	/// <summary>
	/// The tutorial timer starts before the group is queued, so both count from the same moment.
	/// With a group delay of 1 and a start delay of 2, the group is queued at 0.4 s and the
	/// tutorial begins at 0.4 + 3.4 = 3.8 s, plus one frame.
	/// </summary>
	private IEnumerator PauseTutorialStart() {
		StartCoroutine(WaitAndStartTutorial(levelGroups[levelGroupIndex].delayTime + firstTutorialStartDelay + 0.4f));
		yield return new WaitForSeconds(0.4f);
		QueueNextGroup();
	}

	/// <summary>
	/// Returns 1 where beards are unavailable.
	/// </summary>
	private int GetStartingMultiplier() {
		if(areBeardAvailableToWork) {
			return InventoryManager.Instance.GetActiveInventoryItemsByGroupType(InventoryGroupType.Beards).Count + 1;
		}
		
		return 1;
	}

	/// <summary>
	/// Each child of logsContainer is made kinematic, so physics no longer moves it, and it is
	/// snapped to the tutorial pose with the same index. Both tutorial lists therefore need at
	/// least as many entries as there are children.
	/// </summary>
	private IEnumerator WaitAndStartTutorial(float waitTime) {
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(waitTime);

		yield return null;
		if (tutorialLogPos != null && tutorialLogPos.Count > 0) {
			for (int i = 0; i < logsContainer.childCount; i++) {
				Transform item = logsContainer.GetChild(i).transform;
				item.rigidbody.isKinematic = true;
				SnapToPositionAndRotation snapTo = item.gameObject.AddComponent<SnapToPositionAndRotation>();
				snapTo.position = tutorialLogPos[i];
				snapTo.eulerAngles = tutorialLogRotations[i];
				snapTo.lerpSpeed = 0.2f;
			}
		}
		InteractionController.singleton.BeginTutorial();
	}

	/// <summary>
	/// A total score of 0 restarts the attempt. Otherwise the group at the current index is spawned
	/// again straight away, since levelGroupIndex is not advanced here.
	/// </summary>
	private IEnumerator WaitAndCheckTutorialSuccess(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		if(InteractionController.singleton.recorder.scoreSystem.TotalScore == 0) {
			Retry();
		} else {
			StartCoroutine(WaitAndSpawnNextGroup(0));
		}
	}

	/// <summary>
	/// Proccess the next cut group whether it be an auto toss, manual toss, or a tutorial event.
	/// </summary>
	private void QueueNextGroup() {
		isMapleSyrupToss = false;

		if(levelGroups.Count >= 1) {
			StartCoroutine(WaitAndSpawnNextGroup(levelGroups[levelGroupIndex].delayTime));
		} else {
			InteractionController.singleton.ActivateNewGroup();
		}
	}
	/// <summary>
	/// Filled through QueueForDestruction, and emptied at each group spawn and each level start.
	/// </summary>
	private List<GameObject> destructionPool = new List<GameObject>();

	/// <summary>
	/// The counter is reset before the toss objects are counted, so each group starts from its own
	/// items only.
	/// </summary>
	private IEnumerator WaitAndSpawnNextGroup(float waitTime) {
		numOfTossableItemsInGroup = 0;

		// Tutorial Banners here
		bool isBannerTutorial = false;
		string groupName = levelGroups[levelGroupIndex].id;
		// Banners show only on a first play of the level or on a tutorial replay.
		if (!isLevelPrevCompleted || isFirstLevelTutorialReplay) {
			if (groupName == "W2L1G1") {
				SetupRegularTutorialBanner("Cut exploding barrels!", true);
				isBannerTutorial = true;
			} else if (groupName == "W1L4G2") {
				SetupRegularTutorialBanner("Cut the syrup bottle last!", true);
				isBannerTutorial = true;
			} else if (groupName == "iceTutorial") {
				SetupRegularTutorialBanner("Fire melts ice!", false);
				isBannerTutorial = true;
			} else if (groupName == "W1L1G10") {
				SetupRegularTutorialBanner("Don't hurt the animals!", false);
				isBannerTutorial = true;
			}
		}
 
		// Objects queued during the previous group are destroyed before this group's items appear.
		DestroyDestructionPool();

		// The pause before spawning is 0.5 s in the tutorial, 0.55 s while a banner shows, and 0.1
		// s otherwise.
		if (isAutoTutorial) {
			yield return new WaitForSeconds(0.5f);
		} else if (isBannerTutorial) {
			yield return new WaitForSeconds(0.55f);
		} else {
			yield return new WaitForSeconds(0.1f);
		}

		if(rollbackScoreOnToss) {
			scoringSystem.RollbackLastScore();
			rollbackScoreOnToss = false;
		}

		// Initialize attributes of scoring
		float longestDelay = 0;
		InteractionController.singleton.recorder.isRegularSpecialCutsEnabled = true;
		List<TossObject> statsTrackingTossObjList = new List<TossObject>();
		bool isSmallScreen = GetIsSmallScreen();

		if(levelGroups[levelGroupIndex].tossObjList != null) {
			for(int tossIndex = 0; tossIndex < levelGroups[levelGroupIndex].tossObjList.Count; tossIndex++) {
				TossObject tossObj = levelGroups[levelGroupIndex].tossObjList[tossIndex];
				// Clears any cut status left from an earlier play of this group, since repeats
				// reuse the same TossObjects.
				tossObj.UpdateCutStatus(TossObject.CutStatuses.None);

				if (tossObj.TimeDelay > longestDelay){
					longestDelay = tossObj.TimeDelay;
				}

				// A bundle adds one fresh TossObject per child that has a
				// DynamicTossableItemLoader, built from the child prefab's stamped itemIndex. A
				// bundle with three such children adds 3 to the counter and 3 stats entries, while
				// a plain item adds 1.
				if (tossedObjects[tossObj.ItemIndex].GetComponent<TossableItemBundle>() != null) {
					// Add the children as tossobj
					List<TossObject> bundleChildren = new List<TossObject>();
					foreach (Transform child in tossedObjects[tossObj.ItemIndex].transform) {
						if (child.GetComponent<DynamicTossableItemLoader>() != null) {
							TossableItem childTossableItem = child.GetComponent<DynamicTossableItemLoader>().tossableItemPrefab.GetComponent<TossableItem>();
							numOfTossableItemsInGroup++;

							TossObject tempTossObj = new TossObject(childTossableItem.itemIndex, 0, 0, 0, 0, 0, 0);
							statsTrackingTossObjList.Add(tempTossObj);
							bundleChildren.Add(tempTossObj);
						}
					}
					// Stored on the toss object so that SpawnNewItem can hand these to the spawned
					// children by position.
					tossObj.children = bundleChildren.ToArray();
				} else {
					numOfTossableItemsInGroup++;
					statsTrackingTossObjList.Add(tossObj);
				}

				// StartCoroutine runs WaitAndSpawnNext up to its first yield right away, so every
				// item is pre-spawned, inactive, within this frame.
				StartCoroutine(WaitAndSpawnNext(tossObj, tossIndex, isSmallScreen));
			}
		}

		// Group Type Processing
		GamePlayStats.GroupStart(statsTrackingTossObjList);

		// Interaction switches to the new group one frame later, while the items are still waiting
		// on their own delays.
		yield return null;
		InteractionController.singleton.ActivateNewGroup();
	}

	private int GetNumOfTossableItemsInTossObj(TossObject tossObj) {
		return tossItemsPerTossObj[tossObj.ItemIndex];
	}

	/// <summary>
	/// Replaces the count that decides when the group ends.
	/// </summary>
	public void OverrideSetNumOfTossableItemsInGroup(int numOfItems) {
		numOfTossableItemsInGroup = numOfItems;
	}

	public void MapleSyrupTossSetGroup(int mapleTossIndex) {
		isMapleSyrupToss = true;
		lastMapleSyrupTossIndex = mapleTossIndex;
	}

	/// <summary>
	/// The group ends only on the exact transition to zero. Calls after that push the count
	/// negative and do not end it again. After failed cuts, GroupComplete gets the longer 0.35 s
	/// pause.
	/// </summary>
	public void TossableItemRemovedFromScene(TossObject.CutStatuses cutStatus) {
		numOfTossableItemsInGroup--;

		if (numOfTossableItemsInGroup == 0) {
			//Ending group
			if (GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() > 0) {
				StartCoroutine(GroupComplete(true));
			} else {
				StartCoroutine(GroupComplete(false));
			}
		}
	}

	/// <summary>
	/// Ends the group at once, whatever count remains, with no failure pause.
	/// </summary>
	public void RemoveAllFromScene() {
		StartCoroutine(GroupComplete(false));
	}

	public void MapleSyrupJugCut() {
		foreach (Transform child in logsContainer) {
			TossableItem item = child.GetComponent<TossableItem>();

			if (item != null && item.tossObj.CutStatus == TossObject.CutStatuses.None) {
				// itemType is a bit mask; only items without the jug bit are faded.
				if ((item.itemType & (int)TossableItem.TossableItemTypes.MapleSyrupJug) == 0) {
					item.logTosser = null;	// Nullify so that remove all is not trigged (no need to end the whole level)

					VisualChangeItem visualChangeItem = item.GetComponent<VisualChangeItem>();

					if (visualChangeItem != null) {
						visualChangeItem.FadeAndDestroyLog();
					}
				}
			}
		}

		GroupEndStats();
	}

	/// <summary>
	/// doFastVersion is passed through to the banner's text setup.
	/// </summary>
	private void SetupRegularTutorialBanner(string bannerText, bool doFastVersion) {
		Banner tempBanner = (Instantiate(tutorialBannerPrefab) as GameObject).GetComponent<Banner>();
		tempBanner.SetBannerText(bannerText, doFastVersion);
	}

	public const float FIXED_LAUNCH_CIRCLE_RADIUS = 2.755819f;
	
	/// <summary>
	/// Both flags are set per level in LoadLevel.
	/// </summary>
	private bool areBeardAvailableToWork = true;
	private bool areSyrupsAvailableToWork = true;

	/// <summary>
	/// The branches are tried in order, and the first one that matches sets the action. Syrup is
	/// therefore used before the no-fail beard is considered, and the infinite-level counting
	/// applies only when neither applies. The tutorial retry branches (actions 1, 3, 4 and the
	/// W1L4G2 repeat) do not call GroupEndStats.
	/// </summary>
	private IEnumerator GroupComplete(bool wait) {
		// 1 = retry, 2 = continue no reset, 3 = continue reset
		int groupEndAction = 0;
		string groupName = levelGroups[levelGroupIndex].id;

		// Always retry tutorial
		if (!isLevelPrevCompleted && !isAutoTutorial && groupName == "tutorial1" && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() != 0) { // Tutorial 1
			groupEndAction = 1;
		} else if (!isLevelPrevCompleted && groupName == "W2L1G1" && GamePlayStats.NumberOfUnsuccessfulSpecificItemCutsThisGroup(TossableItem.TossableItemTypes.ExplodingBarrel) != 0) {
			groupEndAction = 3;
		} else if (!isLevelPrevCompleted && groupName == "iceTutorial" && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() != 0) {
			groupEndAction = 4;
		} else if (!isLevelPrevCompleted && groupName == "W1L4G2" && GamePlayStats.currTossObjList.Count == 1 && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() != 0) { //	Syrup tutorial on magnify classic
			groupEndAction = 5;
		} else if (groupName.StartsWith("W4L1G") && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() != 0) {
			GroupEndStats();
			groupEndAction = 5;
		} else if (groupName != "tutorial1" && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() > 0 && areSyrupsAvailableToWork && InventoryManager.Instance.ConsumeItem(SYRUP_RETRY_NO_PERFECT_CUT_GROUP)) {
			// Handle syrup retry last
			VisualMessageManager.Instance.SpawnConsumeSyrupMessage(SYRUP_RETRY_NO_PERFECT_CUT_GROUP, 0.45f);
			GroupEndStats();
			rollbackScoreOnToss = true;
			groupEndAction = 5;
			yield return new WaitForSeconds(0.3f);
		} else if (isNoFailBeardEnabled && groupName != "tutorial1" && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() > 0) {
			groupEndAction = 7;	// End and reset score
		} else if (isInfiniteLevel) {
			if (GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() > 0) {
				// On the third failed group, tossFailTotal reaches 3 and action 0 ends the level.
				tossFailTotal++;
				scoreSystem.SetTossFailTotal(TossFailLeft);
			}

			if(tossFailTotal >= INFINITE_TOSS_FAIL_MAX) {
				groupEndAction = 0;
			} else {
				groupEndAction = 2;
			}
			GroupEndStats();
		} else if (levelGroupIndex + 1 < levelGroups.Count) {
			groupEndAction = 2;
			GroupEndStats();
        } else {
            GroupEndStats();
        }

        // Waits until the frozen timer bar is hidden before the next step starts.
        while (FrozenTimer.singleton.TimerBarVisible) {
			yield return null;
		}

		// Pauses 0.35 s after failed cuts, otherwise just one frame.
		if (wait) {
			yield return new WaitForSeconds(0.35f);
		} else {
			yield return null;
		}

		if (isAutoTutorial) {
			yield return new WaitForSeconds(0.6f);
			GameObject tutorialReminder = Instantiate(tutorialReminderPrefab) as GameObject;
			tutorialReminder.GetComponentInChildren<tk2dButton>().viewCamera = InteractionController.singleton.uiCamera;
			// The reminder sheet runs to completion before the chosen action happens.
			yield return StartCoroutine(tutorialReminder.GetComponent<TutorialSheet>().Run());
		}

		// Note: 1 means Retry and 2 means Keep playing.
		if (groupEndAction == 1) {
			if (GlobalStorage.Instance.ActiveLevelDetailsObject != null) {
				ResearchManager.Instance.GameTutorialRetry(GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel);
			}

			if (groupName == "tutorial1") {
				// Prevent the player from spending two hours stuck on Tutorial 1
				tutorialTryCount++;
				// The count is raised before the check, so after four retries the fifth failure
				// loads GameScene.
				if (tutorialTryCount >= 5) {
					Application.LoadLevel("GameScene");
				} else {
					Retry();
				}
			} else {
				Retry();
			}
		} else if(groupEndAction == 2) {
			if(isInfiniteLevel) {
				// The reroll can pick the same group again.
				levelGroupIndex = UnityEngine.Random.Range(0, levelGroups.Count);
			} else {
				levelGroupIndex++;
			}
			QueueNextGroup();
		} else if(groupEndAction == 3) {
			yield return new WaitForSeconds(0.2f);

			ClearAllLogsInLogContainer();
			scoringSystem.ClearScore();

			QueueNextGroup();
		} else if(groupEndAction == 4) {
			yield return new WaitForSeconds(0.2f);

			ClearAllLogsInLogContainer();
			scoringSystem.ClearScore();

			QueueNextGroup();
		} else if(groupEndAction == 5) { // Same Group
			yield return new WaitForSeconds(0.2f);

			// After a maple syrup toss, only the jug is tossed again; otherwise logs are cleared
			// and the same group is queued.
			if(isMapleSyrupToss) {
				StartCoroutine(ManualRetryMapleSyrupToss());
			} else {
				ClearAllLogsInLogContainer();

				QueueNextGroup();
			}
		} else if(groupEndAction == 6) { // Only ever called from a animals group
			Retry();
		} else if(groupEndAction == 7) {
			// The score is zeroed and the level ends with wasSuccess false.
			scoringSystem.ZeroScore();
			scoringSystem.ClearCurrentSwipeScore();
			scoringSystem.ClearScore();

			StartCoroutine(WaitAndEndLevel(false));
		} else {
			// If this group is complete, wait between group changes
			bool wasLastLevel = groupName == "W4L1G5";
			// The level ends as a success unless the final group is W4L1G5.
			StartCoroutine(WaitAndEndLevel(!wasLastLevel));
		}
	}

	/// <summary>
	/// True on the phone platforms listed, which get larger items and more torque.
	/// </summary>
	public static bool GetIsSmallScreen() {
		return Platforms.platform == Platform.iPhone ||
				Platforms.platform == Platform.iPhoneRetina ||
				Platforms.platform == Platform.iPhone5 ||
				Platforms.platform == Platform.Android ||
				Platforms.platform == Platform.BB10;
	}

	/// <summary>
	/// Waits 0.3 s, rolls back the score if a syrup retry asked for it, and then spawns a single
	/// new toss object at once, because no pre-spawned copy is passed.
	/// </summary>
	private IEnumerator ManualRetryMapleSyrupToss() {
		yield return new WaitForSeconds(0.3f);
		if(rollbackScoreOnToss) {
			scoringSystem.RollbackLastScore();
			rollbackScoreOnToss = false;
		}

		// Create the syrup jug
		TossObject tossObj = new TossObject(22, 0, 0, 0, 0, 0, 0);
		tossObj.AnimationIndex = lastMapleSyrupTossIndex;
		// Toss
		Transform mapleSyrupJugTransform = SpawnNext(tossObj, 22, null, GetIsSmallScreen());
		MapleSyrupJug mapleSyrupJug = mapleSyrupJugTransform.GetComponent<MapleSyrupJug>();
		MapleSyrupTossableItem mapleTossItem = mapleSyrupJugTransform.GetComponent<MapleSyrupTossableItem>();

		// Placed at the screen centre at launch depth and detached from any toss object. It is
		// bound to this tosser, and its cut routine is started directly.
		mapleSyrupJugTransform.position = new Vector3(0, 0, LAUNCH_DEPTH);
		mapleTossItem.tossObj = null;
		mapleTossItem.logTosser = this;
		mapleTossItem.logTosserBackup = this;

		StartCoroutine(mapleSyrupJug.OnCutRoutine());
	}

	private void GroupEndStats() {
		GamePlayStats.GroupEnd();
	}

	/// <summary>
	/// Waits half a second, records the result in the stats and then raises LevelComplete.
	/// </summary>
	public IEnumerator WaitAndEndLevel(bool wasSuccess) {
		yield return new WaitForSeconds(0.5f);
		GamePlayStats.LevelEnd(wasSuccess);
		LevelEnd();
	}

	/// <summary>
	/// The inactive copy exists from the start. It is activated and launched after one frame plus
	/// the toss object's delay.
	/// </summary>
	private IEnumerator WaitAndSpawnNext(TossObject tossObj, int index, bool isSmallScreen) {
		GameObject preSpawn = PreSpawnNewItem(tossObj, logsContainer, isSmallScreen);
		yield return null;
		yield return new WaitForSeconds(tossObj.TimeDelay);
		SpawnNext(tossObj, index, preSpawn, isSmallScreen);
	}

	/// <summary>
	/// Prefixes the spawned name with the toss index, for example "2_" followed by the prefab's
	/// clone name.
	/// </summary>
	private Transform SpawnNext(TossObject tossObj, int index, GameObject preSpawn, bool isSmallScreen) {
		Transform tempTransform = SpawnNewItem(tossObj, logsContainer, isSmallScreen, false, false, preSpawn);
		if(tempTransform != null) {
			tempTransform.name = index + "_" + tempTransform.name;
		}
		
		return tempTransform;
	}

	/// <summary>
	/// TO be used exclusively to prespawn the object so that the text renderer component can be loaded
	/// </summary>
	private GameObject PreSpawnNewItem(TossObject tossObj, Transform spawnParent, bool isSmallScreen) {
		// The multicut substitution must match SpawnNewItem, so that the pre-spawned copy is the
		// same prefab that the launch step configures.
		int index = tossObj.ItemIndex; // [0, 7]
		float launchPosition = tossObj.LaunchPosition; // [0, 360]
		float startingItemAngle = tossObj.StartingItemAngle; // [0, 360]

		// "Beard Found" modification
		if(isMulticutBeardEnabled) {
			if(index == 0 || index == 1 || index == 11) {	// 0 Standard, 1 Crystal, 11 Titanum
				index = 8;	// Always Standard multicut
			} else if(index == 3) {	// Pineapple
				index = 13;	// Always Pineapple Multicut
			}
		}

		GameObject tempTossableObj = tossedObjects[index];
		// Animal slots are loaded from the "Animals/" resource folder, using the slot prefab's
		// name.
		if (tempTossableObj.tag == "AnimalID") {
			tempTossableObj = (GameObject)Resources.Load("Animals/" + tempTossableObj.name);
		}

		GameObject tempTossableItem = Instantiate(tempTossableObj, GetLogSpawnPositionFromLaunchPosition(launchPosition), Quaternion.Euler(0, 0, startingItemAngle)) as GameObject;
		// Bundles are scaled and initialised here. SpawnNewItem skips both steps for a pre-spawned
		// bundle, so they are not applied twice.
		if (tempTossableItem.GetComponent<TossableItemBundle>() != null) {
			if (isSmallScreen) {
				tempTossableItem.transform.localScale = tempTossableItem.transform.localScale * SMALL_SCREEN_TOSS_ITEM_SCALE;
			}

			tempTossableItem.GetComponent<TossableItemBundle>().Init();
		}

		tempTossableItem.transform.parent = spawnParent;
		tempTossableItem.SetActive(false);
		return tempTossableItem;
	}

	/// <summary>
	/// isManual suppresses the toss sound. With useFarDistance, the item is not bound to this
	/// tosser but is scaled at random, pushed back, faded and destroyed after 1 s.
	/// </summary>
	private Transform SpawnNewItem(TossObject tossObj, Transform spawnParent, bool isSmallScreen, bool isManual, bool useFarDistance, GameObject preSpawned = null) {
		int index = tossObj.ItemIndex; // [0, 7]
		int multiCutCount = tossObj.MultiCutCount;
		float launchPosition = tossObj.LaunchPosition; // [0, 360]
		// C# % keeps the sign, so 450 becomes 90 while -30 stays -30.
		float launchAngle = tossObj.LaunchAngle % 360; // [0, 360];
		float startingItemAngle = tossObj.StartingItemAngle; // [0, 360]
		TossObject[] tossObjChildren = tossObj.children;
		int animationIndex = tossObj.AnimationIndex;
		float percentGravity = tossObj.PercentGravity;
		int specialIndex = tossObj.SpecialIndex; // 0 is null
		float launchTorque = tossObj.LaunchTorque;
		float launchForce = tossObj.LaunchForce;

		// "Beard Found" modification
		if(isMulticutBeardEnabled) {
			if(index == 0 || index == 1 || index == 11) {	// 0 Standard, 1 Crystal, 11 Titanum
				index = 8;	// Always Standard multicut
				multiCutCount = 1;
			} else if(index == 3) {	// Pineapple
				index = 13;	// Always Pineapple Multicut
				multiCutCount = 1;
			}
		}
		
		GameObject tempTossableItem = null;
		bool isAnimal = false;
		if(preSpawned == null) {
			GameObject tempTossableObj = tossedObjects[index];
			if (tempTossableObj.tag == "AnimalID") {
				tempTossableObj = (GameObject)Resources.Load("Animals/" + tempTossableObj.name);
				isAnimal = true;
			}
			tempTossableItem = Instantiate(tempTossableObj, GetLogSpawnPositionFromLaunchPosition(launchPosition), Quaternion.Euler(0, 0, startingItemAngle)) as GameObject;
			tempTossableItem.transform.parent = spawnParent;
		} else {
			if(tossedObjects[index].tag == "AnimalID") {
				isAnimal = true; 
			}
			preSpawned.SetActive(true);
			tempTossableItem = preSpawned;
		}
				// Create game objects
		GameObject[] objToToss;
		// A single item is scaled here even when pre-spawned. A bundle is scaled only when it was
		// not pre-spawned, because PreSpawnNewItem already did it.
		if (tempTossableItem.GetComponent<TossableItem>() != null) {
			if (isSmallScreen && !isAnimal) {
				tempTossableItem.transform.localScale = tempTossableItem.transform.localScale * SMALL_SCREEN_TOSS_ITEM_SCALE;
			}

			objToToss = new GameObject[]{
				tempTossableItem
			};
		} else {
			if(preSpawned == null) {
				if(isSmallScreen && !isAnimal) {
					tempTossableItem.transform.localScale = tempTossableItem.transform.localScale * SMALL_SCREEN_TOSS_ITEM_SCALE;
				}

				if (tempTossableItem.GetComponent<TossableItemBundle>() != null) {
					tempTossableItem.GetComponent<TossableItemBundle>().Init();
				}	
			}
			// Children that carry a TossableItem, in transform order. childIndex pairs each one
			// with tossObjChildren at the same position.
			objToToss = (from Transform child in tempTossableItem.transform 
						where child.GetComponent<TossableItem>() != null
						select child.gameObject).ToArray();
		}

		// Setup scripts to toss physically/visually
		int childIndex = 0;
		foreach (GameObject item in objToToss) {
			TossableItem tossableItem = item.GetComponent<TossableItem>();

			if (!useFarDistance) {
				tossableItem.logTosser = this;
				if (tossObjChildren == null || tossObjChildren.Length <= 0) {
					tossableItem.tossObj = tossObj;
					tossObj.TossableItemType = tossableItem.itemType;
				} else {
					tossableItem.tossObj = tossObjChildren[childIndex];
					tossableItem.tossObj.TossableItemType = tossableItem.itemType;
				}
			} else {
				tossObj.TossableItemType = tossableItem.itemType;
			}

			if (multiCutCount > 0) {
				int requiredNumOfCuts = multiCutCount;
				if(isMulticutBeardEnabled) {
					// Beard multicut > XML Amount
					requiredNumOfCuts *= 2;
					tossableItem.splitScore /= 2; // This should always give us 100% total on cut
				}
				tossableItem.RequiredNumOfCuts = requiredNumOfCuts;
			}
			if (animationIndex != 0) {
				if (item.GetComponent<BombLog>() != null) {
					item.GetComponent<BombLog>().animationIndex = animationIndex;
				}
				if (item.GetComponent<MapleSyrupJug>() != null) {
					item.GetComponent<MapleSyrupJug>().animationIndex = animationIndex;
				}
			}
			// A GravityModifier is added only when the percent differs from 1.
			if (percentGravity != 1) {
				GravityModifier tempGravityMod = item.AddComponent<GravityModifier>();
				tempGravityMod.percentGravity = percentGravity;
			}
			if (specialIndex != 0) {
				tossableItem.Special = (TossableItem.Specials)specialIndex;
			}

			tossableItem.SetupSpecials();

			// Setup physics for toss
			Vector3 launchPositionVec = GetPositionOnCircle(launchPosition);
			if(useFarDistance) {
				Vector3 tempScale = item.transform.localScale;
				tempScale.y *= UnityEngine.Random.Range(0.7f, 1.3f);
				tempScale *= UnityEngine.Random.Range(0.7f, 1.3f);
				item.transform.localScale = tempScale;
				Vector3 tempPos = item.transform.localPosition;
				tempPos.z += 3;
				tempPos.x = UnityEngine.Random.Range(-4, 4);
				item.transform.localPosition = tempPos;

				iTween.ColorTo(item.transform.GetChild(0).gameObject, new Color(0.4f, 0.4f, 0.4f, 0f), 0.6f);
				iTween.ScaleTo(item, Vector3.one * 0.2f, 5f);
				Destroy(item, 1f);
			} else {
				tossableItem.tossAngle = launchAngle;
			}
			Vector3 logPositionNorm = (-launchPositionVec).normalized;

			Vector3 direction;
			// A tangent at the launch point. The aim point lies along it at tan(launchAngle - 90)
			// times the radius. From position 0, the launch point is (0,r) and the tangent is
			// (-1,0,0). An angle of 90 gives tan 0 and aims at the centre. An angle of 135 gives
			// tan 45 = 1 and aims at (-r,0), so the direction is (-1,-1)/√2.
			Vector3 launchToMid = Vector3.Cross(logPositionNorm, Vector3.forward);
			Vector3 logCheckPos;
			float xCoordOfKickTangent;
			float angleToCheck = launchAngle - 90;
			xCoordOfKickTangent = Mathf.Tan(angleToCheck * Mathf.Deg2Rad) * launchCircleRadius;
			logCheckPos = launchToMid * xCoordOfKickTangent;

			direction = (logCheckPos - launchPositionVec).normalized;

			// Directions for angles of 180 or more, and for exactly 0, are reversed.
			if (launchAngle >= 180 || launchAngle == 0) {
				direction *= -1;
			}

			GameObject specialChildObj = null;
			float forceToApply = 0;
			float torqueToApply = 0;
			float totalMass = 0;

			// A single item takes the impulse itself. In a bundle, only the child nearest the
			// local origin gets it, scaled by the summed mass of all children.
			if (objToToss.Length == 1) {
				specialChildObj = item;
				totalMass = item.rigidbody.mass;
			} else {
				specialChildObj = ClosestLocalPositionToPoint(objToToss, Vector3.zero);
				totalMass = TotalMass(objToToss);
			}

			torqueToApply = launchTorque * totalMass;
			// On small screens, torque is 1.4 times larger, except for animals.
			if (isSmallScreen && !isAnimal) {
				torqueToApply *= 1.4f;
			}
			forceToApply = launchForce * totalMass;

			// Only items with a negative animation index, or a jug, get the force and torque,
			// capped at an angular velocity of 25. All other items are moved to (100,100,100), far
			// off the launch circle.
			if (animationIndex < 0 || item.gameObject.GetComponent<MapleSyrupJug>() != null) { // This one logs moves to center
				item.rigidbody.maxAngularVelocity = 25f;
				if (item == specialChildObj) {
					item.rigidbody.AddForce(direction * forceToApply, ForceMode.Impulse);
					item.rigidbody.AddTorque(0, 0, torqueToApply, ForceMode.Impulse);
				}
			} else {
				item.transform.position = Vector3.one * 100;
			}

			item.transform.parent = spawnParent;

			childIndex++;
		}

		// Manual spawns never play the sound. Automatic spawns play it only once 0.7 s have passed
		// since the last one.
		if (!isManual) {
			// Play Toss Sound
			if (tossSoundTime >= tossSoundWaitTime) {
				AudioManager.Singleton.Play(Sounds.Singleton.tossSound);
				tossSoundTime = 0f;
			}
		}
		// Returns the bundle's root or the single item.
		return tempTossableItem.transform;
	}

	/// <summary>
	/// No pre-spawned copy is used, so the item is instantiated and launched in the same call, and
	/// it plays no sound.
	/// </summary>
	public Transform ManualSpawn(TossObject tossObj, Transform spawnParent, bool useFarDistance, bool isSmallScreen) {
		Transform tempTossedLogItem = SpawnNewItem(tossObj, spawnParent, isSmallScreen, true, useFarDistance);
		return tempTossedLogItem;
	}

	/// <summary>
	/// Manual spawning for the level editor (and tutorial hints)
	/// doesnt do scoring and it destroys logs that hit [too close to] the center of the screen.
	/// </summary>
	public float ManualSpawnGroup(GroupTossObject groupTossObj, Transform spawnParent, bool useFarDistance, bool isSmallScreen) {
		/*This is added in to ensure that groups that had already activated at the time of editor pause
		 * don't continue to be able to be cut while the editor is up*/ 
		InteractionController.singleton.ActivateNewGroup();
		float longestDelay = 0;
		isManualSpawnGroupTossing = true;

		foreach (TossObject tossObj in groupTossObj.tossObjList) {
			if (tossObj.TimeDelay > longestDelay) {
				longestDelay = tossObj.TimeDelay;
			}
			
			StartCoroutine(WaitAndManualSpawn(tossObj, spawnParent, useFarDistance, isSmallScreen));
		}

		StartCoroutine(SetManualGroupLastTossStarted(longestDelay));
		return longestDelay;
	}

	/// <summary>
	/// Stops every coroutine on this component, including normal group spawns and group-end
	/// routines.
	/// </summary>
	public void KillAllGroupTosses() {
		isManualSpawnGroupTossing = false;
		this.StopAllCoroutines();
	}

	private IEnumerator SetManualGroupLastTossStarted(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		isManualSpawnGroupTossing = false;
	}

	public IEnumerator WaitAndManualSpawn(TossObject tossObj, Transform spawnParent, bool useFarDistance, bool isSmallScreen) {
		yield return new WaitForSeconds(tossObj.TimeDelay);

		ManualSpawn(tossObj, spawnParent, useFarDistance, isSmallScreen);
	}

	private void LevelEnd() {
		LevelComplete();
	}

	/// <summary>
	/// Same circle point, moved to the launch depth.
	/// </summary>
	private Vector3 GetLogSpawnPositionFromLaunchPosition(float launchPosition) {
		Vector3 pos = GetPositionOnCircle(launchPosition);
		pos.z = LaunchDepth;
		return pos;
	}

	/// <summary>
	/// Angle in degrees from the top, going clockwise: 0 gives (0,r) and 90 gives (r,0).
	/// </summary>
	private Vector3 GetPositionOnCircle(float angle) {
		return new Vector3(
			launchCircleRadius * Mathf.Sin(angle * Mathf.Deg2Rad),
			launchCircleRadius * Mathf.Cos(angle * Mathf.Deg2Rad)
			);
	}

	private void DestroyLog(GameObject log) {
		Destroy(log);
	}

	/// <summary>
	/// Given a point in local space of the log, find the closest point from the list of gameobjects and return it
	/// </summary>
	private GameObject ClosestLocalPositionToPoint(GameObject[] gameObjs, Vector3 point) {
		float currClosest = float.PositiveInfinity;
		float distToPoint;
		GameObject closestObj = null;

		foreach (GameObject child in gameObjs) {
			distToPoint = Vector3.Distance(child.transform.localPosition, point);
			if (distToPoint < currClosest) {
				currClosest = distToPoint;
				closestObj = child;
			}
		}

		return closestObj;
	}

	/// <summary>
	/// Children without a rigidbody add nothing.
	/// </summary>
	private float TotalMass(GameObject[] gameObjs) {
		float totalMass = 0;

		foreach (GameObject child in gameObjs) {
			if (child.rigidbody) {
				totalMass += child.rigidbody.mass;
			}
		}
		return totalMass;
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the children can still be enumerated during
	/// this loop.
	/// </summary>
	private void ClearAllLogsInLogContainer() {
		foreach (Transform child in logsContainer) {
			Destroy(child.gameObject);
		}
	}

	public void QueueForDestruction(GameObject go) {
		destructionPool.Add(go);
	}

	/// <summary>
	/// Entries that are already destroyed compare as null and are skipped, and the list is then
	/// emptied.
	/// </summary>
	public void DestroyDestructionPool() {
		for(int i = 0; i < destructionPool.Count; i++) {
			if(destructionPool[i] != null) {
				Destroy(destructionPool[i]);
			}
		}

		destructionPool.Clear();
	}
}
