/*
 * Drives the end-of-level results screen. Show fills in the level name, score, best score, next
 * medal threshold and log reserve. It records a new high score and the award it earns, picks which
 * button set to show, and updates the recommended next level and progression state. It then starts
 * the slide-in animation and requests a leaderboard, whose results arrive in OnResultsReturned.
 * Button messages route through ButtonHit to the leaving paths, each of which clears isShowing so
 * that Escape in Update only acts while the screen is up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelSummary : MonoBehaviour
{
    public delegate void EventHandler();
    /// <summary>
    /// Raised with no null check by both GoToCabin and GoToMap, so a subscriber must be attached
    /// before either runs.
    /// </summary>
    public event EventHandler LevelSummaryComplete;
    public event EventHandler LevelSummaryCompleteRetry;
    /// <summary>
    /// Raised by NextLevel as soon as the Next button is handled, before its wait.
    /// </summary>
    public event EventHandler LevelSummaryCompleteNext;

    private const int LOGS_PER_SOCIAL_POST = 25;

    public LevelSummaryFanfare levelSummaryFanfare;
    public LevelManager levelManager;
    public tk2dTextMesh levelNameText;
    public tk2dSprite nextMedal;
    public tk2dTextMesh nextMedalNumText;
    public tk2dTextMesh nextMedalMessageText;
    public GameObject nextMedalContainer;

    public tk2dTextMesh logScoreText;
    public tk2dTextMesh bestLogScoreText;
    public tk2dTextMesh topScoresNumText;
    public tk2dTextMesh logReserveNumText;

    public GameObject storeBtn;
    public GameObject pauseButton;

    public GameObject firstTimeButtonsContainer;
    public GameObject standardButtonsContainer;
    public GameObject levelNotCompleteButtonsContainer;

    private LevelDetailsObject currentDetails;
    private int currentScore;
	/// <summary>
	/// Captured before the new score is stored, so the fanfare can compare the award held before
	/// this run with the one just earned.
	/// </summary>
	private LevelDetailsObject.AwardStatuses oldAwardStatus;
	/// <summary>
	/// Stays None unless this run beat the stored record.
	/// </summary>
	private LevelDetailsObject.AwardStatuses newAwardStatus;

    public AnimalSummaryList animalSummaryList;

    public GameObject socialParent;
    public GameObject bestScoreBurst;
    public GameObject facebookCheck;
    public GameObject twitterCheck;
    public GameObject totalLogContainer;
    public GameObject jackHead;
    public GoalSystemDisplay goalSystemDisplay;

    private bool postedToTwitter = false;
    private bool postedToFacebook = false;

    /// <summary>
    /// -1 means no storyboard is pending; otherwise it holds the first world number from 2 to 4
    /// that is unlocked but whose storyboard has not been watched.
    /// </summary>
    private int watchStoryboardOnContinue = -1;
    public int WatchStoryboardOnContinue { get { return watchStoryboardOnContinue; } }

    /// <summary>
    /// Guards the static InventoryChanged subscription so repeated enable and disable cycles add
    /// and remove the handler at most once each.
    /// </summary>
    private bool subscribedToInventory = false;

    public Renderer loadingPlane;
    public GameObject hitAnimalIcon;
    public GameObject infinitreeLogo;
    public GameObject leaderboardSteam;
    public GameObject leaderboardMobile;
    public GameObject summaryBackground;
    public GameObject jackBubble;
    public tk2dTextMesh jackBubbleText;
    public tk2dTextMesh leaderboardRetrieving;
    public List<LeaderboardItem> leaderboardItems;

    void OnEnable()
    {
        if (!subscribedToInventory) {
            InventoryManager.InventoryChanged += RefreshLogUI;
            subscribedToInventory = true;
        }
    }

    void OnDisable()
    {
        if (subscribedToInventory) {
            InventoryManager.InventoryChanged -= RefreshLogUI;
            subscribedToInventory = false;
        }
    }

    /// <summary>
    /// While false, each Show picks and loads the background texture.
    /// </summary>
    bool backgroundLoaded = false;

    /// <summary>
    /// Set at the end of a Show that received details, and cleared by every path that leaves the
    /// screen.
    /// </summary>
    bool isShowing = false;

    void Update()
    {
        // Escape works like the cabin button, but not while the store or the goal display is open.
        if(isShowing && !StoreManager.Instance.IsOpen && !GoalSystemDisplay.Instance.IsShowing && Input.GetKeyUp(KeyCode.Escape)) {
            GoToCabin();
        }
    }

    public void Show(LevelDetailsObject levelDetailsObject, int score)
    {
        tk2dButton.currentMenuIndex = 1;

        GoalManager.disableGoalEvent = false;
        gameObject.SetActive(true);
        pauseButton.SetActive(false);

        // Hidden by default; only a new best score above zero turns it back on.
        bestScoreBurst.renderer.enabled = false;

        leaderboardMobile.SetActive(false);
        leaderboardSteam.SetActive(false);
        jackBubble.SetActive(true);

        hitAnimalIcon.SetActive (false);

        if(!backgroundLoaded) {
            // Slower iOS devices get the low-resolution background texture.
            if(Utilities.IsiOSSlower) {
                summaryBackground.renderer.material.mainTexture = Resources.Load("LevelSummary/levelsummary_low", typeof(Texture2D)) as Texture2D;
            } else {
                summaryBackground.renderer.material.mainTexture = Resources.Load("LevelSummary/levelsummary", typeof(Texture2D)) as Texture2D;
            }
        }

        // Reset so a storyboard chosen on an earlier showing does not carry over.
        watchStoryboardOnContinue = -1;

        // With null details the screen is only activated; no text, buttons, scores or leaderboard
        // are updated, and isShowing is left unchanged.
        if (levelDetailsObject != null)
        {

            // The next level is looked up first; its completion state later decides whether the
            // first-time buttons replace the standard ones.
            WorldLevel nextWorldLevel = WorldsDetailsManager.GetNextLevel(levelDetailsObject.WorldLevel);

            LevelDetailsObject nextDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(nextWorldLevel);

            oldAwardStatus = levelDetailsObject.GetCurrentAwardStatus();

            currentDetails = levelDetailsObject;
            currentScore = score;

            levelNameText.text = levelDetailsObject.Name.ToUpper();
            levelNameText.Commit();

            logScoreText.text = "" + score;
            logScoreText.Commit();

            infinitreeLogo.SetActive(levelDetailsObject.IsInfinite);

            // Read before the new high score is stored; IsLevelCompleted is asked again
            // afterwards, and wasCompleted tells a first completion apart from a replay.
            bool wasCompleted = levelDetailsObject.IsLevelCompleted();
            int lastScore		= SaveData.GetRecordLogSplitByWorldLevel(levelDetailsObject.WorldLevel);

            // Example: a stored record of 40 and a score of 55 show the burst, make lastScore 55
            // and store it. A score of 30 leaves lastScore at 40 and sets the new award to None.
            if (score > lastScore)
            {
                if(score > 0)
                    bestScoreBurst.renderer.enabled = true;

                lastScore = score;

				newAwardStatus = levelDetailsObject.SetHighscoreAndRetrieveAwardStatus(lastScore);
			}
			else
            {
				newAwardStatus = LevelDetailsObject.AwardStatuses.None;
            }
                

            // Reports the best known score, which is not always this run's score.
            ScoreManager.Singleton.ReportLevelScore(levelDetailsObject.WorldLevel, lastScore);

            // The standard buttons are the default; the branches below override this choice, and
            // the storyboard check comes last, so it wins.
            standardButtonsContainer.SetActive(true);
            firstTimeButtonsContainer.SetActive(false);
            levelNotCompleteButtonsContainer.SetActive(false);

            twitterCheck.renderer.enabled = false;
            facebookCheck.renderer.enabled = false;

            if (levelDetailsObject.IsLevelCompleted())
            {

                GlobalStorage.Instance.HighestLevelCompleted = levelDetailsObject.WorldLevel;

                // If the next level's world is unlocked it becomes the recommendation; otherwise
                // the player is kept on this level and this world is marked as blocked.
                if (WorldsDetailsManager.IsWorldUnlocked(nextWorldLevel.worldNum))
                {
                    GlobalStorage.Instance.RecommendedNextLevel = nextWorldLevel;
                }
                else
                {
                    GlobalStorage.Instance.RecommendedNextLevel = levelDetailsObject.WorldLevel;

                    SaveData.SetWorldProgressionBlocked(levelDetailsObject.WorldNum, true);
                }

                // A first completion of world 4, level 1 sends the recommendation back to world 1,
                // level 1, overriding the choice above.
                if (levelDetailsObject.WorldLevel == new WorldLevel(4, 1) && !wasCompleted)
                {
                    GlobalStorage.Instance.RecommendedNextLevel = new WorldLevel(1, 1);
                }

                if (!wasCompleted)
                {
                    ResearchManager.Instance.GameLevelFirstScore(levelDetailsObject.WorldLevel, score);
                }

                // Next Zone
                if (!nextDetailsObject.IsLevelCompleted())
                {
                    // The next level has not been completed yet, so the first-time button set is
                    // shown.
                    standardButtonsContainer.SetActive(false);
                    firstTimeButtonsContainer.SetActive(true);
                    levelNotCompleteButtonsContainer.SetActive(false);
                }
            }
            else
            {
                GlobalStorage.Instance.RecommendedNextLevel = levelDetailsObject.WorldLevel;

                // The not-complete buttons appear only if the level has never been completed; a
                // failed replay of a completed level keeps the standard buttons.
                if (!wasCompleted)
                {
                    standardButtonsContainer.SetActive(false);
                    firstTimeButtonsContainer.SetActive(false);
                    levelNotCompleteButtonsContainer.SetActive(true);
                }

            }

            // Storyboard
            for (int i = 2; i <= 4; ++i)
            {
                // Worlds are checked in order and the first match wins. Example: world 2 watched
                // and world 3 unlocked but unwatched gives 3.
                if (!GlobalStorage.Instance.WasStoryboardWatched(i) && WorldsDetailsManager.IsWorldUnlocked(i))
                {
                    watchStoryboardOnContinue = i;
                    break;
                }
            }

            // A pending storyboard forces the first-time buttons whatever the completion branches
            // chose.
            if (watchStoryboardOnContinue > 0)
            {
                standardButtonsContainer.SetActive(false);
                firstTimeButtonsContainer.SetActive(true);
                levelNotCompleteButtonsContainer.SetActive(false);
            }

            // Awards!
			LevelDetailsObject.AwardStatuses nextStatus = levelDetailsObject.GetNextAwardStatus();
			// None means there is no further medal to aim for, so the hint is hidden.
			if (nextStatus == LevelDetailsObject.AwardStatuses.None)
			{
                nextMedalContainer.SetActive(false);
			}
			else
			{
				// The sprite name is the prefix followed by the lowercased name of the award
				// status.
				string tag			= "medalTag_" + nextStatus.ToString().ToLower();
                nextMedalContainer.SetActive(true);

                nextMedalNumText.text = levelDetailsObject.GetThreshold(nextStatus).ToString();
                nextMedalNumText.Commit();

                nextMedal.spriteId = nextMedal.GetSpriteIdByName(tag);
            }

			// Shows lastScore, which is the higher of the stored record and this run's score.
			bestLogScoreText.text = "" + lastScore;
            bestLogScoreText.Commit();
			
			int rank = 782;
			topScoresNumText.text = "#" + rank + " in top scores";

            // Logs earned equal the score and are added before the reserve total is shown.
            InventoryManager.Instance.EarnLogs(score);
			logReserveNumText.text = "" + InventoryManager.Instance.Logs;
            logReserveNumText.Commit();



            // The animation runs as a coroutine while the rest of Show continues at once.
            StartCoroutine(AnimateSummary());

            List<InventoryItem> activeBeardItems = InventoryManager.Instance.GetActiveInventoryItemsByGroupType(InventoryGroupType.Beards);

            ResearchManager.Instance.GameLevelPlayed(levelDetailsObject.WorldLevel);
            // Having any active beard item decides which of the two score reports is used.
            if (activeBeardItems.Count > 0)
            {
                ResearchManager.Instance.GameLevelScoreWithBeard(levelDetailsObject.WorldLevel, score);
            } else {
                ResearchManager.Instance.GameLevelScore(levelDetailsObject.WorldLevel, score);
            }
            ResearchManager.Instance.GameLogsCut(levelDetailsObject.WorldLevel, GamePlayStats.LevelLogsSuccess);


            // Comparing WorldLevel values, the store button stays hidden until world 1, level 4
            // has been reached; nothing here turns it back on.
            if (GlobalStorage.Instance.HighestLevelCompleted < new WorldLevel(1, 4))
            {
                storeBtn.SetActive(false);
            }

            // The animal-hit icon appears only when the run scored nothing and at least one animal
            // was hit.
            if(score == 0 && GamePlayStats.NumOfAnimalHitThisLevel > 0) {
                StartCoroutine(AnimalHitFanfare());
            }

            // Infinite levels never show the medal hint, even if a next award exists.
            if(levelDetailsObject.IsInfinite) {
                nextMedalContainer.SetActive(false);
            }

            // Progress is saved before the leaderboard request, whose results come back through
            // OnResultsReturned.
            SaveData.ForceSaveToDisk();
            ScoreManager.Singleton.GetLeaderboard(levelDetailsObject.WorldLevel, OnResultsReturned);

            isShowing = true;
        }


    }

    IEnumerator AnimalHitFanfare() {

        // Waits in real time, and the tween below ignores the time scale, so the effect plays even
        // while the game is paused.
        yield return StartCoroutine(Utilities.WaitForRealtime(1.1f));
        
        hitAnimalIcon.SetActive (true);
        // The icon starts at 1.2 scale and shrinks to 0.85 over 0.25 seconds.
        hitAnimalIcon.transform.localScale = Vector3.one * 1.2f;
        AudioManager.Singleton.Play(Sounds.Singleton.generalWrongBuzzer);
        iTween.ScaleTo(hitAnimalIcon, iTween.Hash("scale", Vector3.one * 0.85f,
                                                  "islocal", true,
                                                  "time", 0.25f,
                                                  "ignoretimescale", true,
                                                  "easetype", iTween.EaseType.easeInQuad));

    }

    public void FanfareIsComplete()
    {
        // Having world n+1 unlocked counts as beating world n, so each of the three achievements
        // is reported on its own check.
        if (WorldsDetailsManager.IsWorldUnlocked(2))
        {
            ScoreManager.Singleton.ReportAchievement(Achievement.BeatWorld1);
        }
        if (WorldsDetailsManager.IsWorldUnlocked(3))
        {
            ScoreManager.Singleton.ReportAchievement(Achievement.BeatWorld2);
        }
        if (WorldsDetailsManager.IsWorldUnlocked(4))
        {
            ScoreManager.Singleton.ReportAchievement(Achievement.BeatWorld3);
        }


        // Achievement progress is sent as a percentage of the running total. Example: 4 animal
        // hits give 40, and 15 syrup uses give 100, 30 and 15 for the three syrup goals. Totals
        // past the goal produce values above 100.
        SaveData.IncrementAnimalHitCount(GamePlayStats.NumOfAnimalHitThisLevel);
        int animalHits = SaveData.GetAnimalHitCount();
        ScoreManager.Singleton.ReportAchievement(Achievement.HitAnimals10, (((float)animalHits) / 10) * 100);

        SaveData.IncrementSyrupUseCount(GamePlayStats.NumOfSyrupsUsedThisLevel);
        int syrupUses = SaveData.GetSyrupUseCount();
        ScoreManager.Singleton.ReportAchievement(Achievement.UseSyrup15, (((float)syrupUses) / 15) * 100);
        ScoreManager.Singleton.ReportAchievement(Achievement.UseSyrup50, (((float)syrupUses) / 50) * 100);
        ScoreManager.Singleton.ReportAchievement(Achievement.UseSyrup100,(((float)syrupUses) / 100) * 100);
    }

    /// <summary>
    /// Called through InventoryChanged while enabled, so the reserve count follows inventory
    /// changes.
    /// </summary>
    void RefreshLogUI()
    {
        logReserveNumText.text = "" + InventoryManager.Instance.Logs;
        logReserveNumText.Commit();
    }

    private IEnumerator AnimateSummary()
    {
        // Slides the panel to the origin in 0.3 seconds and waits the same time, so the fanfare
        // begins once the slide ends.
        iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f,
                                              "position", Vector3.zero));

        yield return new WaitForSeconds(0.3f);

        // Reads the active level from GlobalStorage rather than currentDetails; the fanfare is
        // skipped for infinite levels or when no active level is set.
        if (GlobalStorage.Instance.ActiveLevelDetailsObject != null && !GlobalStorage.Instance.ActiveLevelDetailsObject.IsInfinite)
        {
        	levelSummaryFanfare.Play(currentDetails.WorldLevel.worldNum, currentDetails.WorldLevel.levelNum, oldAwardStatus, newAwardStatus);
		}

    }

    /// <summary>
    /// Every call plays the click sound, including unknown messages, which the default case
    /// otherwise ignores; "continue" behaves exactly like "cabin".
    /// </summary>
    public void ButtonHit(string msg)
    {
        AudioManager.Singleton.Play(Sounds.Singleton.uiClick);


        switch (msg)
        {
            case "store":
            {
                OpenStore();
            }
            break;

            case "cabin":
            {
                GoToCabin();
            }
            break;

            case "map":
            {
                GoToMap();
            }
            break;

            case "continue":
            {
                GoToCabin();
            } break;

            case "retry":
            {
                StartCoroutine(RetryLevel());
            }
            break;

            case "next":
            {
                StartCoroutine(NextLevel());
            }
            break;

            case "facebook":
            {
                ActivateFacebook();
            }
            break;

            case "twitter":
            {
                ActivateTwitter();
            }
            break;

            case "leaderboards":
            {
                ActivateLeaderboards();
            }
            break;

            default:
            break;
        }

    }


    void OpenStore()
    {
        StoreManager.Instance.Open();
    }

    void GoToCabin()
    {
        isShowing = false;
        goalSystemDisplay.HideButton();
        LevelSummaryComplete();
    }

    /// <summary>
    /// Behaves the same as GoToCabin and raises the same event.
    /// </summary>
    void GoToMap()
    {
        isShowing = false;
        goalSystemDisplay.HideButton();
        LevelSummaryComplete();
    }



    /// <summary>
    /// Waits for HideExternal so the slide-out finishes before the retry is started.
    /// </summary>
    public IEnumerator RetryLevel()
    {
        yield return StartCoroutine(HideExternal());

        StartCoroutine(levelManager.DoRetry(0.1f));
        loadingPlane.enabled = true;
    }

    /// <summary>
    /// Slides the panel to x = 6 over 0.35 seconds and then waits 0.4 seconds, which covers the
    /// whole move.
    /// </summary>
    public IEnumerator HideExternal()
    {
        isShowing = false;
        goalSystemDisplay.HideButton();
        iTween.MoveTo(gameObject, iTween.Hash("time", 0.35f,
                                              "position", new Vector3(6, 0, 0)));
        loadingPlane.enabled = true;

        AudioManager.Singleton.Play(Sounds.Singleton.mapCloseSwoosh);

        yield return new WaitForSeconds(0.4f);
    }

    /// <summary>
    /// The event is raised at once and the loading plane enabled; the wait comes afterwards.
    /// </summary>
    private IEnumerator NextLevel()
    {
        isShowing = false;
        goalSystemDisplay.HideButton();
        LevelSummaryCompleteNext();
        loadingPlane.enabled = true;

        yield return new WaitForSeconds(0.4f);
    }

    private void ActivateFacebook()
    {
        // Only the first call changes the flag; later calls do nothing.
        if (!postedToFacebook)
        {
            postedToFacebook = true;
        }
    }

    private void ActivateTwitter()
    {
        if (!postedToTwitter)
        {
            postedToTwitter = true;
        }

    }

    private void ActivateLeaderboards()
    {
        // Uses currentDetails, which is set only by a Show that received details.
        ScoreManager.Singleton.ShowLeaderboardWeek(currentDetails.WorldLevel);
        ResearchManager.Instance.GameVisitGamecenter();

    }

    /// <summary>
    /// Chooses a random template and fills in its placeholders; "[a]" must be replaced before
    /// "[animal]". Example: "owl" gives "an owl" and "beaver" gives "a beaver". The animal name is
    /// lowercased, while the level name keeps its case.
    /// </summary>
    private string GenerateFacebookStatusMessage()
    {
        string statusMessage = string.Empty;

        List<string> messageOptions = new List<string> (){
            "I just felled [score] trees on [level] in Jack Lumber! http://trees.example/play",
            "[score] trees are dead thanks to me! You can kill trees too in Jack Lumber! http://trees.example/play",
            "A tree killed my granny and I'm out for revenge! I just chopped [score] trees in [level]! Fight the forest in Jack Lumber! http://trees.example/play",
            "Buck the Beaver loves bacon and sawdust. Chop trees alongside your beaver buddy in Jack Lumber! I just felled [score] trees! http://trees.example/play",
            "I'm chopping trees in [level]! I just felled [score] trees in Jack Lumber! http://trees.example/play",
            "I'm letting [a] [animal] move in! I destroyed his home after chopping [score] trees in [level], so I probably should. Hope he likes S'Mores! Come join us in Jack Lumber! http://trees.example/play",
            "I just found out that I am going to have [a] [animal] living with me. All because I took out his home by chopping down [score] trees in [level]. Not looking forward to sharing that bathroom. Fight the forest in Jack Lumber! http://trees.example/play",
            "I'm a supernatural lumberjack and I'm okay. A new [animal] is here to stay. I turned [score] trees into sawdust. Make Granny proud in Jack Lumber! http://trees.example/play",
            "Jack: [score] Forest: 0. Fight the forest with Jack Lumber! http://trees.example/play",
            "Buck the Beaver is sooooo hungry! I chopped down [score] to feed him but his tummy is still grumbling. Help feed him in Jack Lumber! http://trees.example/play",
            "Jack Lumber needs your help! He's chopping down the forest to avenge his granny. I helped by chopping down [score] trees in [level]. You can help too! Fight the forest! http://trees.example/play"
        };
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count -
        // 1.
        statusMessage = messageOptions[UnityEngine.Random.Range(0, messageOptions.Count)];

        string animalName = currentDetails.AnimalName.ToLower();
        if (statusMessage.Contains("[a]"))
        {
            bool hasVowel = false;
            string[] vowels = { "a", "e", "i", "o", "u" };
            foreach (string vowel in vowels)
            {
                if (animalName.StartsWith(vowel))
                {
                    hasVowel = true;
                    break;
                }
            }
            statusMessage = statusMessage.Replace("[a]", hasVowel ? "an" : "a");
        }

        statusMessage = statusMessage.Replace("[animal]", animalName);
        statusMessage = statusMessage.Replace("[level]", currentDetails.Name);
        statusMessage = statusMessage.Replace("[score]", currentScore.ToString());

        return statusMessage;
    }

    /// <summary>
    /// Fills in only the score placeholder of a randomly chosen template.
    /// </summary>
    private string GenerateTwitterStatusMessage()
    {

        string statusMessage = string.Empty;



        List<string> messageOptions = new List<string>(){
            "How much wood would a lumberjack chop? I just chopped [score] trees! http://trees.example/play How much wood could you chop in Jack Lumber?",
            "I just felled [score] trees in Jack Lumber. http://trees.example/play Can you beat my score?",
            "I just chopped down [score] trees in Jack Lumber. http://trees.example/play How much wood could you chop?",
            "A tree killed his granny! Help him get revenge! http://trees.example/play I chopped [score] trees in Jack Lumber!",
            "Jack: [score] Forest: 0. http://trees.example/play  Fight the forest with Jack Lumber!"
        };
        statusMessage = messageOptions[UnityEngine.Random.Range(0, messageOptions.Count)];
        statusMessage = statusMessage.Replace("[score]", currentScore.ToString());

        return statusMessage;
    }

    private void OnResultsReturned(List<ScoreboardEntry> entries, bool error)
    {
        // On an error or an empty result, the retrieving label stays visible with an offline
        // message and the leaderboard rows are left as they were.
        if (error || entries == null || entries.Count == 0)
        {
            leaderboardRetrieving.text = "(CURRENTLY OFFLINE)";
            leaderboardRetrieving.Commit();
            Debug.LogError("Score Results Error");
            return;
        }
        leaderboardRetrieving.gameObject.SetActive(false);

        bool isPlayerScore = false;
        // The player's row is found by comparing each entry's name with the current Steam persona
        // name, so another entry with the same name would also be highlighted.
        string currentUserName = Steamworks.SteamInterface.Friends.GetFriendPersonaName(Steamworks.SteamInterface.User.GetSteamID());
        // Example: 10 rows and 3 entries fill the first 3 rows and hide the other 7. Entries
        // beyond the row count are not shown but are still logged below.
        for (int i = 0; i < leaderboardItems.Count; i++)
        {
            if (i < entries.Count)
            {
                isPlayerScore = entries[i].name == currentUserName;
                leaderboardItems[i].gameObject.SetActive(true);
                leaderboardItems[i].Setup(entries[i].rank, entries[i].name, entries[i].score, isPlayerScore);
            }
            else
            {
                leaderboardItems[i].gameObject.SetActive(false);
            }
        }

        // Print current entries
        foreach (var entry in entries)
        {
            Debug.Log(string.Format("{0}: {1} {2}", entry.rank, entry.score, entry.name));
        }
    }
}
