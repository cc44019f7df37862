/*
 * Keeps a running total and a per-swipe score, shows the swipe score on a floating text mesh, and
 * animates the shown total toward the real one. A swipe starts with StartNewSwipeScore and
 * collects log points, bonuses and a time bonus through the Add methods. TallyScore then runs a
 * coroutine that waits, shows the combined value, adds it to the total, and either flies the swipe
 * text to the total or hides it. EndTransitionEarly cuts that sequence short and adds the swipe at
 * once, and RollbackLastScore and ZeroScore use prevTotalScore to undo or keep the last total.
 * Update moves the rising swipe text, steps the shown total (tempScore) toward totalScore, and
 * pins the total and fail UI to the time bar's height.
 */
using UnityEngine;

public class ScoreSystem : MonoBehaviour {

    #region Fields

    public tk2dTextMesh totalScoreMesh;

    public tk2dTextMesh swipeScoreMesh;
    public Transform swipeScoreBG;

    /// <summary>
    /// totalScore is the real score. tempScore is the number currently shown in totalScoreMesh,
    /// which Update moves toward totalScore.
    /// </summary>
    private int totalScore = 0;
    private int tempScore = 0;
    /// <summary>
    /// The three swipe parts (log points, bonus, time bonus) are summed into totalScore only by
    /// AddUpScore.
    /// </summary>
    private int currSwipeScore = 0;

    private int currSwipeBonusScore = 0;
    private int currTimeBonusScore = 0;

    /// <summary>
    /// True from StartNewSwipeScore until the tally coroutine ends or EndTransitionEarly runs.
    /// While it is true, a new swipe or a rollback first forces the pending swipe to finish.
    /// </summary>
    private bool swipeScoreInProgress = false;
    public bool SwipeScoreInProgress { get { return swipeScoreInProgress; } }

    /// <summary>
    /// Drives the upward drift in Update. It is cleared as soon as tallying starts, so the text
    /// stops rising.
    /// </summary>
    private bool swipeScoreBeingAccrued = false;

    /// <summary>
    /// Captured in Awake so that ShowSwipeScore can undo the fades, moves and scaling that
    /// PlantSwipeScore applies.
    /// </summary>
    private Color originalTextColor1;
    private Color originalTextColor2;
    private Color originalBGColor;
    private Vector3 originalSwipeTextPosition;

    /// <summary>
    /// Makes ShowSwipeScore run once per swipe, on the first non-empty text. StartNewSwipeScore
    /// clears it again.
    /// </summary>
    private bool hasShowSwipeScoreBeenCalled = false;

    public int TotalScore { get { return totalScore; } }

    /// <summary>
    /// The total before the last tally. RollbackLastScore restores it.
    /// </summary>
    private int prevTotalScore;

    /// <summary>
    /// While the score accrues, y rises by 0.02 * 0.5 = 0.01 local units per frame and is clamped
    /// into 0.7..1.1. Starting at 0.7, it reaches the top after 40 frames.
    /// </summary>
    private float moveUpSpeed = 0.5f;
    private float lowPos = 0.7f;
    private float highPos = 1.1f;

    public Transform bottomTimeBarPosition;

    public GameObject totalScoreUI;
    public GameObject totalFailUI;
    public GameObject perfectScore;
    public GameObject timerBar;

    #endregion Fields

    void Awake()
    {
        // The swipe score is hidden before its colors and position are captured, and before
        // anything moves or fades it.
        HideSwipeScore();

        originalTextColor1 = swipeScoreMesh.color;
        originalTextColor2 = swipeScoreMesh.color2;
        originalBGColor = swipeScoreBG.renderer.material.color;
        originalSwipeTextPosition = swipeScoreMesh.transform.localPosition;
        // Starts with the first child and the pause button deactivated.
        SetIsDisplayMode(true);

        // The resting scale that each pop tween in UpdateSwipeScoreVisual returns to.
        swipeScoreScale = swipeScoreMesh.transform.localScale;
    }

    public Renderer pauseBtnRenderer;

    /// <summary>
    /// Undoes the last tally
    /// </summary>
    public void RollbackLastScore()
    {
        // A pending swipe is added first by AddUpScore, which stores the old total in
        // prevTotalScore when that total is nonzero. The assignment below then undoes exactly that
        // swipe.
        if (swipeScoreInProgress)
        {
            EndTransitionEarly();
        }
        ClearCurrentSwipeScore();
        totalScore = prevTotalScore;
        // tempScore is set to match, so Update has no gap to count through and the text changes at
        // once.
        tempScore = totalScore;
        totalScoreMesh.text = "" + totalScore;
        totalScoreMesh.Commit();
    }

