/// <summary>
/// Holds the fixed string keys, grouped by use, under which the game stores settings, progress,
/// stats and unlocks; iPhoneUtilities, for instance, writes the rating countdown with
/// PlayerPrefs.SetInt under numTimesUntilShowRating. Each value is the literal key that gets
/// stored, so changing a value here leaves data saved under the old string unreachable. Most values
/// repeat their constant's name, while a few constants are named as prefixes or as a delimiter
/// character rather than whole keys.
/// </summary>
public class PrefKeys
{
	public const string debugEnabled = "debugEnabled";
	
	public const string levelPrefPrefix = "_level";
	public const string custLevelPrefix = "_custom";
	
	public const string lastPlayedLevel = "LastPlayedLevel";
	public const string tutorialCompleted = "tutorialCompleted";
	public const string jumpToLevelSelect = "jumpToLevelSelect";
	
	/// <summary>
	/// iPhoneUtilities sets this to 40, 20 or int.MaxValue depending on which rating-alert button
	/// was pressed, using Utilities.numTimesUntilShowRating as the base.
	/// </summary>
	public const string numTimesUntilShowRating = "numTimesUntilShowRating";
	public const string firstLoadHappened = "firstLoadHappened";
	public const string numTimesLaunched = "numTimesLaunched";
	
	/// <summary>
	/// One launch counter per app version, each under its own key, so counts from different
	/// versions stay apart from each other and from numTimesLaunched.
	/// </summary>
	public const string versionOhNineNumTimesLaunched = "versionOhNineNumTimesLaunched";
	public const string versionOneNumTimesLaunched = "versionOneNumTimesLaunched";
	public const string versionOnePointOneNumTimesLaunched = "versionOnePointOneNumTimesLaunched";
	public const string versionOnePointTwoNumTimesLaunched = "versionOnePointTwoNumTimesLaunched";
	public const string versionOnePointThreeNumTimesLaunched = "versionOnePointThreeNumTimesLaunched";
	public const string versionOnePointFourNumTimesLaunched = "versionOnePointFourNumTimesLaunched";
	
	public const string volumeIndex = "volumeIndex";
	public const string musicIndex = "musicIndex";
	public const string mouseLookIndex = "mouseLookIndex";
	public const string mouseSensitivityIndex = "mouseSensitivityIndex";
	public const string controlSchemeIndex = "controlSchemeIndex";
	public const string qualityLevel = "qualityLevel";
	public const string dofSetting = "dofSetting";
	
	// Cheats
	public const string numTimesCheatPressed = "numTimesCheatPressed";
	public const string playerTeeth = "playerTeeth";
	/// <summary>
	/// The stored string is "playerKneecaps" with a lower-case c, unlike the constant's name, so
	/// use the constant rather than a retyped literal.
	/// </summary>
	public const string playerKneeCaps = "playerKneecaps";
	
	// Store these stats
	public const string totalJumps = "totalJumps";
	public const string totalKisses = "totalKisses";
	public const string totalHugs = "totalHugs";
	public const string totalPoints = "totalPoints";
	public const string totalPlates = "totalPlates";
	
	public const string playerGloveEnabled = "playerGloveEnabled";
	public const string playerSprayCanEnabled = "playerSprayCanEnabled";
	public const string playerCaffeineEnabled = "playerCaffeineEnabled";
	
	// Unlocked gear
	public const string nebinIndex = "nebinIndex";
	public const string awesomeNebinIndex = "awesomeNebinIndex";
	public const string mapSelectionIndex = "mapSelectionIndex";
	
	// Store the filename to load the map
	public const string mapFilename = "mapFilename";
	
	// Level Unlocks and Stats
	public const string unlockedPrefix = "unlocked";
	/// <summary>
	/// Unlike levelPrefPrefix and custLevelPrefix, these two prefixes carry no leading underscore.
	/// </summary>
	public const string starsPrefix = "stars";
	
	// Debug editor
	public const string editorPlatformOverride = "editorPlatformOverride";
	
	// Save the previously selected level gallery buttons
	public const string previouslySelectedNormalLevelButton = "previouslySelectedNormalLevelButton";
	public const string previouslySelectedAwesomeLevelButton = "previouslySelectedAwesomeLevelButton";
	public const string previouslySelectedDLCLevelButton = "previouslySelectedDLCLevelButton";
	public const string previouslySelectedDLCLevelButtonWasDLCPack = "previouslySelectedDLCLevelButtonWasDLCPack";
	public const string previouslySelectedLevelGallery = "previouslySelectedLevelGallery";

	// special delimter character for storing bool[] arrays
	public const char prefDelimiter = '%';
	
	
	
	// iOS options and prefs
	public const string useDualJoysticks = "useDualJoysticks";
	public const string useAccelerometerMove = "useAccelerometerMove";
	public const string camAssist = "camAssist";
	public const string useDejobaanLevel = "useDejobaanLevel";
}
