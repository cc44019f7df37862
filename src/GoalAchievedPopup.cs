using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Slides a banner in for each completed goal, one at a time. Goals that complete while it is
/// showing wait in order.
/// </summary>
public class GoalAchievedPopup : MonoBehaviour
{
	public tk2dTextMesh goalName;
	
	public float yPosVisible;
	public float yPosInvisible;
	public float speed;
	
	private Vector3 pos;
	private bool isActive;
	
	// In the off chance a few goals are completed at once, queue up the popup request
	private List<GoalObject> goalQueue = new List<GoalObject>();
	
	void Awake()
	{
		// The banner starts hidden at yPosInvisible and keeps its authored x and z.
		pos = new Vector3(transform.position.x, yPosInvisible, transform.position.z);
		transform.position = pos;	
	}
	
	void OnEnable()
	{
		// Subscribes through Instance, which can create the manager if it does not yet exist.
		GoalManager.Instance.GoalComplete += OnGoalComplete;
	}
	
	void OnDisable()
	{
		// During shutdown the manager may already be gone. Checking the existing instance avoids
		// recreating it just to unsubscribe.
		if (GoalManager.DoesInstanceAlreadyExist() && !GoalManager.Instance.IsGoalCompleteNull())
			GoalManager.Instance.GoalComplete -= OnGoalComplete;
		
		// Disabling stops MovePopup, so the next goal after an enable shows its banner at once.
		isActive = false;
	}
	
	void OnGoalComplete(GoalObject goalObj)
	{
		ActiveGoal(goalObj);
	}
		
	void ActiveGoal(GoalObject goalObj)
	{
		if (isActive)
		{
			goalQueue.Add(goalObj);
		}
		else
		{
			isActive = true;
			
			UpdateGoalInfo(goalObj);
			StartCoroutine(MovePopup());
		}
	}
	
	void UpdateGoalInfo(GoalObject goalObj)
	{
		goalName.text = Utilities.WordWrap(goalObj.Name, 37, 2).ToUpper();
		goalName.Commit();
	}
	
	IEnumerator MovePopup()
	{
		// ignoretimescale and realtime waits keep the popup moving while the game is paused or
		// slowed.
		iTween.MoveTo(gameObject, iTween.Hash(
			"y", yPosVisible,
			"time", 0.3f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutBack
		));
		
		yield return StartCoroutine(Utilities.WaitForRealtime(2.0f));

		iTween.MoveTo(gameObject, iTween.Hash(
			"y", yPosInvisible,
			"time", 0.3f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeInQuad
		));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.3f));
		
		// Cleared once the slide-out has finished, so the next queued goal slides in alone.
		isActive = false;
		if (goalQueue.Count > 0)
		{
			// show the popup on queued goal
			GoalObject newGoal = goalQueue[0];
			goalQueue.RemoveAt(0);
			
			ActiveGoal(newGoal);
		}
	}
}
