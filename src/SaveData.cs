/*
 * Wraps PlayerPrefs in static getters and setters for the game's saved progress, settings and
 * statistics. Each value lives under a string key made of a constant prefix plus an index, level
 * string, item identifier or enum name, so a getter and its setter must build the same key. A
 * missing integer key reads as 0, so flags default to false and counters start at zero unless a
 * default of 1 is passed. Setters write to PlayerPrefs in memory, and the few that call
 * ForceSaveToDisk also flush to disk. The record and letter setters compare with the stored value
 * first, so through them those values only rise.
 */
#region USING_DIRECTIVES

using System;
using System.Xml.Serialization;

using UnityEngine;
#endregion

public class SaveData
{
  #region CONST & READONLY MEMBERS
  private const string LEVEL_KEY_START = "Level";
  private const string RECORD_LOG_SPLIT_KEY = "Record";
  private const string MUSIC_ENABLED = "MusicEnabled";
  private const string SOUND_ENABLED = "SoundEnabled";  
  private const string GOAL_COMPLETE_KEY = "GoalComplete";
  private const string GOAL_ACTIVE_START = "GoalActive";
  private const string GOAL_CURRENT_VALUE_KEY = "GoalCurrentValue";
  private const string HIGHEST_LEVEL_COMPLETED_KEY = "LastLevelCompleted";
  private const string LOG_RESERVE_KEY = "LogReserve";  
  private const string RECOMMENDED_NEXT_LEVEL_KEY = "RecommendedNextLevel";
  private const string INVENTORY_ACTIVE_KEY = "InventoryActive";
  private const string INVENTORY_QUANTITY_KEY = "InventoryQuantity";
  private const string INVENTORY_READ_KEY = "InventoryRead";
  private const string MAIL_LETTER_READ_KEY = "MailRead";
  private const string WORLD_BLOCKED_KEY = "WorldBlocked";
  private const string WORLD_LOCK_ANIMATED_KEY = "WorldLockAnimated";
  private const string LEVEL_ANIMATED_KEY = "LevelAnimatedKey";
  private const string STORYBOARD_WATCHED_KEY = "StoryboardWatched";
  private const string ANIMAL_FANFARE_UNLOCKED_KEY = "AnimalFanfareUnlocked";
  private const string SCORE_NETWORK_ENABLED_KEY = "ScoreNetworkEnabled";
  private const string ACHIEVEMENT_PROGRESS_KEY = "AchievementProgress";

	private const string ANIMAL_CLICK_COUNT_KEY = "AnimalClickCount";
	private const string ANIMAL_HIT_COUNT_KEY = "AnimalHitCount";
	private const string TOTAL_LOGS_SPENT_KEY = "TotalLogsSpent";
	private const string NUM_SYRUPS_USED_KEY = "NumSyrupsUsed";
	private const string ANIMAL_HAT_KEY = "AnimalHat";
	
	private const string FULLSCREEN_MODE_KEY = "FullscreenMode";
	private const string SCREEN_RESOLUTION_KEY = "ScreenResolution";
  #endregion
  #region METHODS

  #region Total Game Score
  /// <summary>
  /// Reads the overall total as a string so it can hold a long. The key is the record prefix plus
  /// the blank (0,0) level. An unset key reads as empty and is treated as "0", and Convert.ToInt64
  /// throws if the stored text is not a number.
  /// </summary>
  public static long GetTotalLogsSplit()
  {
    WorldLevel wl = new WorldLevel(0,0);
    string total = PlayerPrefs.GetString("LevelRecord" + wl.ToString());
    total = string.IsNullOrEmpty(total) ? "0" : total;
    long retVal = System.Convert.ToInt64(total);
    return retVal;
  }
  /// <summary>
  /// Writes only when the new total exceeds the stored one, so a smaller, equal or negative value
  /// leaves it unchanged.
  /// </summary>
  public static void SetTotalLogsSplit(long total)
	{	
    WorldLevel wl = new WorldLevel(0, 0);
    if (total > SaveData.GetTotalLogsSplit())
		{
      PlayerPrefs.SetString("LevelRecord" + wl.ToString(), total.ToString());
		}
	}
  #endregion
	
