/// <summary>
/// State shared by every scene for the whole run: the level being played, the loader's next scene,
/// the session flags and the parsed world details. Progress goes through SaveData.
/// </summary>
public class GlobalStorage
{
	private static GlobalStorage instance;
	public static GlobalStorage Instance {
		get {
			if (instance == null) {
				instance = new GlobalStorage();
			}
			return instance;
		}
	}

	/// <summary>
	/// Drops the cached state; the next Instance starts from the defaults.
	/// </summary>
	public static void ClearSingleton() {
		instance = null;
	}

	public string nextLevelXMLName = string.Empty;
	public WorldDetailsObject[] worldDetailsList = new WorldDetailsObject[WorldsDetailsManager.NUM_OF_WORLDS];	// null = not parsed yet

	public LoaderIntermediate.LoadSceneTypes LoadSceneType { get; set; }
	public LoaderIntermediate.LoadSceneTypes AfterStoryboardSceneType { get; set; }
	public float LoadSceneMinDelay { get; set; }
	public bool IsFirstLevelOfSession { get; set; }
	public bool IsFirstReturnToHomeBaseSinceCompletingTheGame { get; set; }
	public bool ShowNewThingsInCabin { get; set; }

	private GlobalStorage() {
		AfterStoryboardSceneType = LoaderIntermediate.LoadSceneTypes.HomeBase;
		IsFirstLevelOfSession = true;
		ShowNewThingsInCabin = true;
	}

	private LevelDetailsObject activeLevelDetailsObject;
	/// <summary>
	/// The level being played. Setting it also makes it the level XML that the game scene loads next.
	/// </summary>
	public LevelDetailsObject ActiveLevelDetailsObject {
		get {
			return activeLevelDetailsObject;
		} set {
			activeLevelDetailsObject = value;
			nextLevelXMLName = value != null ? value.XMLFileName : string.Empty;
		}
	}

	/// <summary>
	/// Read from the save each time; a lower level than the saved one is ignored, so replays never
	/// lower progress.
	/// </summary>
	public WorldLevel HighestLevelCompleted {
		get {
			return SaveData.GetHighestLevelCompleted();
		} set {
			if (value > SaveData.GetHighestLevelCompleted()) {
				SaveData.SetHighestLevelCompleted(value);
			}
		}
	}

	public WorldLevel RecommendedNextLevel {
		get {
			return SaveData.GetRecommendedNextLevel();
		} set {
			SaveData.SetRecommendedNextLevel(value);
		}
	}

	/// <summary>
	/// Plaidinum awards count once the game is beaten (W4L1 completed).
	/// </summary>
	public bool IsPlaidinumEnabled {
		get {
			return HighestLevelCompleted >= new WorldLevel(4, 1);
		}
	}

	/// <summary>
	/// True when the active level is the first of its world and has not been completed yet.
	/// </summary>
	public bool IsUnBeatFirstLevelOfWorld() {
		return ActiveLevelDetailsObject != null && ActiveLevelDetailsObject.LevelNum == 1 && !ActiveLevelDetailsObject.IsLevelCompleted();
	}

	public bool WasStoryboardWatched(int storyboardNum) {
		return SaveData.GetIsStoryboardWatched(storyboardNum);
	}

	public void SetStoryboardAsWatched(int storyboardNum) {
		SaveData.SetStoryboardAsWatched(storyboardNum);
	}
}
