/*
 * Drives the goal overlay: a banner drops, goal items slide in one by one over a darkening fade
 * plane, and a separate goal button slides on and off screen. The button either shows the goals
 * until a tap or Escape, or, when an active goal is complete, runs a fanfare that plays each
 * completion, swaps in new goals from GoalManager, shows them, closes and raises
 * GoalFanfareComplete. OpenGoalInternal saves tk2dButton's menu index and CloseGoalInternal
 * restores it, so they must run as a pair. Waits and tweens use real time, whatever Time.timeScale
 * is.
 */
using UnityEngine;
using System.Collections;

public class GoalSystemDisplay : MonoBehaviour
{
    public GameObject goalSystemBase;
    public GoalItem[] goalItems;
    public GameObject goalBanner;
    public tk2dButton goalButton;
    public GoalFadePlane fadePlane;

    private Vector3 goalButtonOnscreen;
    private Vector3 goalButtonOffscreen;
    private int previousTK2DButtonIndex;
    /// <summary>
    /// World-space distance the banner moves on open and close; Start multiplies it by the object's
    /// lossy Y scale.
    /// </summary>
    private float birdBannerOffset = 1f;
    private bool isShowing;
    /// <summary>
    /// Set by the first instance whose Start runs; later instances leave it unchanged.
    /// </summary>
    private static GoalSystemDisplay instance;
    public static GoalSystemDisplay Instance
    {
        get
        {
            return instance;
        }
    }

    #region Events
    public delegate void GoalSystemDisplayEventHandler();
    /// <summary>
    /// Raised only at the end of StartGoalFanfare, after the overlay has closed and the button has
    /// been sent back on screen.
    /// </summary>
    public event GoalSystemDisplayEventHandler GoalFanfareComplete = null;
    #endregion

    private bool IsInHomeBase
    {
        get
        {
            return (HomebaseMain.Instance != null);
        }
    }
    public bool IsShowing
    {
        get
        {
            return isShowing;
        }
    }

    // Start is called once during initialization
    protected void Start()
    {
        if (instance == null)
            instance = this;

        // Loads the active goal list when GoalManager has none yet, so RefreshGoals has goals to
        // read.
        if (GoalManager.Instance.activeGoalObjList == null)
            GoalManager.Instance.GetActiveGoalsComplete();

        birdBannerOffset *= transform.lossyScale.y;
        Vector3 bannerOffset = goalBanner.transform.localPosition;
        // Raises the banner one local unit above its placed position; OpenGoalInternal lowers it
        // by birdBannerOffset and CloseGoalInternal raises it again.
        bannerOffset.y += 1f;
        goalBanner.transform.localPosition = bannerOffset;
        fadePlane.Alpha = 0f;

        goalSystemBase.SetActive(true);
        goalButtonOnscreen = goalButton.transform.localPosition;
        goalButtonOffscreen = goalButtonOnscreen;
        // The button's offscreen spot is one unit left of its placed position; it starts there and
        // ShowButton slides it back.
        goalButtonOffscreen.x -= 1f;
        goalButton.transform.localPosition = goalButtonOffscreen;
        // Start ends with the whole object deactivated; EnableAll reactivates it when the overlay
        // or button is needed.
        DisableAll();
    }
    // Disable everything;
    private void DisableAll()
    {
        gameObject.SetActive(false);
    }
    private void DisableAllButButton()
    {
        fadePlane.gameObject.SetActive(false);
        foreach (GoalItem goalItem in goalItems)
            goalItem.gameObject.SetActive(false);
        // The button is turned on only once level 1-1 or later is completed; otherwise its active
        // state is left as it was.
        if (GlobalStorage.Instance.HighestLevelCompleted >= new WorldLevel(1, 1))
            goalButton.gameObject.SetActive(true);
    }
    private void EnableAll()
    {
        gameObject.SetActive(true);
    }