	#region LevelRecordLogSplits
  /// <summary>
  /// Each level's record is an int under the record prefix plus the level's string, and an unset
  /// level reads as 0.
  /// </summary>
  public static int GetRecordLogSplitByWorldLevel(WorldLevel wl)
	{
    return PlayerPrefs.GetInt("LevelRecord" + wl.ToString());
	}
	public static void SetRecordLogSplitByWorldLevel(WorldLevel wl, int record)
	{	
    // Keeps the best score only: with 12 stored, a call with 10 writes nothing and a call with 15
    // writes 15.
    if (record > GetRecordLogSplitByWorldLevel(wl))
		{
      PlayerPrefs.SetInt("LevelRecord" + wl.ToString(), record);
		}
	}
	#endregion
	
  /// <summary>
  /// Wipes every saved key and the in-memory managers, but carries the launch counters across the
  /// wipe.
  /// </summary>
  public static void ResetGameData()
  {
    // The manager singletons are dropped before the prefs are wiped. ScoreManager's next Singleton
    // access rebuilds it and reloads from storage.
    GlobalStorage.ClearSingleton();
    GoalManager.ClearSingleton();
    InventoryManager.ClearSingleton();
    PurchaseManager.ClearSingleton();
    ScoreManager.ClearSingleton();
    
    // These five counters must be read before DeleteAll below, which erases them along with
    // everything else.
    int numTimesVersionOneLaunched = PlayerPrefs.GetInt("versionOneNumTimesLaunched",0);
    int numTimesVersionOnePointOneLaunched = PlayerPrefs.GetInt("versionOnePointOneNumTimesLaunched",0);
    int numTimesVersionOnePointTwoLaunched = PlayerPrefs.GetInt("versionOnePointTwoNumTimesLaunched", 0);
    int numTimesVersionOnePointThreeLaunched = PlayerPrefs.GetInt("versionOnePointThreeNumTimesLaunched", 0);
    int numTimesVersionOnePointFourLaunched = PlayerPrefs.GetInt("versionOnePointFourNumTimesLaunched", 0);
    PlayerPrefs.DeleteAll();
    // Only counters that were set are written back, so a counter at 0 stays absent rather than
    // being stored as 0.
    if (numTimesVersionOneLaunched > 0)
    {
      PlayerPrefs.SetInt("versionOneNumTimesLaunched", numTimesVersionOneLaunched);
    }

    if (numTimesVersionOnePointOneLaunched > 0)
    {
      PlayerPrefs.SetInt("versionOnePointOneNumTimesLaunched", numTimesVersionOnePointOneLaunched);
    }

    if (numTimesVersionOnePointTwoLaunched > 0)
    {
      PlayerPrefs.SetInt("versionOnePointTwoNumTimesLaunched", numTimesVersionOnePointTwoLaunched);
    }

    if (numTimesVersionOnePointThreeLaunched > 0)
    {
      PlayerPrefs.SetInt("versionOnePointThreeNumTimesLaunched", numTimesVersionOnePointThreeLaunched);
    }

    if (numTimesVersionOnePointFourLaunched > 0)
    {
      PlayerPrefs.SetInt("versionOnePointFourNumTimesLaunched", numTimesVersionOnePointFourLaunched);
    }
    // The rating countdown restarts from the value held by Utilities, and nothing in this method
    // calls ForceSaveToDisk.
    PlayerPrefs.SetInt("numTimesUntilShowRating", Utilities.numTimesUntilShowRating);
  }

  #region Sound & Music

	/// <summary>
	/// Defaults to enabled because a missing key reads as the given 1.
	/// </summary>
	public static bool GetMusicEnabled()
	{
		return PlayerPrefs.GetInt(MUSIC_ENABLED, 1) == 1;
	}
  
	/// <summary>
	/// A settings change is flushed to disk at once through ForceSaveToDisk, and the sound setter
	/// below does the same.
	/// </summary>
	public static void SetMusicEnabled (bool enabled)
	{
		PlayerPrefs.SetInt(MUSIC_ENABLED, enabled ? 1 : 0);
    SaveData.ForceSaveToDisk();
	}
  
	public static bool GetSoundEnabled()
	{
		return PlayerPrefs.GetInt(SOUND_ENABLED, 1) == 1;
	}
  
