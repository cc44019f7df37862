/*
 * Drives one goal card on the goals screen: it slides in from the left, shows the goal's name,
 * reward and remaining count, plays a completion sequence, and slides out to the right. ShowGoal,
 * CompleteGoal and HideGoal each start a coroutine timed in real time, so the animations run even
 * while the game's time scale is stopped. isOnscreen becomes true only after the slide-in finishes
 * and false after the slide-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoalItem : MonoBehaviour
{
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so SetupNubs shows 6 or 7 nubs.
	/// </summary>
	private const int NUB_COUNT_MIN = 6;
	private const int NUB_COUNT_MAX = 8;
	
	private const float OFFSCREEN_OFFSET = 5f;
	
	private const float COMPLETE_WAIT_SECONDS = 3f;
	
	/// <summary>
	/// Cached in Start so MoveOffscreen can undo the enlargement applied by the completion
	/// animation.
	/// </summary>
	private Vector3 scaleNormal;
	
	public tk2dTextMesh goalText;
	public tk2dTextMesh rewardText;
	
	public GameObject toGoParent;
	public tk2dTextMesh toGoText;
	
	public GameObject checkmark;
	
	public GameObject nubsParent;
	
	public ParticleEmitter psLeaves;
	
	public bool SkipAnimation;
	
	private GoalObject goalObj;
	
	private bool isOnscreen;
	
	public bool IsOnscreen
	{
		get{ return isOnscreen; }
	}
	
	public bool HasGoal
	{
		get { return goalObj != null; }
	}
	
	public bool HasCompleteGoal
	{
		get { return HasGoal && goalObj.IsComplete; }
	}
	
	void Start()
	{
		scaleNormal = transform.localScale;
		psLeaves.emit = false;
		MoveOffscreen();
	}
	
	void SetupNubs()
	{
		if (nubsParent == null)	{	return;	}
		
		int numOfNubs = Random.Range(NUB_COUNT_MIN, NUB_COUNT_MAX);
		// Inactive children are included so nubs hidden by an earlier call can be chosen again.
		List<GoalNub> nubs = new List<GoalNub>(nubsParent.GetComponentsInChildren<GoalNub>(true));
		
		foreach (GoalNub nub in nubs)
		{
			nub.gameObject.SetActive(false);
		}
		
		GoalNub randomNub;
		int randomNubIndex;
		
		for (int i = 0; i < numOfNubs; i++)
		{
			randomNubIndex = Random.Range(0, nubs.Count);
			randomNub = nubs[randomNubIndex];
			
			randomNub.gameObject.SetActive(true);
			randomNub.Randomize();
			
			// Removing the chosen nub stops it from being picked twice.
			nubs.RemoveAt(randomNubIndex);
		}
	}
	
	public void UpdateGoalText(GoalObject goalObj)
	{
		// A null goal is stored, so HasGoal turns false, but the displayed texts are left
		// unchanged.
		this.goalObj = goalObj;
		
		if (goalObj != null)
		{
			checkmark.SetActive(false);
			
			// Shows the remaining count only for multi-step goals with partial progress; GoalValue
			// 5 and CurrentValue 2 display "3 TO GO.".
			if (goalObj.GoalValue > 1 && goalObj.CurrentValue > 0 && goalObj.GoalValue != goalObj.CurrentValue)
			{
				toGoParent.SetActive(true);
				toGoText.text = (goalObj.GoalValue - goalObj.CurrentValue) + " TO GO.";
				toGoText.Commit();
			}
			else
			{
				toGoParent.SetActive(false);
			}
			
			goalText.text = Utilities.WordWrap(goalObj.Name, 37, 2).ToUpper();
			goalText.Commit();
			
			rewardText.text = goalObj.Reward.ToString();
			rewardText.Commit();
		}
	}
	
	public void CompleteGoal()
	{
		StartCoroutine(CompleteGoalInternal());
	}
	
	IEnumerator CompleteGoalInternal()
	{
		Vector3 moveForward = transform.localPosition;
		// Moves the card one unit along negative z; MoveOffscreen resets z to 0 on the next show.
		moveForward.z--;
		transform.localPosition = moveForward;
		
		// ScaleBy multiplies the current scale, taking the card to 1.2 times its size over the
		// same 0.25 seconds that are waited below.
		iTween.ScaleBy(gameObject, iTween.Hash(
			"amount", Vector3.one * 1.2f,
			"time", 0.25f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutBack
		));
		
		yield return StartCoroutine(Utilities.WaitForRealtime(0.25f));
		
		checkmark.SetActive(true);
		
		iTween.ScaleFrom(checkmark, iTween.Hash(
			"scale", Vector3.one * 2f,
			"time", 0.15f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeInQuad
		));
		
		yield return StartCoroutine(Utilities.WaitForRealtime(0.15f));
		
		AudioManager.Singleton.Play(GoalSounds.Singleton.slam);
		iTween.ShakePosition(gameObject, iTween.Hash(
			"amount", Vector3.one * 0.025f,
			"time", 0.15f
		));
		
		AudioManager.Singleton.Play(GoalSounds.Singleton.jackYes[Random.Range(0, GoalSounds.Singleton.jackYes.Length)]);
		
		float endWaitSeconds = Time.realtimeSinceStartup + COMPLETE_WAIT_SECONDS;
		// Holds the finished card for up to three real seconds, ending early once SkipAnimation is
		// set.
		while (endWaitSeconds > Time.realtimeSinceStartup)
		{
			if (SkipAnimation)	{	break;	}
			else				{	yield return null;	}
		}
		
		StartCoroutine(EmitLeavesForSeconds(2.0f));
		
		HideGoal();
	}
	
	public void ShowGoal()
	{
		StartCoroutine(ShowGoalInternal());
	}
	
	IEnumerator ShowGoalInternal()
	{
		// Resets position, depth and scale first, so a card shown again after completing starts
		// from its normal state.
		MoveOffscreen();
		
		SetupNubs();
		
		StartCoroutine(EmitLeavesForSeconds(0.25f));
		
		AudioManager.Singleton.Play(GoalSounds.Singleton.swoosh);
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", 0f,
			"islocal", true,
			"time", 0.25f,
			"ignoretimescale", true,
	        "easetype", iTween.EaseType.easeOutSine
	    ));
		
		yield return StartCoroutine(Utilities.WaitForRealtime(0.25f));

		isOnscreen = true;
	}
	
	public void HideGoal()
	{
		StartCoroutine(HideGoalInternal());
	}
	
	IEnumerator HideGoalInternal()
	{
		AudioManager.Singleton.Play(GoalSounds.Singleton.swoosh);
		
		// Leaves toward positive x, the side opposite the one it entered from.
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", OFFSCREEN_OFFSET,
			"islocal", true,
			"time", 0.25f,
			"ignoretimescale", true,
	        "easetype", iTween.EaseType.easeInQuad
	    ));
		
		yield return StartCoroutine(Utilities.WaitForRealtime(0.25f));

		isOnscreen = false;
	}
	
	void MoveOffscreen()
	{
		Vector3 moveOffScreen = transform.localPosition;
		moveOffScreen.x = -OFFSCREEN_OFFSET;
		moveOffScreen.z = 0f;
		transform.localPosition = moveOffScreen;
		transform.localScale = scaleNormal;
		
		isOnscreen = false;
	}
	
	IEnumerator EmitLeavesForSeconds(float seconds)
	{
		// The leaf burst is skipped only when all three device checks hold.
		if (Utilities.IsiOSSlower && Utilities.IsiPhone3By2 && Platforms.platform != Platform.iPhoneRetina)	{	yield break;	}
		
		psLeaves.emit = true;
		yield return StartCoroutine(Utilities.WaitForRealtime(seconds));
		psLeaves.emit = false;
	}
}