    public void ButtonHit(string message)
    {
        if (message == "GoalButton")
        {
            // With a completed goal the fanfare runs with no time limit, so only a tap or Escape
            // ends its final wait.
            if (GoalManager.Instance.IsAnActiveGoalCompleted())
                StartCoroutine(StartGoalFanfare(float.MaxValue));
            else
                StartCoroutine(ShowAndWait());
        }
    }
    private IEnumerator ShowAndWait()
    {
        HideButton();
        yield return StartCoroutine(OpenGoalInternal());
        while (true)
        {
            if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
                break;
            yield return null;
        }
        yield return StartCoroutine(CloseGoalInternal());
        ShowButton();
        DisableAllButButton(); // it may have been re-enabled from OpenGoalInternal
    }
    public void ShowGoalFanfare()
    {
        EnableAll();
        // Unlike the button path, this fanfare closes by itself after 5 seconds of real time
        // unless tapped sooner.
        StartCoroutine(StartGoalFanfare(5f));
    }
    private IEnumerator StartGoalFanfare(float waitTime)
    {
        HideButton();
        TimeManager.SetMenuTime();
        yield return StartCoroutine(OpenGoalInternal());

        foreach (GoalItem goalItem in goalItems)
        {
            // Completed items play one at a time; the next starts only after this one has left the
            // screen, and a tap or Escape sets SkipAnimation to hurry it.
            if (goalItem.HasCompleteGoal)
            {
                goalItem.CompleteGoal();
                while (goalItem.IsOnscreen)
                {
                    if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
                        goalItem.SkipAnimation = true;

                    yield return null;
                }
            }
        }

        // Completed goals are replaced only after every completion has played; the items are then
        // given the new goals.
        GoalManager.Instance.ClearCompletedGoalsAndGetNew();
        RefreshGoals();
        yield return StartCoroutine(Utilities.WaitForRealtime(0.5f));

        foreach (GoalItem goalItem in goalItems)
        {
            // Only items that now have a goal and are still off screen slide in, 0.15 s apart.
            if (goalItem.HasGoal && !goalItem.IsOnscreen)
            {
                goalItem.ShowGoal();
                yield return StartCoroutine(Utilities.WaitForRealtime(0.15f));
            }
        }
        while (true)
        {
            int animatingCount = 0;
            for (int i = 0; i < goalItems.Length; ++i)
            {
                if (goalItems[i].HasGoal && !goalItems[i].IsOnscreen)
                    animatingCount++;
            }
            if (animatingCount == 0)
                break;
            yield return null;
        }

        // With waitTime float.MaxValue the end time is never reached, so only a tap or Escape ends
        // the wait; with 5 it ends after 5 s of real time.
        float endWaitTime = Time.realtimeSinceStartup + waitTime;
        while (endWaitTime > Time.realtimeSinceStartup)
        {
            if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
                break;
            yield return null;
        }

        yield return StartCoroutine(CloseGoalInternal());
        ShowButton();

        // dispatch event
        if (GoalFanfareComplete != null)
            GoalFanfareComplete();
    }

    public void OpenGoalDisplay()
    {
        StartCoroutine(OpenGoalInternal());
    }
    private IEnumerator OpenGoalInternal()
    {
        EnableAll();
        isShowing = true;
        yield return null;
        // Saves the static menu index for CloseGoalInternal to restore, then sets it to 10 while
        // the overlay is open.
        previousTK2DButtonIndex = tk2dButton.currentMenuIndex;
        tk2dButton.currentMenuIndex = 10;
        fadePlane.gameObject.SetActive(true);
        if (IsInHomeBase)
            ResearchManager.Instance.GoalsCloseFromCabin();
        else
            ResearchManager.Instance.GoalsCloseFromGame();
        // Texts are refreshed before the items slide in so they show the current goals.
        RefreshGoals();
        fadePlane.TargetAlpha = 0.8f;

        iTween.MoveBy(goalBanner,
            iTween.Hash("y", -birdBannerOffset,
                        "islocal", true,
                        "time", 0.25f,
                        "ignoretimescale", true,
                        "easetype", iTween.EaseType.easeOutBack));
        // Move goals one at a time
        foreach (GoalItem goalItem in goalItems)
        {
            if (goalItem.HasGoal)
            {
                goalItem.gameObject.SetActive(true);
                goalItem.ShowGoal();
                yield return StartCoroutine(Utilities.WaitForRealtime(0.15f));
            }
        }

        // wait for move to complete
        bool allOnScreen = false;
        // The flag is rebuilt every frame from items that have a goal; if none has one, the loop
        // ends after a single frame.
        while (!allOnScreen)
        {
            allOnScreen = true;
            foreach (GoalItem goalItem in goalItems)
            {
                if (goalItem.HasGoal)
                    allOnScreen &= goalItem.IsOnscreen;
            }
            yield return null;
        }
    }