	public static void SetSoundEnabled (bool enabled)
	{
		PlayerPrefs.SetInt(SOUND_ENABLED, enabled ? 1 : 0);
    SaveData.ForceSaveToDisk();		
	}
  #endregion

	#region Goals
	
  /// <summary>
  /// Completion is stored per goal ID, and any value other than 1, including a missing key, counts
  /// as not complete.
  /// </summary>
  public static bool GetGoalComplete(int goalIndex)
	{
    return PlayerPrefs.GetInt(GOAL_COMPLETE_KEY + goalIndex) == 1;
	}

  public static void SetGoalToComplete(int goalIndex)
	{
    PlayerPrefs.SetInt(GOAL_COMPLETE_KEY + goalIndex, 1);
	}

  /// <summary>
  /// Deletes the key rather than writing 0, and both read back as not complete.
  /// </summary>
  public static void ClearGoalCompleteness(int goalIndex)
  {
    PlayerPrefs.DeleteKey(GOAL_COMPLETE_KEY + goalIndex);
  }

  /// <summary>
  /// Rebuilds an active-goal slot from its serialized string and returns null when the slot is
  /// empty or unset. Completion and current value have their own keys by goal ID, so they are
  /// reapplied after parsing.
  /// </summary>
  public static GoalObject GetActiveGoal(int activeGoalNum)
  {
    string goalSerializedStr = PlayerPrefs.GetString(GOAL_ACTIVE_START + activeGoalNum);

    GoalObject retVal = null;

    if (goalSerializedStr != string.Empty && goalSerializedStr != null)
    {
      retVal = new GoalObject(goalSerializedStr);
      if (GetGoalComplete(retVal.ID))
      {
        retVal.SetToComplete();
      }
      retVal.CurrentValue = GetGoalCurrentValue(retVal);
    }

    return retVal;
  }
  /// <summary>
  /// Completion and current value are not stored here; they are saved through SetGoalToComplete and
  /// SetGoalCurrentValue.
  /// </summary>
  public static void SetActiveGoal(int activeGoalNum, GoalObject goalObj)
  {
    PlayerPrefs.SetString(GOAL_ACTIVE_START + activeGoalNum, goalObj.SerializeToPipeList());
  }
  /// <summary>
  /// Clears the slot. The stored current value is deleted only for goals of the Game total type, so
  /// other goals keep their progress under their ID.
  /// </summary>
  public static void ClearActiveGoal(int activeGoalNum, GoalObject goalObj)
  {
    if (goalObj.TotalType == GoalObject.TotalTypes.Game)
    {
      PlayerPrefs.DeleteKey(GOAL_CURRENT_VALUE_KEY + goalObj.ID);
    }   

    PlayerPrefs.DeleteKey(GOAL_ACTIVE_START + activeGoalNum);
  }
  public static void SetGoalCurrentValue(GoalObject goalObj)
  {
    PlayerPrefs.SetInt(GOAL_CURRENT_VALUE_KEY + goalObj.ID, goalObj.CurrentValue);
  }
  /// <summary>
  /// Returns 0 when no value was saved for the goal's ID.
  /// </summary>
  public static int GetGoalCurrentValue(GoalObject goalObj)
  {
    return PlayerPrefs.GetInt(GOAL_CURRENT_VALUE_KEY + goalObj.ID);
  }
  #endregion
  
  #region LevelAndRecommendations

  /// <summary>
  /// Passes the stored string, or an empty string when unset, straight to the WorldLevel
  /// constructor. GetRecommendedNextLevel below works the same way.
  /// </summary>
  public static WorldLevel GetHighestLevelCompleted()
  {
    string lastLevelCompletedStr = PlayerPrefs.GetString(HIGHEST_LEVEL_COMPLETED_KEY);
    WorldLevel retVal = new WorldLevel(lastLevelCompletedStr);
    return retVal;
  }
  public static void SetHighestLevelCompleted(WorldLevel highestLevelCompleted)
  {
    PlayerPrefs.SetString(HIGHEST_LEVEL_COMPLETED_KEY, highestLevelCompleted.ToString());
  }
  public static WorldLevel GetRecommendedNextLevel()
  {
    string recommendedNextLevelStr = PlayerPrefs.GetString(RECOMMENDED_NEXT_LEVEL_KEY);
    WorldLevel retVal = new WorldLevel(recommendedNextLevelStr);
    return retVal;
  }
  public static void SetRecommendedNextLevel(WorldLevel recommendedNextLevel)
  {
    PlayerPrefs.SetString(RECOMMENDED_NEXT_LEVEL_KEY, recommendedNextLevel.ToString());
  }
  #endregion

