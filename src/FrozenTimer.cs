using System.Collections;
using UnityEngine;

/// <summary>
/// The slow-time budget ("juice") of a toss group. It is full at each new group, drains in real
/// time while a cut is drawn, and is emptied when a cut ends; running dry ends the cut. Its bar
/// shows from the start of a cut until the cut's result hides it, and LogTosser waits for that
/// before the next group.
/// </summary>
public class FrozenTimer : MonoBehaviour {
	public static FrozenTimer singleton;

	public float MaxPrimaryTime = 3f;	// real seconds that a full bar lasts
	public LumberTimer lumberTimer;		// the bar and clock shown for it (optional)
	public tk2dTextMesh bonusText;		// shows the time bonus of a perfect group (optional)

	private const float ENDING_SOON_PERCENT = 0.25f;
	private const float SUCCESS_SHOW_TIME = 0.75f;	// real seconds the bonus stays up

	private float timeLeft;
	private bool running;
	private bool frozen;				// a time-freeze item stops the drain until the cut ends
	private bool specialFire;
	private bool waitingOnPerfect;		// a fail hide waits while the playback may still turn out perfect
	private bool barVisible;

	public float TimerPercentLeft {
		get { return Mathf.Clamp01(timeLeft / MaxPrimaryTime); }
	}

	public bool TimerBarVisible {
		get { return barVisible; }
	}

	void Awake() {
		singleton = this;
		timeLeft = MaxPrimaryTime;
		ShowBar(false);
	}

	void OnDestroy() {
		if (singleton == this) {
			singleton = null;
		}
	}

	void Update() {
		if (lumberTimer != null) {
			lumberTimer.percent = TimerPercentLeft;
		}
	}

	/// <summary>
	/// Starts a level with a full, hidden bar. Beards do not change the bar.
	/// </summary>
	public void InitLevel(bool beardsAllowed) {
		StopAllCoroutines();
		IsNewGroup();
		running = false;
		specialFire = false;
		waitingOnPerfect = false;
		ShowBar(false);
	}

	/// <summary>
	/// A new group gets a full bar.
	/// </summary>
	public void IsNewGroup() {
		timeLeft = MaxPrimaryTime;
		frozen = false;
	}

	/// <summary>
	/// Empties the bar, so no further slow-down can start in this group.
	/// </summary>
	public void ClearJuice() {
		timeLeft = 0;
	}

	public void StartTimer() {
		StopAllCoroutines();
		running = true;
		waitingOnPerfect = false;
		ShowBar(true);
		if (lumberTimer != null && lumberTimer.clock != null) {
			lumberTimer.clock.StartHands();
		}
	}

	public void StopTimer() {
		running = false;
		frozen = false;
		if (lumberTimer != null && lumberTimer.clock != null) {
			lumberTimer.clock.StopHands();
		}
	}

	/// <summary>
	/// Called by RecordRoute each frame of a recording: the first call starts the timer, each one
	/// drains the real time that passed (none while the game is paused). Near the end the warning
	/// sound starts; at zero the cut is ended as if the finger were lifted.
	/// </summary>
	public void ManualUpdate(Vector3 fingerWorldPos) {
		if (!running) {
			StartTimer();
		}
		if (frozen || timeLeft <= 0) {
			return;
		}
		bool wasAboveWarning = TimerPercentLeft > ENDING_SOON_PERCENT;
		timeLeft = Mathf.Max(0, timeLeft - TimeManager.DeltaTimeIgnoringFixedTime());

		InteractionController ic = InteractionController.singleton;
		if (wasAboveWarning && TimerPercentLeft <= ENDING_SOON_PERCENT && ic.slowTimeEndingSoonSrc == null) {
			ic.slowTimeEndingSoonSrc = AudioManager.Singleton.Play(Sounds.Singleton.slowTimeEndingSoon);
		}
		if (timeLeft <= 0) {
			ic.GeneralButtonUp();
		}
	}

	/// <summary>
	/// A time-freeze log stops the drain for the rest of the cut.
	/// </summary>
	public void TimerLogHit() {
		frozen = true;
	}

	public void ToggleSpecialFire(bool on) {
		specialFire = on;
	}

	public bool IsSpecialFireEnabled() {
		return specialFire;
	}

	public void HideTimeoutTimerBar() {
		waitingOnPerfect = false;
		ShowBar(false);
	}

	/// <summary>
	/// While the playback runs with no failed cut yet, the group may still be perfect, so the bar
	/// waits for the end of the playback (HideSuccessTimerBar, or this again).
	/// </summary>
	public void HideFailTimerBar() {
		if (InteractionController.singleton.IsRecorderPlaying() && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() == 0) {
			waitingOnPerfect = true;
			return;
		}
		waitingOnPerfect = false;
		ShowBar(false);
	}

	/// <summary>
	/// Shows the time bonus of a perfect group for a moment, then hides the bar.
	/// </summary>
	public void HideSuccessTimerBar(int points) {
		waitingOnPerfect = false;
		StopAllCoroutines();
		StartCoroutine(ShowBonusAndHide(points));
	}

	public void OverrideTimeBarWaitingOnPerfect(bool wait) {
		if (waitingOnPerfect && !wait) {
			ShowBar(false);
		}
		waitingOnPerfect = wait;
	}

	private IEnumerator ShowBonusAndHide(int points) {
		ShowBar(true);
		if (bonusText != null) {
			bonusText.text = "+" + points;
			bonusText.Commit();
			bonusText.gameObject.SetActive(true);
		}
		yield return StartCoroutine(Utilities.WaitForRealtime(SUCCESS_SHOW_TIME));
		ShowBar(false);
	}

	private void ShowBar(bool show) {
		barVisible = show;
		if (lumberTimer != null) {
			lumberTimer.gameObject.SetActive(show);
		}
		if (bonusText != null && !show) {
			bonusText.gameObject.SetActive(false);
		}
	}
}