    /// <summary>
    /// Clears out all scores. Used when restarting a level.
    /// </summary>
    public void ClearScore()
    {
        // When the total is already 0, the display is left alone; Update then drops any higher
        // tempScore to 0 on the next frame.
        if(totalScore != 0)
        {
            totalScoreMesh.text = "0";
            totalScoreMesh.Commit();
            totalScore = 0;
            tempScore = 0;
        }
        ClearCurrentSwipeScore();
        prevTotalScore = 0;
    }

    /// <summary>
    /// Clears out the details of the log or chain of logs that were just tossed (may add up to a successful toss)
    /// </summary>
    public void ClearCurrentSwipeScore()
    {
        currSwipeScore = 0;
        currSwipeBonusScore = 0;
        currTimeBonusScore = 0;
    }

    void Start()
    {

    }

    public tk2dTextMesh failTotalText;

    public void Init()
    {
        // The fail UI is hidden only when an active level exists and it is not infinite; otherwise
        // it is left as it is.
        if (GlobalStorage.Instance.ActiveLevelDetailsObject != null)
        {
            if (!GlobalStorage.Instance.ActiveLevelDetailsObject.IsInfinite)
                totalFailUI.SetActive(false);
        }
    }

    void Update()
    {
        if(swipeScoreBeingAccrued)
        {
            Vector3 pos = swipeScoreMesh.transform.localPosition;
            pos.y += 0.02f * moveUpSpeed;
            pos.y = Mathf.Clamp(pos.y, lowPos, highPos);
            swipeScoreMesh.transform.localPosition = pos;
        }

        // Counts the shown total up toward the real one each frame, or drops it to a lower total at
        // once. Random.Range with ints leaves out its top value (a gap of 3 adds 1 or 2), and a gap
        // of 1 adds 1.
        if(totalScore != tempScore)
        {
            // The count never overshoots, because for a gap above 1 the step is at most gap - 1.
            // With a gap of 10, Min gives 5 and each frame adds 1 to 4.
            tempScore = totalScore < tempScore ? totalScore : tempScore + Random.Range(1, Mathf.Min(5, totalScore - tempScore));
            totalScoreMesh.text = "" + tempScore;
            totalScoreMesh.Commit();
        }

        //--Move scores to correct time bar
        Vector3 currTotalScorePosition = totalScoreUI.transform.position;
        // Only y is copied from the time bar, every frame, so both UIs follow it while keeping
        // their own x and z.
        currTotalScorePosition.y = bottomTimeBarPosition.position.y;
        totalScoreUI.transform.position = currTotalScorePosition;

        Vector3 currTotalFailScorePosition = totalFailUI.transform.position;
        currTotalFailScorePosition.y = bottomTimeBarPosition.position.y;
        totalFailUI.transform.position = currTotalFailScorePosition;
    }

    public void StartNewSwipeScore()
    {
        // A swipe not yet tallied is added to the total now, so its points are not lost when the
        // counters are reset below.
        if (swipeScoreInProgress)
        {
            EndTransitionEarly();
        }

        swipeScoreInProgress = true;
        swipeScoreBeingAccrued = true;

        currSwipeScore = 0;
        currSwipeBonusScore = 0;
        currTimeBonusScore = 0;

        // Stops tweens still running on the swipe text, such as the flight from PlantSwipeScore or
        // a pop.
        iTween.Stop(swipeScoreMesh.gameObject);

        // Lets the next non-empty update show the text again and reset its look.
        hasShowSwipeScoreBeenCalled = false;
    }

    public void AddLogScore(int score)
    {
        // A zero score causes no redraw or pop. A negative score is added like any other.
        if (score != 0)
        {
            currSwipeScore += score;
            UpdateSwipeScoreVisual(currSwipeScore, currSwipeBonusScore);
        }
    }

    /// <summary>
    /// Adds the passed bonus to the swipe score
    /// </summary>
    /// <param name="bonus"></param>
    public void AddBonus(int bonus)
    {
        // Unlike AddLogScore, a bonus of 0 still redraws and pops the text.
        currSwipeBonusScore += bonus;
        UpdateSwipeScoreVisual(currSwipeScore, currSwipeBonusScore);
    }

