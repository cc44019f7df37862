/*
 * Replays a recorded swipe by moving an axe through a list of positions at a fixed distance per
 * real second and fires recorded impacts as it passes their point indexes. StartMovement takes the
 * positions and a sorted map from point index to impacts, trims positions after the last impact,
 * and caches the sorted keys so a cursor can walk impacts in order. Each frame the axe advances,
 * the cursor moves on, which drives the perfect-cut camera, and the impacts at each passed index
 * are applied. EndMovement hides the axe, but the camera reset, playback end and score tally wait
 * until any bomb explosions report completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveAxeAlongRoute : MonoBehaviour {
    public float timeBasedSpeed = 1;
    public float distanceBasedSpeed = 1;

    public GameObject axe;
    private bool isRunning = false;
    private bool isPerfectCut = true;
    private int currPointIndex;
    List<Vector3> recordPosList;
    SortedDictionary<int, List<PlayBackImpactObject>> playBackImpactObjDictionary;
    private int[] playBackImpactObjDictionaryKeys;
    private int nextImpactKeyIndex;
    private int nextImpactPointIndex;
    public ScoreSystem scoreSystem;
    public Transform logsContainer;
    private bool isTutorial;
    private int explosionsInProgress = 0;
    private bool containsExplosion = false;
    private int lastStartingImpactKeyIndex;

    void Update() {
        if (isRunning) {
            UpdatePlayback();
        }
    }
	
	public void StartMovement(List<Vector3> recordPosList, SortedDictionary<int, List<PlayBackImpactObject>> playBackImpactObjDictionary, bool isTutorial, bool enablePerfectCutCam, bool containsExplosion) {
        this.recordPosList = recordPosList;
        this.playBackImpactObjDictionary = playBackImpactObjDictionary;
        this.isTutorial = isTutorial;
        this.containsExplosion = containsExplosion;

        PrunePosList();

        // SortedDictionary keys come out ascending, so this array lists impact point indexes in
        // playback order; element 0 is read below, so the map needs at least one entry.
        playBackImpactObjDictionaryKeys = new int[playBackImpactObjDictionary.Count];
        playBackImpactObjDictionary.Keys.CopyTo(playBackImpactObjDictionaryKeys, 0);

        explosionsInProgress = 0;
        currPointIndex = 0;
        nextImpactKeyIndex = 0;
        nextImpactPointIndex = playBackImpactObjDictionaryKeys[nextImpactKeyIndex];

        isRunning = true;
        scoreSystem.StartNewSwipeScore ();

        // The perfect-cut camera runs only when it is enabled and no cut in this group has failed.
        isPerfectCut = enablePerfectCutCam && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() == 0;
        if(isPerfectCut){
            GameCameraManager.Instance.StartPerfect(axe);

            lastStartingImpactKeyIndex = GetLastStartingImpactKeyIndex();
        }

        TimeManager.SetPlayBackTime ();

        // Start whoosh for first one
        if (currPointIndex == 0 && nextImpactPointIndex != 0) {
            PlayWhoosh (TimeToNextImpact());
        }
	}
	
	public void EndMovement() {
        HideAxe();
        isRunning = false;

        // While explosions are still running, the final steps are left to ExplosionComplete;
        // otherwise a perfect cut first waits 0.25 real seconds.
        if(explosionsInProgress <= 0){
            if(isPerfectCut){
                StartCoroutine(WaitAndCompletelyEndMovement(0.25f));
            } else {
                CompletelyEndMovement();
            }
        }
    }

    void CompletelyEndMovement(){
        
        GameCameraManager.Instance.ResetAll();
        InteractionController.singleton.EndPlayback();

        if (!isTutorial) {
            scoreSystem.TallyScore();
        }
    }

    /// <summary>
    /// Measured in realtimeSinceStartup, so a slowed or zero time scale does not stretch the delay.
    /// </summary>
    IEnumerator WaitAndCompletelyEndMovement(float waitTime){
        float startTime = Time.realtimeSinceStartup;

        while(Time.realtimeSinceStartup - startTime < waitTime){
            yield return null;
        }

        CompletelyEndMovement();
    }

    /// <summary>
    /// Removes every position after the highest index that has an impact. With 10 positions and the
    /// highest impact at index 6, indexes 7 to 9 are removed; with no impacts the list is
    /// unchanged.
    /// </summary>
    void PrunePosList() {
        for (int pointIndex = recordPosList.Count - 1; pointIndex >= 0; pointIndex--) {
            if (playBackImpactObjDictionary.ContainsKey(pointIndex)) {
                //delete extra point after failure as well
                if (pointIndex + 1 < recordPosList.Count) {
                    recordPosList.RemoveRange(pointIndex + 1, recordPosList.Count - (pointIndex + 1));
                }
                break;

            }
        }
    }
	
	private void UpdatePlayback() {
        // Dividing by timeScale undoes slow motion, so the axe covers distanceBasedSpeed units per
        // real second; a zero time scale moves nothing.
        float timeScaleDistance = Time.timeScale > 0 ? Time.deltaTime / Time.timeScale * distanceBasedSpeed : 0;

        // Spends the distance budget across points: a point closer than the budget is snapped to
        // and subtracted, and the first farther point is approached by budget/distance, which ends
        // the loop. With budget 3 and gaps 1 then 4, the axe snaps once and then goes halfway.
        // Each pass still advances currPointIndex and fires that point's impacts.
        while (timeScaleDistance > 0) {
            if (currPointIndex < recordPosList.Count) {

                if(currPointIndex == 0){
                    // The first point is taken at once without using budget, and UpdateAxe shows
                    // the axe there.
                    UpdateAxe(1.0f);
                } else if(currPointIndex < recordPosList.Count-1){
                    float distance = Vector3.Distance(axe.transform.position, recordPosList[currPointIndex]);

                    if(distance < timeScaleDistance){
                        UpdateAxe(1.0f);
                        timeScaleDistance -= distance;
                    } else {
                        UpdateAxe(timeScaleDistance / distance);
                        timeScaleDistance = 0;
                    }
                }

                UpdateNextImpact();
                CheckForPlayBackImpacts(currPointIndex);    //for currPointIndex
                currPointIndex++;
            } else {
                EndMovement ();
                timeScaleDistance = 0;
            }
        }

    }
	
	/// <summary>
	/// Position moves toward the current point by lerpPercent, while rotation turns halfway toward
	/// facing the following point, so the last point, which has no follower, is skipped.
	/// </summary>
	void UpdateAxe(float lerpPercent){
		if (currPointIndex < recordPosList.Count - 1) {
            //lerp position for smooth movement between two points
            Vector3 lerpPosition = Vector3.Lerp(axe.transform.position, recordPosList[currPointIndex], lerpPercent);
            axe.transform.position = lerpPosition;

            //lerp rotation for smooth rotation between two points
            Quaternion prevRotation = axe.transform.rotation;
            axe.transform.LookAt(recordPosList[currPointIndex + 1], Vector3.forward);
            axe.transform.rotation = Quaternion.Lerp(prevRotation, axe.transform.rotation, 0.5f);

            if(currPointIndex == 0){
                ShowAxe();
            }
        }
    }

    /// <summary>
    /// Once the axe reaches the pending impact index, the cursor steps to the next key and then
    /// stays on the last one. For the last starting impact of a perfect cut without explosions, the
    /// camera looks at that object over 75% of the travel time and zooms for the full time.
    /// </summary>
    void UpdateNextImpact(){
        if(currPointIndex < nextImpactPointIndex){
            return;
        }

        if(nextImpactKeyIndex < playBackImpactObjDictionaryKeys.Length -1){
            nextImpactPointIndex = playBackImpactObjDictionaryKeys[++nextImpactKeyIndex];

            var timeToImpact = TimeToNextImpact();

            if (isPerfectCut && nextImpactKeyIndex == lastStartingImpactKeyIndex && !containsExplosion) {
                GameCameraManager.Instance.Look(GetNextHitGameObject(), timeToImpact*0.75f);
                GameCameraManager.Instance.ZoomCut(TimeToNextImpact());
            }

        }

        
    } 

    private void CheckForPlayBackImpacts(int index) {
        if (!playBackImpactObjDictionary.ContainsKey(index)) {
            return;
        }

        TossableItem tossItem;
        List<PlayBackImpactObject> playBackImpactObjects = playBackImpactObjDictionary[index];

        foreach (PlayBackImpactObject playBackImpact in playBackImpactObjects) {
            tossItem = null;
            if (playBackImpact.ImpactObj != null) {
                tossItem = playBackImpact.ImpactObj.GetComponent<TossableItem>();
            }

            //split is executed here
            if (playBackImpact.ImpactType == PlayBackImpactObject.ImpactTypes.SuccessStart) {
                if (tossItem != null) {
                    tossItem.TriggerSplit(playBackImpact.ImpactPoint);
                    tossItem.scoreRewarded = tossItem.SplitScore * tossItem.appliedMultiplier;
                    AddScore(tossItem.scoreRewarded);
                }

                //instantly complete is executed here
            } else if (playBackImpact.ImpactType == PlayBackImpactObject.ImpactTypes.InstantSuccess) {
                if (tossItem != null) {
                    tossItem.TriggerSplit(playBackImpact.ImpactPoint);

                    // After a failed cut in this group, owning either listed item turns physics
                    // back on for the jug and reverts its mark; in every other case the jug is
                    // cut.
                    if (playBackImpact.ImpactObj.GetComponent<MapleSyrupJug>() != null) {

                        if(GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() > 0){
                            if(InventoryManager.Instance.CheckItem(InventoryType.BeardGameOver) || InventoryManager.Instance.CheckItem(InventoryType.SyrupBlueSpruce)){
                                playBackImpact.ImpactObj.rigidbody.isKinematic = false;
                                playBackImpact.ImpactObj.rigidbody.WakeUp();

                                playBackImpact.ImpactObj.GetComponent<MapleSyrupJug>().RevertGreenMark();

                            } else {
                                playBackImpact.ImpactObj.GetComponent<MapleSyrupJug>().OnCut();
                            }
                        } else {
                            playBackImpact.ImpactObj.GetComponent<MapleSyrupJug>().OnCut();
                        }

                        
                    } else if (playBackImpact.ImpactObj.GetComponent<BombLog>() != null) {

                        // Each bomb raises the counter and subscribes ExplosionComplete, which
                        // holds back the end of playback until every wave has reported.
                        explosionsInProgress++;

                        playBackImpact.ImpactObj.GetComponent<BombLog>().explosionWave.ExplosionWaveComplete += ExplosionComplete;
                    }
                }

                //split complete is executed here
                //The log is completed, the axe is in the exit zone
            } else if (playBackImpact.ImpactType == PlayBackImpactObject.ImpactTypes.SuccessComplete) {
                float timeAvailable = TimeToNextImpact();
                PlayGrunt(timeAvailable);
            } else if (playBackImpact.ImpactType == PlayBackImpactObject.ImpactTypes.FailureComplete && tossItem != null) {
                tossItem.Fail(playBackImpact.ImpactPoint);
            }

            // StraightShot adds 25 and MapleShot adds 5, both skipped in tutorials; Penalty zeros
            // the swipe score when the item has a positive failure penalty.
            if (playBackImpact.BonusType != PlayBackImpactObject.BonusTypes.None) {
                if (playBackImpact.BonusType == PlayBackImpactObject.BonusTypes.StraightShot) {
                    AddBonus(25);
                } else if (playBackImpact.BonusType == PlayBackImpactObject.BonusTypes.MapleShot) {
                    AddBonus(5);
                } else if (playBackImpact.BonusType == PlayBackImpactObject.BonusTypes.Penalty && tossItem.failurePenalty > 0) {
                    scoreSystem.ZeroScore();
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribing makes each wave count once; the last one to finish after the axe has stopped
    /// triggers the delayed end.
    /// </summary>
    void ExplosionComplete(ExplosionWave e){
        e.ExplosionWaveComplete -= ExplosionComplete;

        explosionsInProgress--;

        if(explosionsInProgress <= 0 && !isRunning){
            StartCoroutine(WaitAndCompletelyEndMovement(0.001f * Time.timeScale));
        }
    }

    /// <summary>
    /// Sums the segment lengths from the current point to the pending impact point and divides by
    /// speed, giving real seconds. From point 2 to point 5 that is three segments, and an impact
    /// that is not ahead gives 0.
    /// </summary>
    private float TimeToNextImpact() {
        float distance = GetDistanceBetweenIndexes(currPointIndex, nextImpactPointIndex);

        return distance / distanceBasedSpeed;
    }

    private float GetDistanceBetweenIndexes(int startIndex, int endIndex) {
        float distance = 0;
        for (int i = startIndex; i < endIndex; i++) {
            distance += Vector3.Distance(recordPosList[i], recordPosList[i + 1]);
        }

        return distance;
    }

    /// <summary>
    /// Searches keys from the last backwards for one holding a SuccessStart or InstantSuccess
    /// impact, and falls back to the last key when none does.
    /// </summary>
    private int GetLastStartingImpactKeyIndex(){
        int impactKeyIndex = playBackImpactObjDictionaryKeys.Length-1;
        List<PlayBackImpactObject> playBackImpacts;

        while(impactKeyIndex >= 0){
            playBackImpacts = playBackImpactObjDictionary[playBackImpactObjDictionaryKeys[impactKeyIndex]];

            foreach (PlayBackImpactObject ib in playBackImpacts) {

                if (ib.ImpactType == PlayBackImpactObject.ImpactTypes.SuccessStart || ib.ImpactType == PlayBackImpactObject.ImpactTypes.InstantSuccess) {
                    return impactKeyIndex;
                }
            }

            impactKeyIndex--;
        }

        return playBackImpactObjDictionaryKeys.Length-1;
    }

    private bool OnLastImpactPoint(){
        return nextImpactKeyIndex == playBackImpactObjDictionaryKeys.Length -1;
    }

    private void AddScore (int score) {
        if (!isTutorial) {
            scoreSystem.AddLogScore (score);
        }
    }

    private void AddBonus (int bonus) {
        if (!isTutorial) {
            scoreSystem.AddBonus (bonus);
        }
    }

    private void ShowAxe () {
        axe.SetActive (true);
    }

    private void HideAxe () {
        axe.SetActive (false);
    }

    private void PlayWhoosh(float timeAvailable){
    }

    /// <summary>
    /// On the last impact the time counts as infinite, so the long grunt plays; otherwise over 1
    /// second is long, over 0.5 is medium (0.7 gives medium) and anything shorter is short.
    /// </summary>
    private void PlayGrunt(float timeAvailable){
        if(OnLastImpactPoint()){
            timeAvailable = float.PositiveInfinity;
        }

        if (timeAvailable > 1) {
            AudioManager.Singleton.Play(Sounds.Singleton.gruntsLong[Random.Range(0, Sounds.Singleton.gruntsLong.Length)]);
        } else if (timeAvailable > 0.5f) {
            AudioManager.Singleton.Play(Sounds.Singleton.gruntsMed[Random.Range(0, Sounds.Singleton.gruntsMed.Length)]);
        } else {
            AudioManager.Singleton.Play(Sounds.Singleton.gruntsShort[Random.Range(0, Sounds.Singleton.gruntsShort.Length)]);
        } 

        if(!OnLastImpactPoint()){
            PlayWhoosh(timeAvailable);
        }
    }

    /// <summary>
    /// Uses the object of the first impact at the pending index, or null for an empty list.
    /// </summary>
    private GameObject GetNextHitGameObject(){
        List<PlayBackImpactObject> ibList = playBackImpactObjDictionary[nextImpactPointIndex];
        if(ibList.Count > 0){
            return ibList[0].ImpactObj;
        }

        return null;
    }
}