  #region Log Reserve
  public static int GetLogReserve()
  {
    int logReserve = PlayerPrefs.GetInt(LOG_RESERVE_KEY);
    return logReserve;
  }

  public static void SetLogReserve(int val)
  {
    PlayerPrefs.SetInt(LOG_RESERVE_KEY, val);
  }
  #endregion

  #region Inventory Items
  /// <summary>
  /// Inventory keys join a prefix with the item's store identifier, so items that share an
  /// identifier share all three values.
  /// </summary>
  public static bool GetInventoryActivated(InventoryItem item)
  {
    return PlayerPrefs.GetInt(INVENTORY_ACTIVE_KEY + item.storeIdentifier.ToString()) == 1;
  }
  /// <summary>
  /// Takes the value from the item's Activated flag rather than from a parameter, and
  /// SetInventoryQuantity likewise reads item.Quantity.
  /// </summary>
  public static void SetInventoryActivated(InventoryItem item)
  {
    PlayerPrefs.SetInt(INVENTORY_ACTIVE_KEY + item.storeIdentifier.ToString(), item.Activated ? 1 : 0);
  }
  public static int GetInventoryQuantity(InventoryItem item)
  {
    return PlayerPrefs.GetInt(INVENTORY_QUANTITY_KEY + item.storeIdentifier.ToString());
  }
  public static void SetInventoryQuantity(InventoryItem item)
  {
    PlayerPrefs.SetInt(INVENTORY_QUANTITY_KEY + item.storeIdentifier.ToString(), item.Quantity);
  }
  public static bool GetInventoryRead(InventoryItem item)
  {
    return PlayerPrefs.GetInt(INVENTORY_READ_KEY + item.storeIdentifier.ToString()) == 1;
  }
  public static void SetInventoryRead(InventoryItem item, bool read)
  {
    PlayerPrefs.SetInt(INVENTORY_READ_KEY + item.storeIdentifier.ToString(), read ? 1 : 0);
  }
  #endregion

	#region Mail
  /// <summary>
  /// Returns -1 when nothing has been saved, which keeps it apart from a saved index of 0.
  /// </summary>
  public static int GetLastLetterRead()
  {
		return PlayerPrefs.GetInt(MAIL_LETTER_READ_KEY, -1);
  }

  /// <summary>
  /// Only moves forward: with 3 stored, a call with 1 keeps 3, and with nothing stored (-1), a call
  /// with 0 stores 0.
  /// </summary>
  public static void SetLastLetterRead(int index)
  {
    int currentLetter = GetLastLetterRead();
    PlayerPrefs.SetInt(MAIL_LETTER_READ_KEY, Mathf.Max(index, currentLetter));
  }
	#endregion

	#region World Locking
	/// <summary>
	/// World flags are keyed by the world number, and a missing key reads as not blocked.
	/// </summary>
	public static bool GetWorldProgressionBlocked(int worldNum)
	{
		return PlayerPrefs.GetInt(WORLD_BLOCKED_KEY + worldNum.ToString()) == 1;
	}
  public static void SetWorldProgressionBlocked(int worldNum, bool blocked)
	{
		PlayerPrefs.SetInt(WORLD_BLOCKED_KEY + worldNum.ToString(), blocked ? 1 : 0);
	}
	
  public static bool GetWorldLockAnimated(int worldNum)
  {
    return PlayerPrefs.GetInt(WORLD_LOCK_ANIMATED_KEY + worldNum.ToString()) == 1;
  }
  public static void SetWorldLockAnimated(int worldNum, bool animated)
  {
    PlayerPrefs.SetInt(WORLD_LOCK_ANIMATED_KEY + worldNum.ToString(), animated ? 1 : 0);
  }

