/*
 * Holds one goal's fixed definition (id, name, type, target value, level limits, reward) plus its
 * changing progress and completion flag. It is built either from parsed values or from a
 * pipe-separated string, and SerializeToPipeList writes that string back in the same field order.
 * Both constructors assign the fixed fields first and then call DefaultModifiables, so progress
 * starts at zero and the goal starts incomplete. IsValidLevel checks whether a given level counts
 * toward the goal.
 */
using UnityEngine;

using System;
using System.Text.RegularExpressions;

public class GoalObject
{
	#region Public Enums and Constants
	public enum GoalTypes
	{
		None = 0,
		Success,
		Failure,
		Combos,
		NoMoreThanMissesFailures,
		MissAll,
		StraightShot,
		MapleShot,
		Syrup,
		TotalBeards,
		BlackBeardAndHourglassBeard,
		BlackBeardAndDevilBeard,
		BlackBeardAndMultiBeard,
		TimeFreezeLogLastMoment,
		SplitNoLogsWithExplosion,
		SplitAllLogsWithOnlyExplosion,
		StraightShotUsingASpinner,
	}
	public enum TotalTypes
	{
		Group = 0,
		Level,
		Game,
	}
	#endregion

	#region Local Variables
	private int currentValue;
	#endregion

	#region Constructor
    public GoalObject(int id, string name, GoalTypes type, TotalTypes totalType,
		int goalValue, int tossableItemType, string customVar, WorldLevel levelUnlock,
		WorldLevel[] specificLevelList, int reward)
	{
		this.ID = id;
		this.Name = name;
		this.Type = type;
		this.TotalType = totalType;
		this.GoalValue = goalValue;
		this.TossableItemType = tossableItemType;
		this.CustomVar = customVar;
		this.LevelUnlock = levelUnlock;
		this.SpecificLevelList = specificLevelList;
		this.Reward = reward;

		this.DefaultModifiables();
	}
    public GoalObject(string pipeString)
    {
		// Fields follow SerializeToPipeList's order, index 0 to 9; a string with fewer than nine
		// fields throws when a missing index is read.
		string[] fields = pipeString.Split('|');
		this.ID = int.Parse(fields[0]);
		this.Name = fields[1];
		this.Type = (GoalTypes)int.Parse(fields[2]);
		this.TotalType = (TotalTypes)int.Parse(fields[3]);
		this.GoalValue = int.Parse(fields[4]);
		this.TossableItemType = int.Parse(fields[5]);
		this.CustomVar = fields[6];
		this.LevelUnlock = new WorldLevel(fields[7]);
		// An empty field 8 leaves SpecificLevelList null, which IsValidLevel treats as every level
		// allowed.
		if(fields[8] != string.Empty)
			this.SpecificLevelList = WorldLevel.ParseWLListStr(fields[8]);
		// Reward is optional: a string with exactly nine fields gets Reward 0.
		if(fields.Length > 9)
			this.Reward = int.Parse(fields[9]);
		else
			this.Reward = 0;

		this.DefaultModifiables();
	}
	#endregion

	#region Static Variables ("Parameters")
	//Constants
	public int ID
	{
		get;
		private set;
	}
	public string Name
	{
		get;
		private set;
	}
	public GoalTypes Type
	{
		get;
		private set;
	}
	public TotalTypes TotalType
	{
		get;
		private set;
    }
	public int GoalValue
	{
		get;
		private set;
	}
	public int TossableItemType
	{
		get;
		private set;
	}
	public WorldLevel LevelUnlock
	{
		get;
		private set;
	}
	public WorldLevel[] SpecificLevelList
	{
		get;
		private set;
	}
	public int Reward
	{
		get;
		private set;
	}
	public string CustomVar
	{
		get;
		private set;
    }
    public string NameSingleLine
    {
        get
        {
            // Name may hold line breaks; this gives a one-line form with each break replaced by a
            // space.
            return this.Name.Replace("\n", " ");
        }
    }

	//Goal Complete Flag
	public bool IsComplete
	{
		get;
		private set;
    }

	//Current Value
	public int CurrentValue
	{
		get
		{
			return currentValue;
		}
		// Only the upper bound is enforced: with GoalValue 5, setting 8 stores 5, while any value
		// at or below 5, negatives included, is kept as given. GoalValue must already be assigned
		// when this runs, which is why the constructors call DefaultModifiables last.
		set
		{
			currentValue = value;
			if(currentValue > GoalValue)
				currentValue = GoalValue;
		}
	}
	#endregion

	#region Private Functions
	private void DefaultModifiables()
	{
		this.IsComplete = false;
		this.CurrentValue = 0;
    }
	#endregion

	#region Public Functions
	/// <summary>
	/// Completion only goes one way; nothing but the constructors sets IsComplete back to false.
	/// </summary>
	public void SetToComplete()
	{
		this.IsComplete = true;
    }
	public string SerializeToPipeList()
	{
		return ID + "|" + Name + "|" + (int)Type + "|" + (int)TotalType + "|" + GoalValue + "|" + TossableItemType + "|" + CustomVar
			+ "|" + LevelUnlock.ToString() + "|" + WorldLevel.WLListToStr(SpecificLevelList) + "|" + Reward;
	}

	private int BoolToInt(bool val)
    {
		return val ? 1 : 0;
    }
	private bool IntToBool(int val)
	{
		return val == 1;
    }
	private bool StringToBool(string val)
	{
		return (val == "1" || val.ToLower() == "true");
    }
    #endregion

    #region Overrides
    public override string ToString()
    {
        return SerializeToPipeList();
    }
    #endregion

    #region User Functions
    /// <summary>
    /// Returns true when SpecificLevelList is null, or when any entry compares equal (CompareTo
    /// returns 0) to the given level; an empty list accepts no level.
    /// </summary>
    public bool IsValidLevel(WorldLevel level)
    {
		bool valid = false;

        if (SpecificLevelList != null)
        {
            foreach (WorldLevel testLevel in SpecificLevelList)
            {
                if (testLevel.CompareTo(level) == 0)
                    valid = true;
            }
        }
        else
            valid = true;

        return valid;
    }
    #endregion
}