    /// <summary>
    /// Adds the score rewarded for perfect percent time remaining and returns the value for display purposes
    /// </summary>
    /// <param name="timePercent"></param>
    /// <returns></returns>
    public int AddPerfectPercentTimeRemaining(float timePercent)
    {
        // The inventory call is made on every call, before any scoring, and its result doubles the
        // bonus.
        bool isHourglassBeardUsed = InventoryManager.Instance.ConsumeItem(InventoryType.BeardLessTime);

        int pointVal = 0;

        int minScoreVal = 5;
        float timeScoreVal = 0f;
        float minMultiplier = 0.1f;
        float maxMultiplier = 0.5f;

        timePercent = Mathf.Min(timePercent, 1f);  //Cap at 100%
        // Percent is rounded to tenths, times 0.5, and floored at 0.1. For 0.73: 0.7 * 0.5 = 0.35,
        // so a swipe of 40 gives 14, or 28 with the item. For 0.1: 0.05 is raised to 0.1.
        float multiplier = Mathf.Max(minMultiplier, maxMultiplier * (Mathf.RoundToInt(timePercent * 10) / 10f));
        timeScoreVal = multiplier * currSwipeScore;
        // The bonus is at least 5, even when the swipe score is 0 or negative.
        timeScoreVal = Mathf.Max(minScoreVal, timeScoreVal);

        if (isHourglassBeardUsed)
            timeScoreVal *= 2;

        pointVal = Mathf.RoundToInt(timeScoreVal);
        currTimeBonusScore += pointVal;
        // The time bonus is not part of this text; it appears only in the combined number shown
        // during the tally.
        UpdateSwipeScoreVisual(currSwipeScore, currSwipeBonusScore);
        return pointVal;
    }

    public void ZeroScore()
    {
        // The total is saved before ClearScore zeroes prevTotalScore, so a later rollback can
        // bring it back.
        int previousTotal = totalScore;

        ClearScore();

        prevTotalScore = previousTotal;
        // The text is written directly, without ShowSwipeScore. A swipe score of 0 shows as "0"
        // here, whereas UpdateSwipeScoreVisual blanks it.
        swipeScoreMesh.text = "" + currSwipeScore;
        swipeScoreMesh.Commit();
    }

    public void SetPrevScoreToCurrTotalScore()
    {
        prevTotalScore = totalScore;
    }

    /// <summary>
    /// Adds the current swipe score to the total score and displays it
    /// </summary>
    public void TallyScore()
    {
        // The coroutine is started by name so that StopCoroutine("WaitAndAddUpScore") in
        // EndTransitionEarly can stop it.
        StartCoroutine("WaitAndAddUpScore");
        
    }

    private System.Collections.IEnumerator WaitAndAddUpScore()
    {
        swipeScoreBeingAccrued = false;
        // These waits use scaled time. The combined value appears after 0.3 s, and it is added 0.2
        // s after that.
        yield return new WaitForSeconds(.3f);
        UpdateSwipeScoreVisual(currSwipeScore + currSwipeBonusScore + currTimeBonusScore, 0);

        yield return new WaitForSeconds(.2f);
        AddUpScore();

        // If the total is still 0 after adding (nothing gained, or clamped from negative), the
        // text is hidden almost at once instead of flying.
        if (totalScore != 0)
            PlantSwipeScore();
        else
            StartCoroutine(WaitAndHideSwipeScore(0.01f));
		// No yield follows AddUpScore. If EndTransitionEarly stops the coroutine during a wait,
		// the swipe is added only once, by EndTransitionEarly.
		swipeScoreInProgress = false;
    }

    private System.Collections.IEnumerator WaitAndHideSwipeScore(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        HideSwipeScore();
    }

    /// <summary>
    /// Does the actual adding up and displaying of the score, the other function just makes sure it works well on the visual and timing side of things
    /// </summary>
    private void AddUpScore()
    {
        // prevTotalScore changes only from a nonzero total. Example: ZeroScore leaves total 0 and
        // prev 120; a tally of 30 keeps prev at 120, so a rollback returns to 120.
        if (totalScore != 0)
            prevTotalScore = totalScore;
        totalScore += currSwipeScore + currSwipeBonusScore + currTimeBonusScore;
        // A negative sum is clamped to 0.
        if (totalScore < 0)
            totalScore = 0;
        // The shown total counts up in Update; this coroutine only punches the swipe text.
        StartCoroutine(UpdateTotalVisual(totalScore));
	}