  /// <summary>
  /// Level flags use the level's string form as the key suffix, so two levels with equal strings
  /// share one flag.
  /// </summary>
  public static bool GetLevelAnimated(WorldLevel level)
  {
		return PlayerPrefs.GetInt(LEVEL_ANIMATED_KEY + level.ToString()) == 1;
  }

  public static void SetLevelAnimated(WorldLevel level, bool animated)
  {
		PlayerPrefs.SetInt(LEVEL_ANIMATED_KEY + level.ToString(), animated ? 1 : 0);
  }
  #endregion

	#region Storyboard
  /// <summary>
  /// Storyboards with no saved flag count as not watched.
  /// </summary>
  public static bool GetIsStoryboardWatched(int storyboardNum)
  {
    return PlayerPrefs.GetInt(STORYBOARD_WATCHED_KEY + storyboardNum, 0) == 1;
  }

  /// <summary>
  /// Marking a storyboard is flushed to disk immediately, unlike most setters in this class.
  /// </summary>
  public static void SetStoryboardAsWatched(int storyboardNum)
  {
    PlayerPrefs.SetInt(STORYBOARD_WATCHED_KEY + storyboardNum, 1);
    
    SaveData.ForceSaveToDisk();
  }
  #endregion

  #region Animal Fanfare
  public static void SetLastAnimalFanfareLevel(WorldLevel level)
  {
    PlayerPrefs.SetString(ANIMAL_FANFARE_UNLOCKED_KEY, level.ToString());
  }

	/// <summary>
	/// Falls back to a fixed default level string when no fanfare level has been saved.
	/// </summary>
	public static WorldLevel GetLastAnimalFanfareLevel()
	{
    string levelStr = PlayerPrefs.GetString(ANIMAL_FANFARE_UNLOCKED_KEY, "W0L0");
		WorldLevel retVal = new WorldLevel(levelStr);
		return retVal;
	}
  #endregion

  #region Leaderboards and Achievements

  /// <summary>
  /// Defaults to enabled. ScoreManager caches this flag and turns it off after failed network
  /// calls.
  /// </summary>
  public static bool GetScoreNetworkEnabled()
  {
    return PlayerPrefs.GetInt(SCORE_NETWORK_ENABLED_KEY, 1) == 1;
  }

  public static void SetScoreNetworkEnabled(bool enabled)
  {
    PlayerPrefs.SetInt(SCORE_NETWORK_ENABLED_KEY, enabled ? 1 : 0);
    SaveData.ForceSaveToDisk();
  }

  /// <summary>
  /// Progress is keyed by the achievement's enum name, and unset progress reads as 0.
  /// </summary>
  public static float GetAchievementProgress(Achievement achievement)
  {
    return PlayerPrefs.GetFloat(ACHIEVEMENT_PROGRESS_KEY + achievement.ToString());
  }

  public static void SetAchievementProgress(Achievement achievement, float percentComplete)
  {
    PlayerPrefs.SetFloat(ACHIEVEMENT_PROGRESS_KEY + achievement.ToString(), percentComplete);
  }  
  #endregion

	#region Total Game Stat Tracking

	/// <summary>
	/// Reads the current count and writes it back plus one. Every counter below uses the same
	/// read-then-write step.
	/// </summary>
	public static void IncrementAnimalClickCount()
	{
		PlayerPrefs.SetInt(ANIMAL_CLICK_COUNT_KEY,
		                   SaveData.GetAnimalClickCount() + 1);
	}

	public static int GetAnimalClickCount()
	{
		return PlayerPrefs.GetInt(ANIMAL_CLICK_COUNT_KEY);
	}

	public static int GetTotalLogsSpent()
	{
		return PlayerPrefs.GetInt(TOTAL_LOGS_SPENT_KEY);
	}

	/// <summary>
	/// A negative amount lowers the total, and nothing here keeps it from going below zero.
	/// </summary>
	public static void AddToTotalLogsSpent(int moneySpent)
	{
		PlayerPrefs.SetInt(TOTAL_LOGS_SPENT_KEY,
		                   PlayerPrefs.GetInt(TOTAL_LOGS_SPENT_KEY) + moneySpent);
	}

