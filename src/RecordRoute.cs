/*
 * Records a swiped route one frame at a time and tracks what the route cuts. While recording,
 * Update turns the pointer into a world point; in tutorial mode it instead replays a saved route
 * against elapsed unscaled time. It then asks the trigger detector for cuts between the previous
 * point and this one, and stores the point with its frame time. The detector reports back through
 * RecordImpact and the Record...Complete calls, which file impacts under the route index where
 * they happened and keep the slice, explosion and combo counters. Those indexed impacts feed the
 * straight-shot test. BeginRecording must run first, since it clears per-recording state and seeds
 * the first point.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class RecordRoute : MonoBehaviour{
	public Camera cameraToReadFrom;
	public Vector3 pos;
	public List<Vector3> prevRecordedMousePosList = new List<Vector3>(); // this is NOT being used at this moment
	/// <summary>
	/// Parallel to prevRecordedTimeSinceLast: entry i is a saved point, and the other list holds
	/// the unscaled time before it. Tutorial replay reads both, and saveRecordingData appends to
	/// both.
	/// </summary>
	public List<Vector3> prevRecordedPosList = new List<Vector3>();
	public List<float> prevRecordedTimeSinceLast = new List<float>();
	public float depth = 5.0f;

	/// <summary>
	/// Grows in step with recordTimeSinceLast, one entry per recorded frame. Indices into this list
	/// are the keys of playBackImpactObjDictionary and the bounds of the straight-shot scan.
	/// </summary>
	private List<Vector3> recordPosList = new List<Vector3>();
	private List<float> recordTimeSinceLast = new List<float>();

	// ORDER REF: RecordPosList index - > single or multiple TossableItemSlice - > single time of slice
	private SortedDictionary<int, List<PlayBackImpactObject>> playBackImpactObjDictionary = new SortedDictionary<int, List<PlayBackImpactObject>>();

	private States state;
	/// <summary>
	/// At 0 the check in Update always passes, because the timer only grows by non-negative dt. Cut
	/// detection therefore runs on every recorded frame.
	/// </summary>
	private float recordingDelay = 0.0f; // used to calculate delay before doing Raytrace to check for swipe dmg
	private float recordingDelayTimer = 0.0f;

	public bool saveRecordingData = false; // only for tutorials

	private int prevRecordingIndex = 0; // replay of recording data, current playback index
	private float totalRecordedTime = 0.0f; // tutorials replay, total time played
	private float prevRecordedTimeCountingTotal = 0.0f; // tutorials replay, counter for the total time played

	private int logSliceCount = 0;
	private int explosionCount = 0;

	public int LogSliceCount{
		get { return logSliceCount; }
	}

	public void LogSliceCountIncOverride(){
		logSliceCount++;
	}

	public void LogSliceCountOverrideClear(){
		logSliceCount = 0;
	}

	public int ExplosionCount{
		get { return explosionCount; }
		set { explosionCount = value; }
	}

	private int multiplierCount = 0;
	private int highestMultiplierCountThisRecord = 0;
	/// <summary>
	/// ResetLogMultiplier sets multiplierCount to one below this value, so the next split raises it
	/// to the starting value. For example, a start of 3 resets to 2, and the first split shows a
	/// combo of 3.
	/// </summary>
	private int startingMultiplierCount = 1;
		
	private bool wasSpecialActivated = false; // When a cut registers with a special item

	public bool WasSpecialActivated{
		get { return wasSpecialActivated; }
	}

	public NewRouteTriggerDetector triggerDetector;
	public ScoreSystem scoreSystem;
	public GameObject logsContainer;
	public DrawRoute drawRoute;
	public FrozenTimer frozenTimer;

	private TossableItem.Specials currentSpecial = TossableItem.Specials.None;

	public GameObject tutorialFingerPrefab;
	private GameObject tutorialFinger;

	public GameObject tutorialThinPanelPrefab;
	public GameObject tutorialThinPanel;

	private enum States{ // state of the active recording
		WAITING, // waiting for player to start record
		RECORDING, // recording route
		PLAYING // playing out routes
	}
		
	/// <summary>
	/// Reset to infinity by BeginRecording and increased by each frame's unscaled time in Update.
	/// </summary>
	private float timeSinceLastCut = Mathf.Infinity; // determine if player making unreasonably fast cuts

	private bool endRecordingThisFrame = false;

	/// <summary>
	/// Clears every per-recording counter, list and flag, then seeds the route with a first point
	/// at time 0 so later frames always have a previous point to cut from. In tutorial mode the
	/// start point comes from the saved route, and recording is held until the tutorial coroutine
	/// re-enables it. Otherwise line drawing starts at the pointer.
	/// </summary>
	public void BeginRecording(bool isTutorial){
		prevRecordingIndex = 0;
		prevRecordedTimeCountingTotal = 0.0f;
		
		animalFailureThisRecording = false;
		playBackImpactObjDictionary.Clear();
		recordPosList.Clear();
		recordTimeSinceLast.Clear();
		logSliceCount = 0;
		explosionCount = 0;
		ResetLogMultiplier();
		highestMultiplierCountThisRecord = 0; //reset
		this.recordingDelayTimer = 0.0f;

		this.isTutorial = isTutorial;

		endRecordingThisFrame = false;

		wasSpecialActivated = false;

		// play back variables
		this.totalRecordedTime = 0.0f;
		
		timeSinceLastCut = Mathf.Infinity;

		currentSpecial = TossableItem.Specials.None;

		state = States.RECORDING;

		// Assigning to a Vector2 drops the z of Input.mousePosition.
		Vector2 screenPos = Input.mousePosition;

		if (isTutorial) { // handle tutorial play back here, override mouse position
			pos = prevRecordedPosList[prevRecordingIndex];
			screenPos = cameraToReadFrom.WorldToScreenPoint(pos);
		} else {
			// The z value of depth puts the world point that many units in front of the camera.
			pos = cameraToReadFrom.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
		}

		recordPosList.Add(pos);
		recordTimeSinceLast.Add(0.0f);

		if (isTutorial) {
			if (tutorialFinger == null) { // enable player's tutorial finger
				tutorialFinger = (GameObject)Instantiate(tutorialFingerPrefab, pos, Quaternion.identity);
			}
			// WAITING keeps Update from recording until WaitAndEnabledRecording switches back to
			// RECORDING.
			state = States.WAITING;
			TimeManager.PauseTime();

			StartCoroutine(WaitAndEnabledRecording());
		} else {
			if (endRecordingThisFrame) {
				RecordingHasEnded();
			} else {
				drawRoute.BeginLineDrawing(screenPos);
			}
		}
	}

	/// <summary>
	/// After a short delay it turns recording back on while time is still paused. Because dt in
	/// Update is 0 when the time scale is 0, the replay does not advance yet, though points are
	/// still appended. After a realtime pause it shows the first panel, and closing that panel
	/// calls HideFirstTutorialMessage.
	/// </summary>
	private IEnumerator WaitAndEnabledRecording() {
		yield return new WaitForSeconds(TimeManager.CovertTimeToTimeIgnoringTimeScale(0.25f));

		state = States.RECORDING;

		yield return StartCoroutine(Utilities.WaitForRealtime(0.35f));

		tutorialThinPanel = (GameObject)Instantiate(tutorialThinPanelPrefab,
					new Vector3(-1f, -1f, 0f), Quaternion.identity);

		tutorialThinPanel.GetComponent<tk2dButton>().viewCamera = InteractionController.singleton.uiCamera;
		tk2dTextMesh mainText = tutorialThinPanel.transform.FindChild("MainText").GetComponent<tk2dTextMesh>();
		mainText.text = (Utilities.IsMobile ? "HOLD FINGER" : "CLICK MOUSE\nOR HOLD SHIFT") + "\nTO SLOW TIME!";
		mainText.transform.localScale = Vector3.one * 0.85f;
		mainText.Commit();

		tk2dTextMesh continueText = tutorialThinPanel.transform.FindChild("ContinueText").GetComponent<tk2dTextMesh>();
		continueText.text = (Utilities.IsMobile ? "TAP" : "CLICK") + " HERE TO CONTINUE";
		continueText.Commit();

		WinScreen winScreen = tutorialThinPanel.GetComponent<WinScreen>();
		winScreen.WinScreenCloseEvent += this.HideFirstTutorialMessage;
		iTween.ScaleFrom(tutorialThinPanel, iTween.Hash("scale", Vector3.zero, "time", 0.15f, "ignoretimescale", true));
	}

	/// <summary>
	/// Starts line drawing from the saved route's current point and drops the time scale to 0.01.
	/// Update divides deltaTime by the scale, so the replay runs at real speed while the world
	/// crawls.
	/// </summary>
	private void HideFirstTutorialMessage() {
		Vector3 pos = prevRecordedPosList[prevRecordingIndex];
		Vector2 screenPos = cameraToReadFrom.WorldToScreenPoint(pos);
		drawRoute.BeginLineDrawing(screenPos);

		TimeManager.SetSpecificTimeScale(0.01f);

		StartCoroutine(WaitAndShowSecondTutorialMessage());
	}

	/// <summary>
	/// Lets the slowed replay run, then pauses time and shows the second panel. Closing that panel
	/// restores the 0.01 scale through HideSecondTutorialMessage.
	/// </summary>
	private IEnumerator WaitAndShowSecondTutorialMessage() {
		yield return new WaitForSeconds(TimeManager.CovertTimeToTimeIgnoringTimeScale(2.25f));

		TimeManager.PauseTime();

		yield return StartCoroutine(Utilities.WaitForRealtime(0.35f));

		tutorialThinPanel = (GameObject)Instantiate(tutorialThinPanelPrefab,
					new Vector3(0.5f, 0.1f, 0f), Quaternion.identity);

		tutorialThinPanel.GetComponent<tk2dButton>().viewCamera = InteractionController.singleton.uiCamera;
		tk2dTextMesh mainText = tutorialThinPanel.transform.FindChild("MainText").GetComponent<tk2dTextMesh>();
		mainText.text = "DRAW ONE PATH\nTHROUGH THE LOGS!";
		mainText.transform.localScale = Vector3.one * 0.85f;
		mainText.Commit();

		tk2dTextMesh continueText = tutorialThinPanel.transform.FindChild("ContinueText").GetComponent<tk2dTextMesh>();
		continueText.text = (Utilities.IsMobile ? "TAP" : "CLICK") + " HERE TO CONTINUE";
		continueText.Commit();

		WinScreen winScreen = tutorialThinPanel.GetComponent<WinScreen>();
		// The WinScreen's Start coroutine is run explicitly here; the first panel does not do
		// this.
		StartCoroutine(winScreen.Start());
		winScreen.WinScreenCloseEvent += this.HideSecondTutorialMessage;
		iTween.ScaleFrom(tutorialThinPanel, iTween.Hash("scale", Vector3.zero, "time", 0.15f, "ignoretimescale", true));
	}

	private void HideSecondTutorialMessage() {
		TimeManager.SetSpecificTimeScale(0.01f);
	}

	/// <summary>
	/// Stops Update from recording but leaves the recorded lists and impacts in place.
	/// GetLastPoint, RecordPosList and PlayBackImpactObjDictionary still return the finished route
	/// until the next BeginRecording.
	/// </summary>
	public void EndRecording(){
		state = States.WAITING;
		triggerDetector.ResetTossableItems();

		if (tutorialFinger) {
			Destroy(tutorialFinger);
		}
	}

	public bool IsRecording(){
		return state == States.RECORDING;
	}

	public bool IsPlaying(){
		return state == States.PLAYING;
	}

	public void BeginPlayback(){
		state = States.PLAYING;
	}

	public void EndPlayback(){
		state = States.WAITING;
	}

	/// <summary>
	/// Throws on an empty list. Once BeginRecording has run, the list holds at least its seed
	/// point.
	/// </summary>
	public Vector3 GetLastPoint(){
		return recordPosList[recordPosList.Count-1];
	}
		
	public int RecordPosListLength(){
		return recordPosList.Count;
	}

	private bool isTutorial = false;
	public bool animalFailureThisRecording = false;

	/*
	 * We now only need to report if the impact was successful or not
	 */
	public PlayBackImpactObject RecordImpact(int positionIndex, GameObject gameObj, int tossableItemType, PlayBackImpactObject.ImpactTypes impactType, Vector3 impactPos, Collider impactCollider = null) {
		PlayBackImpactObject playBackImpactObj = new PlayBackImpactObject(gameObj, tossableItemType, impactType, impactPos, impactCollider);

		// if at least 1 special Impact was made, end the recording at the end of this frame
		if ((playBackImpactObj.ImpactObj.GetComponent<TossableItem>().itemType & (int)TossableItem.TossableItemTypes.MapleSyrupJug) != 0) {
			endRecordingThisFrame = true;
			wasSpecialActivated = true;
		}

		// put Penalty bonus into play back
		if (impactType == PlayBackImpactObject.ImpactTypes.FailureComplete
			&& playBackImpactObj.ImpactObj.GetComponent<TossableItem>().FailurePenalty > 0) {
			VisualMessageManager.Instance.SpawnBonusSwipe(PopBonusSwipe.BonusSwipeType.Penalty, playBackImpactObj.ImpactPoint);
			playBackImpactObj.BonusType = PlayBackImpactObject.BonusTypes.Penalty;
		}

		// SortedDictionary keeps these route indices ascending, so enumerating it in reverse
		// visits the newest impacts first.
		int dictionaryIndex = positionIndex;

		if (!playBackImpactObjDictionary.ContainsKey(dictionaryIndex)) {
			List<PlayBackImpactObject> list = new List<PlayBackImpactObject>();
			list.Add(playBackImpactObj);
			playBackImpactObjDictionary.Add(dictionaryIndex, list);
		} else {
			playBackImpactObjDictionary[dictionaryIndex].Add(playBackImpactObj);
		}

		return playBackImpactObj;
	}

	public void RecordInstantComplete(TossableItem tossItem) {
		logSliceCount++;
		CheckSpecialSlicePowerups(tossItem);
	}

	public void RecordPenaltyComplete(TossableItem tossItem) {
		logSliceCount++;
	}

	/// <summary>
	/// Counts the slice and updates the fire special, but leaves the combo multiplier unchanged. A
	/// straight-shot check needs at least two slices this recording.
	/// </summary>
	public void RecordLogSliceComplete(TossableItem tossItem) {
		logSliceCount++;
		CheckSpecialSlicePowerups(tossItem);

		if (logSliceCount > 1) {
			CheckSpecialCuts();
		}
	}

	/// <summary>
	/// Raises the combo like RecordSplitComplete, but skips the special power-up and straight-shot
	/// checks.
	/// </summary>
	public void RecordExplosionSplitComplete(TossableItem tossItem){
		logSliceCount++;
		explosionCount++;

		multiplierCount++;
		// Stores the combo value at the time of this split. With a starting multiplier of 1,
		// successive splits get 1, 2, 3.
		tossItem.appliedMultiplier = multiplierCount;

		if (multiplierCount > 1) {
			VisualMessageManager.Instance.SpawnComboMessage(multiplierCount, tossItem.transform.position);
		}

		CheckHighestMultiplierCount();
	}

	public void RecordSplitComplete(TossableItem tossItem){
		logSliceCount++;
		CheckSpecialSlicePowerups(tossItem);

		multiplierCount++;
		tossItem.appliedMultiplier = multiplierCount;

		if (isTutorial) {
			VisualMessageManager.Instance.SpawnCheckMark(tossItem.transform.position);
		}

		if (multiplierCount > 1) {
			VisualMessageManager.Instance.SpawnComboMessage(multiplierCount, tossItem.transform.position);
		}

		if (logSliceCount > 1) {
			CheckSpecialCuts();
		}

		CheckHighestMultiplierCount();
	}

	/// <summary>
	/// Reports to goals only when a new high for this recording is reached, so each value is sent
	/// at most once until a failure resets the high mark.
	/// </summary>
	private void CheckHighestMultiplierCount() {
		if (multiplierCount > highestMultiplierCountThisRecord) {
			highestMultiplierCountThisRecord = multiplierCount;

			GoalManager.Instance.GoalTypeAmount(GoalObject.GoalTypes.Combos, highestMultiplierCountThisRecord);
		}
	}

	/// <summary>
	/// Breaks the combo, clears the fire special, and removes an already-cut item's impacts from
	/// playback. It also takes back the slices that item counted; for example, 5 slices with a
	/// twice-cut item leaves 3.
	/// </summary>
	public void RecordFailure(TossableItem tossItem) {
		ResetLogMultiplier();
		highestMultiplierCountThisRecord = 0; //reset

		currentSpecial = TossableItem.Specials.None;
		FrozenTimer.singleton.ToggleSpecialFire(false);

		if (tossItem.NumOfCuts > 0) {
			RemoveAllInstancesOfTossItemFromPlayback(tossItem);
			logSliceCount -= tossItem.NumOfCuts;
		}
	}

	/// <summary>
	/// The same reset value is mirrored into InteractionController.singleton.LogMarkedCount.
	/// </summary>
	private void ResetLogMultiplier() {
		multiplierCount = startingMultiplierCount - 1;
		InteractionController.singleton.LogMarkedCount = startingMultiplierCount - 1;
	}

	public void SetupMultiplierStartingPoint(int startingMulti) {
		startingMultiplierCount = startingMulti;
	}

	/// <summary>
	/// Walks a snapshot of the entries but edits each list in place. The i-- keeps the loop on the
	/// element that slid into the removed slot. Keys whose lists become empty are dropped after the
	/// walk.
	/// </summary>
	private void RemoveAllInstancesOfTossItemFromPlayback(TossableItem tossItem) {
		var keysToRemove = new List<int>();
		foreach (var item in playBackImpactObjDictionary.ToArray()) {
			if (item.Value != null && item.Value.Count > 0) {
				for (int i = 0; i < item.Value.Count; ++i) {
					var impactedObj = item.Value[i];
					if (impactedObj.ImpactObj == tossItem.gameObject) {
						item.Value.Remove(impactedObj);
						i--;

						if (item.Value.Count == 0) {
							keysToRemove.Add(item.Key);
						}
					}
				}
			}
		}
		foreach (var i in keysToRemove) {
			playBackImpactObjDictionary.Remove(i);
		}
	}

	// check if currently cut object has power
	private void CheckSpecialSlicePowerups(TossableItem tossItem) {
		currentSpecial = tossItem.GetUseableSpecial();

		if (currentSpecial == TossableItem.Specials.Fire){
			FrozenTimer.singleton.ToggleSpecialFire(true);

			if (InteractionController.singleton.fireLoopSrc == null) {
				InteractionController.singleton.fireLoopSrc = AudioManager.Singleton.Play(Sounds.Singleton.fireLoopBurn);
			}
		} else if (FrozenTimer.singleton.IsSpecialFireEnabled()) {
			FrozenTimer.singleton.ToggleSpecialFire(false);
		}
	}

	// information sorted from last to first
	private void CheckSpecialCuts() {
		// completedCutCount is the number of completed cuts found so far (at most 2).
		// pairedStartCount is how many of those have had their start impact matched.
		int completedCutCount = 0;
		int pairedStartCount = 0;

		// we only need to save 2 frames
		// save all the log impact frame in reverse order, stop when 2 logs are found
		var kvArray = new KeyValuePair<int, PlayBackImpactObject> [2,2];

		// Walks impacts newest first. Slots fill from the back, so row 1 holds the newest
		// completed cut and row 0 the one before it. Column 1 takes the matching SuccessStart,
		// StepStart or ForceBreak of that same object.
		foreach (var item in playBackImpactObjDictionary.Reverse()) {
			if (item.Value == null) {
				continue;
			}
			// Within one route index, impacts are read last to first, keeping the newest-first
			// order.
			for(int i = item.Value.Count - 1; i >= 0; --i) {
				PlayBackImpactObject replayObject = item.Value[i];
				if (completedCutCount < kvArray.GetLength(0)
					&& (replayObject.ImpactType == PlayBackImpactObject.ImpactTypes.SuccessComplete
						|| replayObject.ImpactType == PlayBackImpactObject.ImpactTypes.StepComplete)) {
					kvArray[kvArray.GetLength(0) - 1 - completedCutCount, 0] = new KeyValuePair<int, PlayBackImpactObject>(item.Key, replayObject);
					++completedCutCount;
				}
				// and if second time this object appears, add it
				else if (replayObject.ImpactType == PlayBackImpactObject.ImpactTypes.SuccessStart
					|| replayObject.ImpactType == PlayBackImpactObject.ImpactTypes.StepStart
					|| replayObject.ImpactType == PlayBackImpactObject.ImpactTypes.ForceBreak){
					// Searches only the rows already filled, from row 1 down. With one completed
					// cut found, only row 1 is checked. A start impact seen before any completed
					// cut matches nothing.
					for (int i2 = kvArray.GetLength(0) - 1; i2 > kvArray.GetLength(0) - 1 - completedCutCount; --i2) {
						if (kvArray[i2, 0].Value.ImpactObj == replayObject.ImpactObj) {
							kvArray[i2, 1] = new KeyValuePair<int, PlayBackImpactObject> (item.Key, replayObject);
							++pairedStartCount;
							break;
						}
					}

					if (pairedStartCount >= kvArray.GetLength(0)) {
						break;
					}
				}
			}
			if (pairedStartCount >= kvArray.GetLength(0)) {
				break;
			}
		}

		// The test runs only when both rows are paired and the two completed cuts belong to
		// different objects. Unfilled slots keep a default pair with a null Value, and the
		// short-circuit avoids reading them.
		if (pairedStartCount >= kvArray.GetLength(0) && kvArray[0, 0].Value.ImpactObj != kvArray[1, 0].Value.ImpactObj){
			//check for straight line cut, check if you cut both in one continuous line
			CheckForStraightCut(kvArray);
		}
	}
		
	// do a raytrace against the line to make sure most if not all points are in between
	private bool CheckForStraightCut(KeyValuePair<int, PlayBackImpactObject>[,] successfulImpactObjs) {
		bool boolToReturn = true; // possible to return

		PlayBackImpactObject currentLogCut = successfulImpactObjs[0,1].Value;
		PlayBackImpactObject lastLogCut = successfulImpactObjs[1,0].Value;
		Vector3 lastLogPosition = lastLogCut.ImpactPoint;

		Ray ray = new Ray(currentLogCut.ImpactPoint, lastLogPosition - currentLogCut.ImpactPoint);
		int startPoint = successfulImpactObjs[0,1].Key;
		int endPoint = successfulImpactObjs[1,0].Key;
		
		//this is the limit we going to pass the line
		float dottedLineScale = 0.06f;
		//length of this line between 2 logs
		float dist = Vector3.Distance(currentLogCut.ImpactPoint, lastLogPosition);
		//scale of between 2 logs
		//between 1.5 to infinite in scale
		float scale = Mathf.Clamp(dist * 0.75f, 1.5f, Mathf.Infinity);

		//the final value of how far the dotted line can go
		float finalPPWMallowed = dottedLineScale * scale;

		// If the start index is not below the end index, no point is tested and the cut counts as
		// straight.
		for (int i = startPoint; i < endPoint; ++i) {
			var pointPosition = recordPosList[i];
			float distanceFromLine = DistanceToLine(ray, pointPosition);
			//how far away the latest from the farthest slice
			float distance = Vector3.Distance(pointPosition, lastLogPosition);
			//break no more bonus
			if (distanceFromLine > finalPPWMallowed || distance > dist + 0.4f) {
				boolToReturn = false;
				break;
			}
		}

		if (boolToReturn) {
			if ((currentLogCut.TossableItemType & (int)TossableItem.TossableItemTypes.Spinner) != 0 || (lastLogCut.TossableItemType & (int)TossableItem.TossableItemTypes.Spinner) != 0) {
				// goal, straight shot using a spinner
				GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.StraightShotUsingASpinner, 1);
			}

			// isRegularSpecialCutsEnabled chooses the straight shot or the maple shot for the
			// message, the bonus type and the stat.
			PopBonusSwipe.BonusSwipeType bonusSwipeType = isRegularSpecialCutsEnabled ? PopBonusSwipe.BonusSwipeType.StraightShot : PopBonusSwipe.BonusSwipeType.MapleShot;
			PlayBackImpactObject.BonusTypes bonusType = isRegularSpecialCutsEnabled ? PlayBackImpactObject.BonusTypes.StraightShot : PlayBackImpactObject.BonusTypes.MapleShot;
			VisualMessageManager.Instance.SpawnBonusSwipe(bonusSwipeType, Vector3.Lerp(currentLogCut.ImpactPoint, lastLogCut.ImpactPoint, 0.5f));
			// The bonus is attached to the newer object's completion impact.
			lastLogCut.BonusType = bonusType;

			// GOAL - Straight Shot Goal
			if (isRegularSpecialCutsEnabled) {
				GamePlayStats.AddAnotherStraightShot();
			} else {
				GamePlayStats.AddAnotherMapleShot();
			}
		}

		return boolToReturn;
	}

	public bool isRegularSpecialCutsEnabled = true; // kind of like flags for the bonus event to check what is needed to be checked

	private bool CheckFastCuts() {
		bool boolToReturn = true;

		timeSinceLastCut = 0.0f;

		return boolToReturn;
	}

	private bool CheckForSmoothMove() {

		// should not return false in all case
		return true;
	}

	/// <summary>
	/// The cross product's magnitude is the perpendicular distance to the infinite line, because
	/// Ray normalises its direction. For example, direction (1,0,0) and a point (3,2,0) from the
	/// origin give 2.
	/// </summary>
	public float DistanceToLine(Ray ray, Vector3 point) {
		return Vector3.Cross(ray.direction, point - ray.origin).magnitude;
	}

	/// <summary>
	/// Does work only in RECORDING. Dividing deltaTime by timeScale recovers unscaled frame time,
	/// so route timing ignores slow motion. When time is paused, dt stays 0.
	/// </summary>
	void Update () {
		if (state == States.RECORDING){
			float dt = 0;
			if (Time.timeScale > 0.0f) {
				dt = Time.deltaTime / Time.timeScale;
			}

			totalRecordedTime += dt;

			Vector2 mousePos = Input.mousePosition;

			if (isTutorial) { // handle tutorial play back here, override mouse position
				if (prevRecordingIndex >= prevRecordedPosList.Count) {
					prevRecordingIndex = prevRecordedPosList.Count - 1;
				}
				pos = prevRecordedPosList[prevRecordingIndex];
				// Consumes saved entries while their summed time lags the total recorded time.
				// With saved times 0, 0.02, 0.02, 0.02 and a total of 0.03, it takes entries 0, 1
				// and 2, leaving the sum at 0.04 and the index at 3. Running off the end of the
				// saved route ends the recording.
				while (prevRecordedTimeCountingTotal < totalRecordedTime) {
					prevRecordedTimeCountingTotal += prevRecordedTimeSinceLast[prevRecordingIndex];
					pos = prevRecordedPosList[prevRecordingIndex];

					++prevRecordingIndex;
					if (prevRecordingIndex >= prevRecordedPosList.Count) {
						prevRecordingIndex = prevRecordedPosList.Count - 1;
						endRecordingThisFrame = true;
						break;
					}
				}
				mousePos = cameraToReadFrom.WorldToScreenPoint(pos);
			} else {
				pos = cameraToReadFrom.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, depth));
			}

			recordingDelayTimer += dt;
			timeSinceLastCut += dt;

			drawRoute.ManualUpdate(mousePos);
			frozenTimer.ManualUpdate(pos);

			if (isTutorial && tutorialFinger != null) {
				tutorialFinger.transform.position = pos;
			}

			if (recordingDelayTimer >= recordingDelay){
				recordingDelayTimer = 0f;

				// past position
				Vector3 positionBefore = pos;

				if (recordPosList.Count > 0) {
					positionBefore = recordPosList[recordPosList.Count - 1];
				}

				Ray ray = cameraToReadFrom.ScreenPointToRay(new Vector3(mousePos.x, mousePos.y, depth));
				bool impactOccured = triggerDetector.DetectCuts(ray, cameraToReadFrom, pos, positionBefore, currentSpecial);

				//Triggers stopping of recording if an object other than a TossableItem is hit
				if (impactOccured && !endRecordingThisFrame) {
					endRecordingThisFrame = true;
				}
			}

			recordPosList.Add(pos);
			recordTimeSinceLast.Add(dt);

			// Appends the same point and dt in the format tutorial replay reads back.
			if (saveRecordingData) {
				prevRecordedPosList.Add(pos);
				prevRecordedTimeSinceLast.Add(dt);
			}

			// Checked after storing the point, so the final segment is kept in the route.
			if (endRecordingThisFrame) {
				RecordingHasEnded();
			}
		}
	}

	/// <summary>
	/// Swaps the arguments of the wrapped comparer, or the default comparer when given null, so a
	/// sorted collection using it orders its keys descending.
	/// </summary>
	public sealed class ReverseComparer<T> : IComparer<T> {
		private readonly IComparer<T> inner;
		public ReverseComparer() : this(null) { }
		public ReverseComparer(IComparer<T> inner) {
			this.inner = inner ?? Comparer<T>.Default;
		}
		int IComparer <T>.Compare(T x, T y) { return inner.Compare(y, x); }
	}

	/// <summary>
	/// Returns the live list itself, so callers see and can change the current recording.
	/// </summary>
	public List<Vector3> RecordPosList {
		get { return recordPosList; }
	}

	public List<float> RecordTimeSinceLast {
		get { return recordTimeSinceLast; }
	}

	public SortedDictionary<int, List<PlayBackImpactObject>> PlayBackImpactObjDictionary {
		get { return playBackImpactObjDictionary; }
	}

	/// <summary>
	/// The end of recording goes through InteractionController.singleton.GeneralButtonUp, whether
	/// it came from an impact, a special item or the end of the tutorial replay.
	/// </summary>
	private void RecordingHasEnded() {
		InteractionController.singleton.GeneralButtonUp();
	}

}