    public void CloseGoalDisplay()
    {
        StartCoroutine(CloseGoalInternal());
    }
    private IEnumerator CloseGoalInternal()
    {
        if (IsInHomeBase)
            ResearchManager.Instance.GoalsOpenFromCabin();
        else
            ResearchManager.Instance.GoalsOpenFromGame();
        iTween.MoveBy(goalBanner,
            iTween.Hash("y", birdBannerOffset,
                        "islocal", true,
                        "time", 0.25f,
                        "ignoretimescale", true,
                        "easetype", iTween.EaseType.easeOutBack));
        // Move goals one at a time
        foreach (GoalItem goalItem in goalItems)
        {
            // Only items still on screen are hidden, 0.15 s apart, in slot order.
            if (goalItem.HasGoal && goalItem.IsOnscreen)
            {
                goalItem.HideGoal();
                yield return StartCoroutine(Utilities.WaitForRealtime(0.15f));
            }
        }

        fadePlane.TargetAlpha = 0f;

        // wait for move to complete
        bool allOffScreen = false;
        while (!allOffScreen)
        {
            allOffScreen = true;
            foreach (GoalItem goalItem in goalItems)
            {
                if (goalItem.HasGoal)
                    allOffScreen &= !goalItem.IsOnscreen;
            }
            yield return null;
        }

        // isShowing and the menu index are restored only after every item is off screen, so
        // IsShowing stays true through the whole closing animation.
        isShowing = false;
        tk2dButton.currentMenuIndex = previousTK2DButtonIndex;
    }

    public void ShowButton()
    {
        EnableAll();
        // Same level 1-1 rule as DisableAllButButton, except that here the button is also turned
        // off when that level is not yet completed.
        if (GlobalStorage.Instance.HighestLevelCompleted >= new WorldLevel(1, 1))
            goalButton.gameObject.SetActive(true);
        else
            goalButton.gameObject.SetActive(false);
        goalButton.ForceReset();
        iTween.MoveTo(
                goalButton.gameObject,
                iTween.Hash(
                            "position", goalButtonOnscreen,
                            "islocal", true,
                            "time", 0.25f,
                            "ignoretimescale", true,
                            "easetype", iTween.EaseType.easeOutQuad));
    }
    public void HideButton()
    {
        // Only moves the button; it stays active while sliding off.
        iTween.MoveTo(
                goalButton.gameObject,
                iTween.Hash(
                            "position", goalButtonOffscreen,
                            "islocal", true,
                            "time", 0.25f,
                            "ignoretimescale", true,
                            "easetype", iTween.EaseType.easeOutQuad));
    }
    private void RefreshGoals()
    {
        GoalObject[] goals = GoalManager.Instance.activeGoalObjList;
        for (int i = 0; i < goalItems.Length; ++i)
        {
            // Item i shows goal i; items past the end of the goal list, or paired with a null
            // goal, get null.
            if (i < goals.Length && goals[i] != null)
                goalItems[i].UpdateGoalText(goals[i]);
            else
                goalItems[i].UpdateGoalText(null);
        }
    }
}