	/// <summary>
	/// Shorthand for adding a single hit.
	/// </summary>
	public static void IncrementAnimalHitCount()
	{
		SaveData.IncrementAnimalHitCount(1);
	}

	public static void IncrementAnimalHitCount(int count)
	{
		PlayerPrefs.SetInt(ANIMAL_HIT_COUNT_KEY,
		                   SaveData.GetAnimalHitCount() + count);
	}

	public static int GetAnimalHitCount()
	{
		return PlayerPrefs.GetInt(ANIMAL_HIT_COUNT_KEY);
	}

  public static void IncrementSyrupUseCount(int count)
  {
    PlayerPrefs.SetInt(NUM_SYRUPS_USED_KEY,
                       SaveData.GetSyrupUseCount() + count);
  }

  public static int GetSyrupUseCount()
  {
    return PlayerPrefs.GetInt(NUM_SYRUPS_USED_KEY);
  }
  #endregion

  #region Hat Store

  /// <summary>
  /// An unset hat reads as the string "None" before AnimalHat.GetHatFromString parses it.
  /// </summary>
  public static Hat GetAnimalHat(Animal animal)
	{
		// Kept under overrideImageName, so an animal's copies (summary, tossed) share its hat.
		return AnimalHat.GetHatFromString(PlayerPrefs.GetString(ANIMAL_HAT_KEY + animal.overrideImageName, "None"));
	}

	/// <summary>
	/// Stores hat.ToString(), the form that GetAnimalHat passes back to GetHatFromString.
	/// </summary>
	public static void SetAnimalHat(Animal animal, Hat hat)
	{
		PlayerPrefs.SetString(ANIMAL_HAT_KEY + animal.overrideImageName,
		                      hat.ToString());
	}

  #endregion

  #region Screen Mode and Resolution
  /// <summary>
  /// Defaults to fullscreen when unset, and this setter does not flush to disk.
  /// </summary>
  public static bool GetFullscreenModeEnabled()
  {
    return PlayerPrefs.GetInt(FULLSCREEN_MODE_KEY, 1) == 1;
  }

  public static void SetFullscreenModeEnabled(bool enable)
  {
    PlayerPrefs.SetInt(FULLSCREEN_MODE_KEY, enable ? 1 : 0);
  }

  /// <summary>
  /// Starts from the current screen resolution and uses ScreenEx's size when windowed. It switches
  /// to the saved resolution only when an entry in Screen.resolutions matches it exactly.
  /// </summary>
  public static Resolution GetScreenResolution()
  {
    var retVal = Screen.currentResolution;

    if(!Screen.fullScreen)
    {
      retVal.width = ScreenEx.width;
      retVal.height = ScreenEx.height;
    }

    string[] resData = PlayerPrefs.GetString(SCREEN_RESOLUTION_KEY).Split('|');

    // An unset key splits into a single empty entry, so anything other than exactly three parts
    // keeps the fallback. A three-part string with non-numeric text makes int.Parse throw.
    if (resData.Length == 3)
    {
      Resolution temp;

      int width   = int.Parse(resData[0]);
      int height  = int.Parse(resData[1]);
      int refresh = int.Parse(resData[2]);

      for (int i = 0; i < Screen.resolutions.Length; i++)
      {
        temp = Screen.resolutions[i];
        
        // Width, height and refresh rate must all match, so a saved "1920|1080|60" is ignored when
        // the display lists 1920x1080 only at 59 Hz.
        if (temp.height == height && temp.width == width && temp.refreshRate == refresh)
        {
          retVal = temp;
          break;
        }
      }
    }

    return retVal;     
  }

  /// <summary>
  /// Writes width, height and refresh rate separated by pipes, the format that GetScreenResolution
  /// splits.
  /// </summary>
  public static void SetScreenResolution(Resolution res)
  {
    PlayerPrefs.SetString(SCREEN_RESOLUTION_KEY, 
      string.Format("{0}|{1}|{2}", res.width, res.height, res.refreshRate));
  }
  #endregion

  /// <summary>
  /// calls Save. Use this in instances where we are leaving the application
  /// and don't want to risk losing data.
  /// </summary>
  public static void ForceSaveToDisk()
  {
    PlayerPrefs.Save();
  }
  #endregion
}
