using UnityEngine;

/// <summary>
/// The world map of the home base, where a level is picked and started. MapGUIManager passes the
/// button presses on. The map opens on the world overview; zooming shows one world's levels. The
/// selected level (CurrentLevel) has its details shown, and PlayCurrentLevel starts it. A level can
/// be selected once its world is unlocked and it is no further than the level after the highest
/// one completed.
/// </summary>
public class Map : MonoBehaviour {
	public static Map Instance;

	public MapGUIManager mapGUIManager;
	public LevelDetailsMap levelDetailsMap;
	public GameObject mapRoot;			// the map view, active while the map is open
	public GameObject overview;			// the world overview, active while no world is zoomed
	public GameObject[] worldViews;		// one per world, active while that world is zoomed; its level buttons in level order
	public GameObject mapInCabin;		// the map on the cabin wall
	public tk2dButton[] worldButtons;	// ZoomWorld1..n on the overview; a locked world's button answers no menu

	private const int OVERVIEW_MENU_INDEX = 2;
	private const int ZOOMED_MENU_INDEX = 3;
	private const int LOCKED_MENU_INDEX = -2;

	private int zoomedWorld;			// 0: overview
	private bool levelStarted;

	public bool IsOpen { get; private set; }

	/// <summary>
	/// The selected level; the null level when none is.
	/// </summary>
	public WorldLevel CurrentLevel { get; private set; }

	void Awake() {
		Instance = this;
		CurrentLevel = new WorldLevel(0, 0);
	}

	// Hidden at Start, not Awake, so the level details panel under the map gets its own Start
	// (which notes its layout) before the map first fills it.
	void Start() {
		ShowView(false, 0);
	}

	void OnDestroy() {
		if (Instance == this) {
			Instance = null;
		}
	}

	public void OpenMap() {
		IsOpen = true;
		AudioManager.Singleton.Play(HomeBaseSounds.Singleton.mapOpen);
		HideMapInCabin();
		for (int i = 0; worldButtons != null && i < worldButtons.Length; i++) {
			worldButtons[i].validMenuIndex = WorldsDetailsManager.IsWorldUnlocked(i + 1) ? OVERVIEW_MENU_INDEX : LOCKED_MENU_INDEX;
		}
		ShowView(true, 0);
		HomebaseMain.Instance.ShowBackButtonAndUI(OVERVIEW_MENU_INDEX);
		SelectLevel(GlobalStorage.Instance.RecommendedNextLevel);
	}

	public void CloseMap() {
		IsOpen = false;
		AudioManager.Singleton.Play(HomeBaseSounds.Singleton.mapClose);
		ShowView(false, 0);
		ShowMapInCabin();
		HomebaseMain.Instance.HideBackButtonAndUI();
		CurrentLevel = new WorldLevel(0, 0);
	}

	/// <summary>
	/// Back from a zoomed world to the overview; from the overview, closes the map.
	/// </summary>
	public void UnZoomMap() {
		if (zoomedWorld == 0) {
			mapGUIManager.CloseMap();
			return;
		}
		ShowView(true, 0);
		mapGUIManager.Activate();
		HomebaseMain.Instance.ShowBackButton(OVERVIEW_MENU_INDEX);
		SelectLevel(GlobalStorage.Instance.RecommendedNextLevel);
	}

	/// <summary>
	/// Shows one world's levels, with its first level selected.
	/// </summary>
	public void ZoomWorld(int worldNum) {
		ShowView(true, worldNum);
		// A level past the next playable one answers no menu, as a locked world's button.
		tk2dButton[] levelButtons = worldViews[worldNum - 1].GetComponentsInChildren<tk2dButton>();
		for (int i = 0; i < levelButtons.Length; i++) {
			levelButtons[i].validMenuIndex = new WorldLevel(worldNum, i + 1) > WorldsDetailsManager.GetNextLevel(GlobalStorage.Instance.HighestLevelCompleted) ? LOCKED_MENU_INDEX : ZOOMED_MENU_INDEX;
		}
		HomebaseMain.Instance.ShowBackButton(ZOOMED_MENU_INDEX);
		SelectLevel(new WorldLevel(worldNum, 1));
	}

	public void OpenMapDetails(int worldNum, int levelNum) {
		SelectLevel(new WorldLevel(worldNum, levelNum));
	}

	/// <summary>
	/// Starts the selected level (once).
	/// </summary>
	public void PlayCurrentLevel() {
		if (!IsOpen || CurrentLevel.IsNull() || levelStarted) {
			return;
		}
		levelStarted = true;
		GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(CurrentLevel);
		HomebaseMain.Instance.StartGame();
	}

	public void HideMapInCabin() {
		if (mapInCabin != null) {
			mapInCabin.SetActive(false);
		}
	}

	public void ShowMapInCabin() {
		if (mapInCabin != null) {
			mapInCabin.SetActive(true);
		}
	}

	/// <summary>
	/// Selects the level and shows its details if it can be played; otherwise nothing is selected.
	/// </summary>
	private void SelectLevel(WorldLevel level) {
		CurrentLevel = new WorldLevel(0, 0);
		if (level.IsNull() || level.worldNum > WorldsDetailsManager.NUM_OF_WORLDS || !WorldsDetailsManager.IsWorldUnlocked(level.worldNum)
			|| level > WorldsDetailsManager.GetNextLevel(GlobalStorage.Instance.HighestLevelCompleted)) {
			return;
		}
		LevelDetailsObject details = WorldsDetailsManager.GetLevelDetailsObj(level);
		if (details == null) {
			return;
		}
		CurrentLevel = level;
		if (levelDetailsMap != null) {
			levelDetailsMap.UpdateLevelDetailsDisplay(details);
		}
	}

	private void ShowView(bool open, int worldNum) {
		zoomedWorld = worldNum;
		if (mapRoot != null) {
			mapRoot.SetActive(open);
		}
		if (overview != null) {
			overview.SetActive(worldNum == 0);
		}
		if (worldViews != null) {
			for (int i = 0; i < worldViews.Length; i++) {
				if (worldViews[i] != null) {
					worldViews[i].SetActive(worldNum == i + 1);
				}
			}
		}
	}
}
