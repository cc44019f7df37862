/*
 * Collects per-group and per-level gameplay tallies and turns them into progress on GoalManager's
 * active goals. GroupStart installs a group's toss objects and clears inventory use and shot
 * counters. The game then reports shots, animal hits and consumed inventory through the small
 * recording methods. GroupEnd scans cut results and inventory use to advance Success, Failure,
 * MissAll, Syrup and shot goals. LevelStart resets the level counters and takes a snapshot of
 * beards, and LevelEnd turns log and beard results into goal progress before asking GoalManager to
 * save. All state is static and shared by every caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GamePlayStats
{
	/// <summary>
	/// Toss objects of the current group; null until the first GroupStart, and GroupEnd and
	/// NumberOfUnsuccessfulCutsThisGroup skip their work while it is null.
	/// </summary>
	public static List<TossObject> currTossObjList;
	
	private static int groupStraightShotCount = 0;
	private static int groupMapleShotCount = 0;
	
	private static Dictionary<int, int> inventoryUse = new Dictionary<int, int>(); // this may be useful for goal count stuff
	/// <summary>
	/// Beard types with a positive use count, copied from inventoryUse at LevelStart; LevelEnd
	/// reads its key count and specific keys.
	/// </summary>
	private static Dictionary<int, int> beardsThisLevel = new Dictionary<int, int>();
	
	/// <summary>
	/// These accumulate over every GroupEnd of a level and are zeroed only by LevelStart.
	/// </summary>
	private static int levelLogsTotal = 0;
	private static int levelLogsSuccess = 0;
	private static int levelLogsFailed = 0;
	
	private static int numOfSyrupsUsedThisLevel = 0;
	private static int numOfAnimalHitThisLevel = 0;
	
	public static int NumOfAnimalHitThisLevel
	{
		get	{	return numOfAnimalHitThisLevel;	}
	}
	
	public static int NumOfSyrupsUsedThisLevel
	{
		get	{	return numOfSyrupsUsedThisLevel;	}
	}
	
	public static int LevelLogsSuccess
	{
		get { return levelLogsSuccess; }
	}
	
	public static void Setup(int totalTossItemCount)
	{
	}
	
	/// <summary>
	/// Must run before the level's first group, since it zeroes non-accumulative goal progress and
	/// the level counters and then takes the beard snapshot.
	/// </summary>
	public static void LevelStart()
	{
		GoalManager.Instance.ClearNotAccumulativeProgress();
		
		beardsThisLevel.Clear();
		
		levelLogsTotal = 0;
		levelLogsSuccess = 0;
		levelLogsFailed = 0;
		
		numOfSyrupsUsedThisLevel = 0;
		numOfAnimalHitThisLevel = 0;
		
		SetAllActiveBeards();
	}
	
	/// <summary>
	/// Reads inventoryUse as it stands when LevelStart runs; GroupStart clears it, so only beards
	/// consumed since the last GroupStart are seen.
	/// </summary>
	private static void SetAllActiveBeards()
	{
		foreach (KeyValuePair<int, int> kvp in inventoryUse)
		{
			if (InventoryManager.GetInventoryGroupTypeByInventoryType((InventoryType)kvp.Key) == InventoryGroupType.Beards)
			{
				// Add cannot meet a duplicate key, because beardsThisLevel was just cleared and
				// inventoryUse keys are unique.
				if (kvp.Value > 0)	beardsThisLevel.Add(kvp.Key, kvp.Value);
			}
		}
	}
	
	/// <summary>
	/// The list is stored by reference, and inventory and shot tallies restart here, so they are
	/// per group while log counters carry through the level.
	/// </summary>
	public static void GroupStart(List<TossObject> newTossObjList)
	{
		currTossObjList = newTossObjList;
		inventoryUse.Clear();
		groupStraightShotCount = 0;
		groupMapleShotCount = 0;
	}
	
	/// <summary>
	/// Call after the group's cut statuses are final; the list is read once for the level log
	/// counters and again for goal progress.
	/// </summary>
	public static void GroupEnd()
	{
		if (currTossObjList == null)	{	return;	}
		
		foreach (TossObject tossObj in currTossObjList)
		{
			// increment the log cut stats
			if ((tossObj.TossableItemType & (int)TossableItem.TossableItemTypes.Log) != 0)
			{
				levelLogsTotal ++;
				
				// A log whose status is None still counts toward levelLogsTotal but toward neither
				// success nor failure.
				if (tossObj.CutStatus == TossObject.CutStatuses.Success)
				{
					levelLogsSuccess ++;
				}
				else if (tossObj.CutStatus == TossObject.CutStatuses.Failure)
				{
					levelLogsFailed ++;
				}
			}
		}
		
		// The log counters above are still updated when either manager is missing; only goal
		// progress is skipped.
		if (GoalManager.Instance == null || GlobalStorage.Instance == null)	{	return;	}
		
		int tossableType;
		GoalObject goalObj;
		int count;
		
		for (int i = 0; i < GoalManager.Instance.activeGoalObjList.Length; i++)
		{
			goalObj = GoalManager.Instance.activeGoalObjList[i];
			count = 0;
			
			if (goalObj == null || goalObj.IsComplete)	{	continue;	}
			// With no active level details, level validity is not checked and the goal stays
			// eligible.
			if (GlobalStorage.Instance.ActiveLevelDetailsObject != null && !goalObj.IsValidLevel(GlobalStorage.Instance.ActiveLevelDetailsObject.getWorldLevel()))	{	continue;	}
				
			// Counts objects whose cut status matches the goal type and whose type bits overlap
			// the goal's mask; a mask of 0 is skipped.
			if (goalObj.Type == GoalObject.GoalTypes.Success || goalObj.Type == GoalObject.GoalTypes.Failure)
			{
				tossableType = goalObj.TossableItemType;
				if (tossableType != 0)
				{
					// logs
					foreach (TossObject tossObj in currTossObjList)
					{
						if (goalObj.Type == GoalObject.GoalTypes.Success && tossObj.CutStatus == TossObject.CutStatuses.Success ||
							goalObj.Type == GoalObject.GoalTypes.Failure && tossObj.CutStatus == TossObject.CutStatuses.Failure)
						{
							if ((tossableType & tossObj.TossableItemType) != 0)
							{
								// An empty CustomVar counts every match; otherwise it is parsed as
								// an integer item index, so "2" counts only objects with ItemIndex
								// 2.
								if (goalObj.CustomVar == string.Empty)	{	count ++;	}
								else if (tossObj.ItemIndex == int.Parse(goalObj.CustomVar))	{	count ++;	}
							}
						}
					}
					
					if (count > 0)
					{
						// Goal numbers are one-based, so slot i is passed as i+1.
						GoalManager.Instance.GoalSpecificAmountAdditive(i+1, count);
					}
				}
			}
			else if (goalObj.Type == GoalObject.GoalTypes.MissAll)
			{
				tossableType = goalObj.TossableItemType;
				if (tossableType != 0)
				{
					// logs
					foreach (TossObject tossObj in currTossObjList)
					{
						// Any cut status other than None, success or failure, counts, so the goal
						// holds only if no matching object was cut at all.
						if ((tossableType & tossObj.TossableItemType) != 0 && tossObj.CutStatus != TossObject.CutStatuses.None)
						{
							count ++;
						}
					}
					
					if (count == 0)
					{
						// GoalTypeAchieved reports an amount of 1 to every active MissAll goal,
						// not only this slot.
						if (goalObj.TotalType == GoalObject.TotalTypes.Game)	{	GoalManager.Instance.GoalTypeAchieved(GoalObject.GoalTypes.MissAll);	}
					}
				}
			}
			else if (goalObj.Type == GoalObject.GoalTypes.Syrup)
			{
				// A non-negative value names one inventory type key; a negative value means any
				// item in the Syrups group.
				if (goalObj.TossableItemType >= 0)
				{
					// specific syrup
					if (inventoryUse.ContainsKey(goalObj.TossableItemType))
					{
						count = inventoryUse[goalObj.TossableItemType];
						
						if (count > 0)
						{
							GoalManager.Instance.GoalSpecificAmountAdditive(i+1, count);
						}
					}
				}
				else
				{
					// any syrup
					foreach (KeyValuePair<int, int> kvp in inventoryUse)
					{
						// Sums uses across syrup types; two uses of one syrup and one of another
						// give 3.
						if (InventoryManager.GetInventoryGroupTypeByInventoryType((InventoryType)kvp.Key) == InventoryGroupType.Syrups)
						{
							count += kvp.Value;
						}
					}
					
					if (count > 0)
					{
						GoalManager.Instance.GoalSpecificAmountAdditive(i+1, count);
					}
				}
			}
		}
		
		if (groupStraightShotCount > 0)
		{
			GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.StraightShot, groupStraightShotCount);
		}
		if (groupMapleShotCount > 0)
		{
			GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.MapleShot, groupMapleShotCount);
		}
	}
	
	// wasSuccess : enough success cuts to level have been reached.
	public static void LevelEnd(bool wasSuccess)
	{
		// goal completion events are not raised while the level's results are tallied
		GoalManager.disableGoalEvent = true;
		
		if (wasSuccess)
		{
			if (levelLogsTotal > 0)
			{
				// The amount is minus the logs not cut successfully; 10 logs with 8 successes pass
				// -2, completing the goal only if its GoalValue is -2 or lower.
				GoalManager.Instance.GoalTypeAmount(GoalObject.GoalTypes.NoMoreThanMissesFailures, -(levelLogsTotal - levelLogsSuccess));
			}
			
			// Counts distinct beard types, not uses: one beard used three times gives 1.
			int beardCount = beardsThisLevel.Count;
			if (beardCount > 0)
			{
				GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.TotalBeards, beardCount);
				
				ScoreManager.Singleton.ReportAchievement(Achievement.BeatLevel1Beard);
				
				if (beardCount >= 3)
				{
					ScoreManager.Singleton.ReportAchievement(Achievement.BeatLevel3Beards);
				}
			}
			
			if (beardsThisLevel.ContainsKey((int)InventoryType.BlackBeard))
			{
				if (beardsThisLevel.ContainsKey((int)InventoryType.HourglassBeard))
				{
					GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.BlackBeardAndHourglassBeard, 1);
				}
				if (beardsThisLevel.ContainsKey((int)InventoryType.DevilBeard))
				{
					GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.BlackBeardAndDevilBeard, 1);
				}
				if (beardsThisLevel.ContainsKey((int)InventoryType.MultiBeard))
				{
					GoalManager.Instance.GoalTypeAmountAdditive(GoalObject.GoalTypes.BlackBeardAndMultiBeard, 1);
				}
			}
		}
		
		GoalManager.Instance.SaveGoalsProgressAndClearNotAccumulative();
	}
	
	public static void AddAnotherStraightShot()	{	groupStraightShotCount ++;	}
	public static void AddAnotherMapleShot()	{	groupMapleShotCount ++;		}
	
	/// <summary>
	/// Adds the key on first use; syrups also bump the per-level counter, which GroupStart leaves
	/// alone.
	/// </summary>
	public static void InventoryConsumed(InventoryType invType)
	{
		if (inventoryUse.ContainsKey((int)invType))
		{
			inventoryUse[(int)invType]++;
		}
		else
		{
			inventoryUse.Add((int)invType, 1);
		}
		
		if (InventoryManager.GetInventoryGroupTypeByInventoryType(invType) == InventoryGroupType.Syrups)
		{
			numOfSyrupsUsedThisLevel ++;
		}
	}
	
	public static void RecordAnimalHit()
	{
		numOfAnimalHitThisLevel ++;
	}
	
	/// <summary>
	/// Animals count only on an explicit Failure, mushrooms never count, and any other uncut
	/// object, even with status None, counts.
	/// </summary>
	public static int NumberOfUnsuccessfulCutsThisGroup()
	{
		int count = 0;

		if (currTossObjList != null)
		{
			foreach (TossObject tossObj in currTossObjList)
			{
				if (tossObj.CutStatus != TossObject.CutStatuses.Success)
				{
					if ((tossObj.TossableItemType & (int)TossableItem.TossableItemTypes.Animal) != 0)
					{
						if (tossObj.CutStatus == TossObject.CutStatuses.Failure)	{	count ++;	}
					}
					else if ((tossObj.TossableItemType & (int)TossableItem.TossableItemTypes.Mushroom) == 0)
					{
						count ++;
					}
				}
			}
		}

		return count;
	}

	public static int NumberOfUnsuccessfulSpecificItemCutsThisGroup(TossableItem.TossableItemTypes tossItemType)
	{
		int count = 0;
		
		foreach (TossObject tossObj in currTossObjList)
		{
			if (tossObj.CutStatus != TossObject.CutStatuses.Success)
			{
				// The test is bitwise, so an object matches when it shares any bit with the
				// requested type.
				if ((tossObj.TossableItemType & (int)tossItemType) != 0)	{	count ++;	}
			}
		}

		return count;
	}
	
	public static int NumberOfSpecificItemsInThisGroup(TossableItem.TossableItemTypes tossItemType)
	{
		int count = 0;
		
		foreach (TossObject tossObj in currTossObjList)
		{
			if ((tossObj.TossableItemType & (int)tossItemType) != 0)	{	count ++;	}
		}
		
		return count;
	}
}