    private void UpdateSwipeScoreVisual(int swipeScore, int bonus)
    {
        // Examples: swipe 40 with bonus 15 shows "40 +15", with bonus -5 shows "40 -5", and swipe
        // 0 with bonus 10 shows " +10". Zero with zero gives empty text, which is never shown.
        string text = "" + swipeScore;
        if (swipeScore == 0)
            text = "";
        if (bonus > 0)
            text = text + " +" + bonus;
        else if (bonus < 0)
            text = text + " " + bonus;

        if (!hasShowSwipeScoreBeenCalled && text != "")
        {
            ShowSwipeScore();
        }
        swipeScoreMesh.text = text;
        swipeScoreMesh.Commit();
        // The pop shrinks the text to 0.9 and eases back to the scale captured in Awake over 0.2
        // s, ignoring the time scale.
        swipeScoreMesh.transform.localScale = Vector3.one * 0.9f;
		iTween.ScaleTo(swipeScoreMesh.gameObject, iTween.Hash("scale", swipeScoreScale, "time",0.2f, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
    }

    private Vector3 swipeScoreScale;

	private System.Collections.IEnumerator UpdateTotalVisual(int score) {
		// Waits 0.4 real seconds, then punches the swipe text for 1 s.
		yield return StartCoroutine(Utilities.WaitForRealtime(0.4f));
		iTween.PunchScale(swipeScoreMesh.gameObject, iTween.Hash("amount", Vector3.one, "time", 1f, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	/// <summary>
	/// Forces a transition
	/// </summary>
	public void EndTransitionEarly()
	{
        // The coroutine is stopped before AddUpScore runs, so the swipe is not added twice. The
        // text is hidden at once, with no flight.
        swipeScoreBeingAccrued = false;
        StopCoroutine("WaitAndAddUpScore");
        AddUpScore();
		swipeScoreInProgress = false;
		HideSwipeScore();
	}

    /// <summary>
    /// Moves the swipe score up to the ui score total
    /// </summary>
    private void PlantSwipeScore()
    {
        // Flies the text to the total text over 0.25 s, halves its size over 1 s, and fades it and
        // its background. ShowSwipeScore undoes all of this for the next swipe.
        iTween.MoveTo(swipeScoreMesh.gameObject, iTween.Hash("position", totalScoreMesh.transform,
            "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.ScaleTo(swipeScoreMesh.gameObject, iTween.Hash("scale", Vector3.one * 0.5f,
            "time", 1f, "easetype", iTween.EaseType.easeOutQuad));
        StartCoroutine(Utilities.FadeTK2DTextMesh(swipeScoreMesh, 2, true));
        StartCoroutine(Utilities.FadeRenderer(swipeScoreBG.renderer, 2f, true));
    }

    private void HideSwipeScore()
    {
        // Only the renderers are disabled; position, scale and colors stay as they are.
        swipeScoreMesh.renderer.enabled = false;
        swipeScoreBG.renderer.enabled = false;
    }

    private void ShowSwipeScore()
    {
        hasShowSwipeScoreBeenCalled = true;
        swipeScoreMesh.renderer.enabled = true;
        swipeScoreBG.renderer.enabled = true;
        swipeScoreBG.renderer.material.color = originalBGColor;
        swipeScoreMesh.color = originalTextColor1;
        swipeScoreMesh.color2 = originalTextColor2;
        swipeScoreMesh.transform.localPosition = originalSwipeTextPosition;
        swipeScoreMesh.transform.localScale = Vector3.one;

    }

    public void SetIsDisplayMode(bool isHidden)
    {
        // Acts only when the first child's state differs from the one requested. A true isHidden
        // deactivates that child and disables the pause button. The object needs at least one
        // child. The swipe score is hidden either way.
        if(this.gameObject.transform.GetChild(0).gameObject.activeInHierarchy != !isHidden)
        {
            this.gameObject.transform.GetChild(0).gameObject.SetActive(!isHidden);
            pauseBtnRenderer.enabled = !isHidden;
        }

        HideSwipeScore();
    }

    public void SetTossFailTotal(int total)
    {
        failTotalText.text = total.ToString();
        failTotalText.Commit();
    }
}
