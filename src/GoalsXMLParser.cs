/*
 * Builds GoalObjects from every opening goal tag read by TinyXmlReader, filling each field from
 * the tag's attributes over fixed defaults, then restores saved completion and progress from
 * SaveData. Goals are dropped when already complete (if asked) or when their ID appears in the
 * discard list, and the rest are returned in document order.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GoalsXMLParser
{
	#region Variables
	/***
	 * Maps the "totalType" attribute text onto the GoalObject.TotalTypes values
	 * */
	private static Dictionary<string, int> dictGoalTotalType = new Dictionary<string, int>()
		{
			{ "level", (int)GoalObject.TotalTypes.Level },
			{ "group", (int)GoalObject.TotalTypes.Group },
			{ "game", (int)GoalObject.TotalTypes.Game },
		};
	#endregion
	#region Constructor
	public GoalsXMLParser()
	{
	}
	#endregion
	#region Static Funcitons
	public static List<GoalObject> ParseGoalsXML(string xml, bool notCompletedOnly)
	{
		// With no discard list only the completion filter applies.
		return ParseGoalsXML(xml, notCompletedOnly, null);
    }
	public static List<GoalObject> ParseGoalsXML(string xml, bool notCompletedOnly, List<GoalObject> discardList)
	{
		List<GoalObject> goalList = new List<GoalObject>();
		
		// Parse goal info
		TinyXmlReader reader = new TinyXmlReader(xml);
		while(reader .Read())
        {
			if (reader.tagName == "goal" && reader.isOpeningTag)
            {
				string attribute, value;

				// Defaults for absent attributes: id -1, type None, total Game, value 1, no level
				// list, reward 0.
				int id = -1;
				string name = string.Empty;
				GoalObject.GoalTypes type = GoalObject.GoalTypes.None;
				GoalObject.TotalTypes totalType = GoalObject.TotalTypes.Game;
				int goalValue = 1;
				int tossableItemType = 0;

				string customVar = string.Empty;

				WorldLevel levelUnlock = new WorldLevel(string.Empty);
				WorldLevel[] specificLevelList = null;
				int reward = 0;
				
				GoalObject goal ;

				bool completedCheck = true;

				for(int i = 0; i < reader.attributes.Length; ++i)
				{
					attribute = reader.attributes[i];
					value = reader.attributeValues[i];
					// Unknown attribute names fall to default and are ignored; numeric attributes
					// throw if their text is not an integer.
					switch(attribute)
					{
					case "id":
						id = int.Parse(value);
						break;
					case "name":
						name = value;
						break;
					case "type":
						type = (GoalObject.GoalTypes)int.Parse(value);
						break;
					case "totalType":
						totalType = (GoalObject.TotalTypes)int.Parse(value);
						break;
					case "value":
						goalValue = int.Parse(value);
						break;
					case "tossableItemType":
						tossableItemType = int.Parse(value);
						break;
					case "customVar":
						customVar = value;
						break;
					case "levelUnlock":
						levelUnlock = new WorldLevel(value.Trim());
						break;
					case "levelSpecfic":
						// An empty levelSpecfic leaves the list null, so the goal counts on every
						// level.
						if (value != string.Empty)
							specificLevelList = WorldLevel.ParseWLListStr(value.Trim());
						break;
					case "reward":
						reward = int.Parse(value);
						break;
					default:
						break;
					}
                }
				// The [value] token becomes the absolute goal value, so value -3 turns "Miss
				// [value]" into "Miss 3"; then each literal backslash-n pair becomes a real line
				// break.
				name = name.Replace("[value]", string.Empty + Mathf.Abs(goalValue));
				name = name.Replace("\\n", "\n");
				goal = new GoalObject(id, name, type, totalType, goalValue, tossableItemType, customVar, levelUnlock, specificLevelList, reward);

				if(SaveData.GetGoalComplete(goal.ID))
				{
					goal.SetToComplete();
				}
				goal.CurrentValue = SaveData.GetGoalCurrentValue(goal);			//NOTE: Need to have const value set to properly calculate

				if(notCompletedOnly && goal.IsComplete)
					completedCheck = false;
                
				// The discard check runs only for goals that passed the completion filter and
				// stops at the first matching ID.
				if(completedCheck && discardList != null)
                {
					foreach(GoalObject discarded in discardList)
					{
						if(discarded.ID == goal.ID)
                        {
							completedCheck = false;
							break;
                        }
                    }
                }
				
				if(completedCheck)
					goalList.Add(goal);
            }
        }

		return goalList;
	}
	#endregion
}
