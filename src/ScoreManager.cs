/*
 * Keeps the player's leaderboard scores and achievement progress in memory, seeded from SaveData.
 * Improvements are queued in protected maps that subclasses can read. The Singleton getter builds
 * a persistent game object, attaches the platform's manager and calls Init. Init loads scores and
 * achievements and logs in only when the score network is enabled. Reports pass through the
 * known-value maps, so only equal or better values reach the unreported queues, which hold the
 * highest pending value per key. Network success and failure toggle ScoreNetworkEnabled, which is
 * cached and also saved through SaveData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScoreManager : MonoBehaviour
{
  /// <summary>
  /// Counts failures since the last success, and NetworkSucceeded resets it.
  /// </summary>
  private int failedNetAttempts;
  protected bool netReportingScores;
  protected bool netReportingAchievements;
  /// <summary>
  /// With a limit of 1, the first failure turns the score network off.
  /// </summary>
  private readonly int FAILED_NET_ATTEMPTS_MAX = 1;

  private readonly string LEADERBOARD_OVERALL = "JL1_OVERALL";

  #region Singleton Methods & Members

  /// <summary>
  /// The enabled flag is read from SaveData once, on first access, and then served from this cache.
  /// The setter updates both the cache and storage.
  /// </summary>
  private bool scoreNetworkEnabledCacheSet = false;
  private bool scoreNetworkEnabledCache = true;
  public bool ScoreNetworkEnabled
  {
    get
    {
      if (!scoreNetworkEnabledCacheSet)
      {
        scoreNetworkEnabledCache = SaveData.GetScoreNetworkEnabled();
        scoreNetworkEnabledCacheSet = true;
      }
      return scoreNetworkEnabledCache;
    }
    set
    {
      SaveData.SetScoreNetworkEnabled(value);
      scoreNetworkEnabledCache = value;
      scoreNetworkEnabledCacheSet = true;
    }
  }

  private static ScoreManager singleton;
  public static ScoreManager Singleton
  {
    get
    {
      if (singleton == null)
      {
        // Create Container - add to root so that the object doesnt die on scenechange
        GameObject container = new GameObject("_ScoreManager");
        // The platform's service: Steam on the standalone player, Scoreloop on BB10, Game Center on iPhone and iPad.
        singleton = Platforms.platform switch
        {
          Platform.Standalone => container.AddComponent<SteamScoreManager>(),
          Platform.BB10 => container.AddComponent<ScoreloopManager>(),
          Platform.iPhone or Platform.iPhoneRetina or Platform.iPhone5 or Platform.iPad or Platform.iPadRetina => container.AddComponent<MASScoreManager>(),
          _ => container.AddComponent<ScoreManager>()
        };

        // Init loads saved scores and achievements before the new instance is returned to any
        // caller.
        singleton.Init();

        DontDestroyOnLoad(container);
      }
      return singleton;
    }
  }

  public void Begin()
  {
  }

  #endregion

  /// <summary>
  /// knownScores maps a leaderboard id to the best score seen, and unreportedScores holds the best
  /// score still waiting to be sent for each id. The achievement maps do the same for percent
  /// complete.
  /// </summary>
  protected Dictionary<string, long> knownScores = new Dictionary<string, long>();
  protected Dictionary<string, long> unreportedScores = new Dictionary<string, long>();
  protected Dictionary<Achievement, float> knownAchievements = new Dictionary<Achievement, float>();
  protected Dictionary<Achievement, float> unreportedAchievements = new Dictionary<Achievement, float>();

  protected virtual void Init()
  {
    LoadScoresFromPlayerPrefs();
    LoadAchievementsFromPlayerPrefs();

    if (ScoreNetworkEnabled)
    {
      Login();
    }
  }

  /// <summary>
  /// Empties only the in-memory maps and leaves saved prefs as they are.
  /// </summary>
  public void ClearUserData()
  {
    this.knownScores.Clear();
    this.unreportedScores.Clear();
    this.knownAchievements.Clear();
    this.unreportedAchievements.Clear();
  }

  /// <summary>
  /// Destroys the container object, so the next Singleton access builds and initialises a fresh
  /// manager.
  /// </summary>
  public static void ClearSingleton()
  {
    if (singleton != null)
    {
      UnityEngine.Object.Destroy(singleton.gameObject);
      singleton = null;
    }
  }

  protected virtual void Login()
  {
  }

  #region Scores

  /// <summary>
  /// Upserts the overall total and the record of each level in world 1 (levels 1 to 6) and in
  /// worlds 2 and 3 (levels 1 to 9). Because it upserts, calling it again refreshes values instead
  /// of throwing on duplicate keys.
  /// </summary>
  private void LoadScoresFromPlayerPrefs()
  {
    long totalLogsSplit = SaveData.GetTotalLogsSplit();

    if (!this.knownScores.ContainsKey(LEADERBOARD_OVERALL))
    {
      this.knownScores.Add(LEADERBOARD_OVERALL, totalLogsSplit);
    }
    else
    {
      this.knownScores[LEADERBOARD_OVERALL] = totalLogsSplit;
    }

    int worldNum = 1;
    for(int levelNum = 1; levelNum <= 6; levelNum++)
    {
      WorldLevel wl = new WorldLevel(worldNum, levelNum);
      string leaderboardId = wl.ToLeaderboardId();
      int logSplit = SaveData.GetRecordLogSplitByWorldLevel(wl);

      if (!this.knownScores.ContainsKey(leaderboardId))
      {
        this.knownScores.Add(leaderboardId, logSplit);
      }
      else
      {
        this.knownScores[leaderboardId] = logSplit;
      }
    }

    worldNum = 2;
    for (; worldNum <= 3; worldNum++)
    {
			for(int levelNum = 1; levelNum <= 9; levelNum++)
			{
				WorldLevel wl = new WorldLevel(worldNum, levelNum);
				string leaderboardId = wl.ToLeaderboardId();
				int logSplit = SaveData.GetRecordLogSplitByWorldLevel(wl);

        if (!this.knownScores.ContainsKey(leaderboardId))
				{
          this.knownScores.Add(leaderboardId, logSplit);
				}
				else
				{
          this.knownScores[leaderboardId] = logSplit;
				}
			}
    }

    Debug.Log("ScoreManager: Loaded Scores from PlayerPrefs. count: " + this.knownScores.Count);
    // Only nonzero scores are logged, although every loaded entry counts toward the logged count.
    foreach (KeyValuePair<string, long> pair in this.knownScores)
    {
      if (pair.Value > 0)
      {
        Debug.Log(string.Format("{0}: {1}", pair.Key, pair.Value));
      }
    }
  }

  /// <summary>
  /// Adds the level score to the overall total even when it is not a new level record, both in
  /// memory and in SaveData. Example: known overall 100, saved total 100, score 30. The level's
  /// board gets 30 if that is at least its known best, the blank (0,0) level's board gets 130, and
  /// the saved total becomes 130.
  /// </summary>
  public virtual void ReportLevelScore(WorldLevel level, int score)
  {
    WorldLevel blankLevel = new WorldLevel(0, 0);

    // Makes sure the overall entry exists before it is read below.
    if (!this.knownScores.ContainsKey(LEADERBOARD_OVERALL))
    {
      this.knownScores.Add(LEADERBOARD_OVERALL, SaveData.GetTotalLogsSplit());
    }

    #region Store Level Score
    this.SetLeaderboardScore(level, score);    
    #endregion

    #region Store OverallScore
    this.SetLeaderboardScore(blankLevel, knownScores[LEADERBOARD_OVERALL] + score);
    #endregion

    #region Save Score to Local Storage
    // SaveData keeps the level record only if the new score is higher.
    SaveData.SetRecordLogSplitByWorldLevel(level, score);
    SaveData.SetTotalLogsSplit(SaveData.GetTotalLogsSplit() + score);
    #endregion
  }

  /// <summary>
  /// Equal scores are queued again because the test is &lt;=, while a lower score changes nothing.
  /// </summary>
  private void SetLeaderboardScore(WorldLevel level, long score)
  {
    string leaderboardId = level.ToLeaderboardId();

    if (!this.knownScores.ContainsKey(leaderboardId))
    {
      this.knownScores.Add(leaderboardId, 0);
    }

    if (this.knownScores[leaderboardId] <= score)
    {
      this.QueueScoreReport(leaderboardId, score);
      this.knownScores[leaderboardId] = score;
    }
  }

  /// <summary>
  /// Keeps the largest pending score per id. A new id starts at 0, so only a positive score raises
  /// its pending value.
  /// </summary>
  protected void QueueScoreReport(string leaderboardId, long score)
  {
    if (!this.unreportedScores.ContainsKey(leaderboardId))
    {
      this.unreportedScores.Add(leaderboardId, 0L);
    }

    if (this.unreportedScores[leaderboardId] < score)
    {
      this.unreportedScores[leaderboardId] = score;
    }
  }

  public virtual void ShowLeaderboardAllTime(WorldLevel level)
  {
  }

  public virtual void ShowLeaderboardWeek(WorldLevel level)
  {
  }

  public virtual void ShowLeaderboardToday(WorldLevel level)
  {
  }

  public virtual void GetLeaderboard(WorldLevel level, Action<List<ScoreboardEntry>, bool> onComplete)
  {
  }
  #endregion

  #region Achievements

  /// <summary>
  /// Upserts the saved progress of every value of the Achievement enum.
  /// </summary>
  private void LoadAchievementsFromPlayerPrefs()
  {
    foreach (Achievement achievement in Enum.GetValues(typeof(Achievement)))
    {
      float percentComplete = SaveData.GetAchievementProgress(achievement);

      if (!this.knownAchievements.ContainsKey(achievement))
      {
        this.knownAchievements.Add(achievement, percentComplete);
      }
      else
      {
        this.knownAchievements[achievement] = percentComplete;
      }
    }

    Debug.Log("ScoreManager: Loaded Achievements from PlayerPrefs. count: " + this.knownAchievements.Count);
    foreach (KeyValuePair<Achievement, float> pair in this.knownAchievements)
    {
      if (pair.Value > 0)
      {
        Debug.Log(string.Format("{0}: {1}", pair.Key, pair.Value));
      }
    }
  }

  public void ReportAchievement(Achievement achievement)
  {
    ReportAchievement(achievement, 100.0f);
  }

  /// <summary>
  /// Clamps to the range 0 to 100 first, so 150 becomes 100 and -5 becomes 0.
  /// </summary>
  public virtual void ReportAchievement(Achievement achievement, float percentComplete)
  {
    percentComplete = Mathf.Clamp(percentComplete, 0.0f, 100.0f);
    this.SetAchievement(achievement, percentComplete);
  }

  /// <summary>
  /// Progress at least equal to the known value is queued, kept in memory and saved. Reaching 100
  /// also flushes prefs to disk.
  /// </summary>
  private void SetAchievement(Achievement achievement, float percentComplete)
  {
    if (!this.knownAchievements.ContainsKey(achievement))
    {
      this.knownAchievements.Add(achievement, 0.0f);
    }

    if (this.knownAchievements[achievement] <= percentComplete)
    {
      this.QueueAchievementReport(achievement, percentComplete);        
      this.knownAchievements[achievement] = percentComplete;   
      SaveData.SetAchievementProgress(achievement, percentComplete);
      if(percentComplete >= 100.0f)
      {
        SaveData.ForceSaveToDisk();
      }
    }
  }

  /// <summary>
  /// Progress of 0 is never queued. Otherwise the highest pending percentage per achievement is
  /// kept.
  /// </summary>
  protected void QueueAchievementReport(Achievement achievement, float percentComplete)
  {
    if (percentComplete > 0)
    {
      if (!this.unreportedAchievements.ContainsKey(achievement))
      {
        this.unreportedAchievements.Add(achievement, 0.0f);
      }

      if (this.unreportedAchievements[achievement] < percentComplete)
      {
        this.unreportedAchievements[achievement] = percentComplete;
      }
    }
  }

  public virtual void ShowAchievements()
  {
  }

  public virtual void HideAchievements()
  {
  }

  public virtual void ShowNextAchievements()
  {
  }

  public virtual void ShowPrevAchievements()
  {
  }
  #endregion

  #region Internal

  /// <summary>
  /// Resets the failure count and turns the network back on through the property, which also saves
  /// the flag.
  /// </summary>
  protected void NetworkSucceeded()
  {
    this.failedNetAttempts = 0;
    if (!this.ScoreNetworkEnabled)
    {
      this.ScoreNetworkEnabled = true;
    }
  }

  protected void NetworkFailed()
  {
    this.NetworkFailed(string.Empty);
  }

  /// <summary>
  /// Counts the failure and disables the score network once the count reaches the limit. With the
  /// limit at 1, that happens on the first failure. The disabled flag is saved, so Init on a later
  /// launch does not call Login.
  /// </summary>
  protected void NetworkFailed(string error)
  {
    if(!string.IsNullOrEmpty(error))
    {
      Debug.LogError("ScoreManager: ERROR: " + error);
    }

    this.failedNetAttempts++;

    if (this.ScoreNetworkEnabled && this.failedNetAttempts >= FAILED_NET_ATTEMPTS_MAX)
    {
      this.ScoreNetworkEnabled = false;
    }
  }
  #endregion
}
