/*
 * Keeps up to three active goals, fills empty slots from the goals XML, and applies progress
 * reported by gameplay. GetActiveGoalsComplete loads the saved slots on first use and tops them
 * up; the amount methods then update goals of a given type, and MarkGoalComplete saves completion,
 * pays the reward and raises GoalComplete. enabledGoalTypes counts how many incomplete active
 * goals have each type, so reports for types with no such goal are ignored. Per-level progress is
 * cleared by ClearNotAccumulativeProgress and SaveGoalsProgressAndClearNotAccumulative, while
 * game-total progress is saved. One instance is kept across scene loads through the Instance
 * property.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoalManager : MonoBehaviour
{
	public delegate void GoalEventHandler(GoalObject goalObj);
	/// <summary>
	/// Raised from MarkGoalComplete unless disableGoalEvent is set.
	/// </summary>
	public event GoalEventHandler GoalComplete;
	
	public const int MAX_NUM_OF_ACTIVE_GOALS = 3;
	public GoalObject[] activeGoalObjList;
	public List<GoalObject> allNotCompletedNotActiveGoals;
	/// <summary>
	/// Goal type cast to int, mapped to how many incomplete active goals have that type; a key is
	/// removed when its count reaches zero.
	/// </summary>
	public Dictionary<int, int> enabledGoalTypes;
	
	/// <summary>
	/// Set when the live instance is destroyed, so Instance returns null during teardown instead of
	/// building a new manager.
	/// </summary>
	private static bool isDestroyed = false;
	public static bool disableGoalEvent;
	
	/// <summary>
	/// Must be called before the other goal methods, since it creates activeGoalObjList and
	/// enabledGoalTypes on first use.
	/// </summary>
	public GoalObject[] GetActiveGoalsComplete()
	{
		if (activeGoalObjList == null)
		{
			activeGoalObjList = new GoalObject[MAX_NUM_OF_ACTIVE_GOALS];
			
			enabledGoalTypes = new Dictionary<int, int>();
			
			GoalObject goalObj;
			
			for (int i = 0; i < MAX_NUM_OF_ACTIVE_GOALS; i ++)
			{
				// Saved slots are numbered 1 to 3; goals already complete are left out, leaving an
				// empty slot to refill.
				goalObj = SaveData.GetActiveGoal(i + 1);
				
				if (goalObj != null && goalObj.IsComplete == false)
				{
					activeGoalObjList[i] = goalObj;
					AddEnabledGoalType(goalObj.Type);
				}
			}
		}
		
		// if there are less than 3 active goals, pick goals that can be unlocked and are not active
		if (NumOfActiveGoals() < MAX_NUM_OF_ACTIVE_GOALS)
		{
			AddMissingGoals();
		}
		
		return activeGoalObjList;
	}
	
	public GoalObject[] GetCurrentActiveGoals()
	{
		return activeGoalObjList;
	}
	
	private int NumOfActiveGoals()
	{
		int numActive = 0;
		
		for (int i = 0; i < MAX_NUM_OF_ACTIVE_GOALS; i ++)
		{
			if (activeGoalObjList[i] != null)	{	numActive ++;	}
		}
		
		return numActive;
	}
	
	private void AddMissingGoals()
	{
		if (NumOfActiveGoals() >= MAX_NUM_OF_ACTIVE_GOALS)	{	return;	}
		
		if (allNotCompletedNotActiveGoals == null)
		{
			// Goals already active are passed to the parser so they do not appear in the pool.
			List<GoalObject> dontMakeNew = new List<GoalObject>();
			for (int i = 0; i < activeGoalObjList.Length; ++i)
			{
				if (activeGoalObjList[i] != null)	{	dontMakeNew.Add(activeGoalObjList[i]);	}
			}
			
			allNotCompletedNotActiveGoals = GoalsXMLParser.ParseGoalsXML(ResourceLoader.LoadXMLFromResources("GoalsXML"), true, dontMakeNew);
		}
		
		// find out goals that can be unlocked (comparing level unlocked to player's highest level)
		WorldLevel playersHighestLevel = GlobalStorage.Instance.HighestLevelCompleted;
		
		for (int i = 0; i < allNotCompletedNotActiveGoals.Count; ++i)
		{
			GoalObject goalObj = allNotCompletedNotActiveGoals[i];
			
			// A goal becomes available once the player's highest completed level is at or past its
			// unlock level.
			if (playersHighestLevel.CompareTo(goalObj.LevelUnlock) >= 0)
			{
				for (int k = 0; k < activeGoalObjList.Length; k++)
				{
					if (activeGoalObjList[k] == null)
					{
						ResearchManager.Instance.GoalsStart(goalObj.ID);
						
						activeGoalObjList[k] = goalObj;

						break;
					}
				}

				AddEnabledGoalType(goalObj.Type);

				allNotCompletedNotActiveGoals.RemoveAt(i);
				// Stepping back keeps the loop from skipping the goal that shifts into the removed
				// index.
				--i;
				
				if (NumOfActiveGoals() == MAX_NUM_OF_ACTIVE_GOALS)
				{
					break;
				}
			}
		}
		
		// An empty pool with every slot empty means all goals are done, so completeness is cleared
		// for every goal and the pool is rebuilt by the recursive call.
		if (allNotCompletedNotActiveGoals.Count == 0)
		{
			bool areAllGoalsComplete = true;
			foreach (GoalObject goalObj in activeGoalObjList)
			{
				if (goalObj != null)
				{
					areAllGoalsComplete = false;
					break;
				}
			}
			
			if (areAllGoalsComplete)
			{
				ScoreManager.Singleton.ReportAchievement(Achievement.GoalsComplete);
				
				// clear goal completeness and redo the missing goals
				ResearchManager.Instance.GoalsCompleteAll();
				
				List<GoalObject> allGoals = GoalsXMLParser.ParseGoalsXML(ResourceLoader.LoadXMLFromResources("GoalsXML"), false, null);
				
				foreach (GoalObject goalObj in allGoals)
				{
					SaveData.ClearGoalCompleteness(goalObj.ID);
				}
				
				allNotCompletedNotActiveGoals = null;
				AddMissingGoals();
				
				return;
			}
		}
		
		// Writes only filled slots back to save data, using the same one-based numbering as
		// loading.
		for (int i = 0; i < MAX_NUM_OF_ACTIVE_GOALS; i++)
		{
			if (activeGoalObjList[i] != null)
			{
				SaveData.SetActiveGoal(i + 1, activeGoalObjList[i]);
			}
		}
	}
	
	public bool GoalTypeAchieved(GoalObject.GoalTypes goalType)
	{
		return GoalTypeAmountInternal(goalType, 1, false, false);
	}
	
	public bool GoalTypeAmount(GoalObject.GoalTypes goalType, int amount)
	{
		return GoalTypeAmountInternal(goalType, amount, false, false);
	}
	
	public bool GoalTypeAmountAdditive(GoalObject.GoalTypes goalType, int amount)
	{
		return GoalTypeAmountInternal(goalType, amount, true, false);
	}
	
	public bool GoalTypeAmountAdditiveSaveImmediately(GoalObject.GoalTypes goalType, int amount)
	{
		return GoalTypeAmountInternal(goalType, amount, true, true);
	}
	
	/// <summary>
	/// Additive reports add to CurrentValue on per-level goals; game-total goals and non-additive
	/// reports instead compare the single amount with GoalValue. With GoalValue 3, additive amounts
	/// 1 then 2 complete a per-level goal, but a game-total goal needs one report of 3 or more.
	/// </summary>
	private bool GoalTypeAmountInternal(GoalObject.GoalTypes goalType, int amount, bool isAdditive, bool saveValue)
	{
		bool goalWasAchieved = false;
		
		// This check needs enabledGoalTypes, which only GetActiveGoalsComplete creates.
		if (IsGoalTypeActive(goalType))
		{
			foreach (GoalObject goalObj in activeGoalObjList)
			{
				if (goalObj == null || goalObj.Type != goalType || goalObj.IsComplete)	{	continue;	}
				
				if (GlobalStorage.Instance.ActiveLevelDetailsObject != null && !goalObj.IsValidLevel(GlobalStorage.Instance.ActiveLevelDetailsObject.getWorldLevel()))	{	continue;	}
				
				if (isAdditive)
				{
					if (goalObj.TotalType != GoalObject.TotalTypes.Game)
					{
						goalObj.CurrentValue += amount;
						
						if (goalObj.CurrentValue >= goalObj.GoalValue)
						{
							MarkGoalComplete(goalObj);
							goalWasAchieved = true;
						}
					}
					else
					{
						if (amount >= goalObj.GoalValue)
						{
							MarkGoalComplete(goalObj);
							goalWasAchieved = true;
						}
					}
				}
				else
				{
					if (amount >= goalObj.GoalValue)
					{
						MarkGoalComplete(goalObj);
						goalWasAchieved = true;
					}
				}
			}
		}
		
		return goalWasAchieved;
	}
	
	public bool GoalSpecificAmountAdditive(int goalNum, int amount)
	{
		bool goalWasAchieved = false;
		
		// goalNum is one-based and the slot must hold a goal.
		GoalObject goalObj = activeGoalObjList[goalNum - 1];
		
		if (goalObj.IsComplete)	{	return false;	}
		
		if (goalObj.TotalType != GoalObject.TotalTypes.Game)
		{
			goalObj.CurrentValue += amount;
			
			if (goalObj.CurrentValue >= goalObj.GoalValue)
			{
				MarkGoalComplete(goalObj);
				goalWasAchieved = true;
			}
		}
		else
		{
			if (amount >= goalObj.GoalValue)
			{
				MarkGoalComplete(goalObj);
				goalWasAchieved = true;
			}
		}
		
		return goalWasAchieved;
	}
	
	public bool IsGoalTypeActive(GoalObject.GoalTypes type)
	{
		return enabledGoalTypes.ContainsKey((int)type);
	}
	
	public bool WasGoalAchieved(int goalNum)
	{
		return activeGoalObjList[goalNum - 1].IsComplete;
	}
	
	public bool IsAnActiveGoalCompleted()
	{
		for (int i = 0; i < activeGoalObjList.Length; i++)
		{
			if (activeGoalObjList[i] != null && activeGoalObjList[i].IsComplete)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void ClearNotAccumulativeProgress()
	{
		GoalObject goalObj;
		
		for (int i = 0; i < MAX_NUM_OF_ACTIVE_GOALS; i ++)
		{
			goalObj = activeGoalObjList[i];
			if (goalObj != null && !goalObj.IsComplete && goalObj.TotalType != GoalObject.TotalTypes.Game)
			{
				// Only progress of incomplete per-level goals is zeroed; game-total progress
				// survives.
				goalObj.CurrentValue = 0;
			}
		}
	}
	
	public void SaveGoalsProgressAndClearNotAccumulative()
	{
		GoalObject goalObj;
		
		for (int i = 0; i < MAX_NUM_OF_ACTIVE_GOALS; i ++)
		{
			goalObj = activeGoalObjList[i];
			if (goalObj != null)
			{
				if (goalObj.TotalType == GoalObject.TotalTypes.Game)
				{
					// Game-total progress is persisted at level end, while per-level progress is
					// discarded.
					SaveData.SetGoalCurrentValue(goalObj);
				}
				else
				{
					goalObj.CurrentValue = 0;
				}
			}
		}
	}
	
	public void ClearCompletedGoalsAndGetNew()
	{
		GoalObject goalObj;
		bool anyRemoved = false;
		
		for (int i = 0; i < MAX_NUM_OF_ACTIVE_GOALS; i ++)
		{
			goalObj = activeGoalObjList[i];
			if (goalObj != null)
			{
				if (goalObj.IsComplete)
				{
					// Slot i is saved as active goal i + 1, as AddMissingGoals writes it.
					SaveData.ClearActiveGoal(i + 1, goalObj);
					
					activeGoalObjList[i] = null;
					// Stepping back re-checks slot i, which is now null and so skipped.
					--i;
					anyRemoved = true;
					
					ResearchManager.Instance.GoalsComplete(goalObj.ID);
				}
			}
		}
		
		if (anyRemoved)
		{
			AddMissingGoals();
		}
	}
	
	private void AddEnabledGoalType(GoalObject.GoalTypes goalType)
	{
		if (!enabledGoalTypes.ContainsKey((int)goalType))
		{
			enabledGoalTypes.Add((int)goalType, 1);
		}
		else
		{
			enabledGoalTypes[(int)goalType] ++;
		}
	}
	
	private void RemoveEnabledGoalType(GoalObject.GoalTypes goalType)
	{
		enabledGoalTypes[(int)goalType] --;
		if (enabledGoalTypes[(int)goalType] <= 0)
		{
			enabledGoalTypes.Remove((int)goalType);
		}
	}
	
	private void MarkGoalComplete(GoalObject goalObj)
	{
		goalObj.SetToComplete();
		// Completion is saved before the event fires, so listeners see a saved goal.
		SaveData.SetGoalToComplete(goalObj.ID);
		
		// Drops this goal from the type count; when no other active incomplete goal shares the
		// type, later reports of it are ignored.
		RemoveEnabledGoalType(goalObj.Type);
		
		InventoryManager.Instance.EarnLogs(goalObj.Reward);
		
		if (GoalComplete != null && disableGoalEvent == false)
			GoalComplete(goalObj);
	}
	
	void OnDisable()
	{
	}
	
	#region Singleton
	private void OnDestroy()
	{
		DestroySingleton();
	}
	
	private void OnApplicationQuit()
	{
		DestroySingleton();
	}
	
	private void DestroySingleton()
	{
		// Only the live instance marks teardown; an older object destroyed later leaves the flag
		// alone.
		if (_instance == this)
		{
			isDestroyed = true;
			_instance = null;
		}
	}

	public static void ClearSingleton()
	{
		if (_instance != null)
		{
			// Destroy is deferred to the end of the frame, so the old object's OnDestroy runs
			// after the replacement is installed and does not set isDestroyed.
			Destroy(_instance.gameObject);
			_instance = null;
			
			CreateSingletonInternal();
		}
	}
	
	private static GoalManager _instance = null;
	public static GoalManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (GoalManager)FindObjectOfType(typeof(GoalManager));
			
			// Unity's bool conversion also treats a destroyed object as missing.
			if (!_instance && !isDestroyed)
			{
				CreateSingletonInternal();
			}
			
			return _instance;
		}
	}
	
	private static void CreateSingletonInternal()
	{
		GameObject obj = new GameObject();
		obj.name = "_GoalManager";
		_instance = obj.AddComponent<GoalManager>();
		// Keeps the manager and its goal state alive across scene loads.
		DontDestroyOnLoad(obj);
		
		isDestroyed = false;
	}
	
	public static bool DoesInstanceAlreadyExist()
	{
		return _instance != null;
	}
	
	public bool IsGoalCompleteNull()
	{
		return GoalComplete == null;
	}
	#endregion
	
}
