/*
 * Turns toss-layout XML into game data. ParseGroupTossXML reads group definitions into
 * GroupTossObjects that hold TossObjects. ParseLevelXML walks a level's group and pause tags and
 * clones the matching definitions with their delays in level order, while GetTossesForWorld
 * gathers every group whose id starts with a level-name prefix. The remaining methods load the
 * level XMLs from resources and report which group ids levels use, which they never use, and which
 * levels use a given id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TossXMLParser
{
	public TossXMLParser()
	{
	}

	/// <summary>
	/// Returns clones in tag order, so the shared definitions in groups are not modified; a group
	/// whose id finds no match is skipped.
	/// </summary>
	public static List<GroupTossObject> ParseLevelXML(string levelXml, List<GroupTossObject> groups)
	{
		List<GroupTossObject> retObjList = new List<GroupTossObject>();

		TinyXmlReader reader = new TinyXmlReader(levelXml);
		string groupID;
		GroupTossObject groupObj;
		GroupTossObject clonedGroupObj;
		
		float groupDelay = 0.0f;
		float pauseDelay = 0.0f;

		while(reader.Read())
		{
			// Pause times add up and are folded into the next matched group: pauses of 1 and 0.5
			// before a group with delayTime 2 give that group 3.5.
			if (reader.tagName == "pause" && reader.isOpeningTag)
			{
				//get pause time;
				for (int i = 0; i < reader.attributes.Length; i ++)
				{
					if(reader.attributes[i] == "time")
					{
						// Invariant culture makes "1.5" parse the same under every device locale.
						pauseDelay += float.Parse (reader.attributeValues[i], CultureInfo.InvariantCulture);
					}
				}
			}
			else if(reader.tagName == "group" && reader.isOpeningTag)
			{
				groupID = string.Empty;
				groupObj = null;
				groupDelay = 0.0f;
				
				for (int i = 0; i < reader.attributes.Length; i ++)
				{
					if(reader.attributes[i] == "id")
					{
						groupID = reader.attributeValues[i];
					}
					else if(reader.attributes[i] == "delayTime")
					{
						groupDelay = float.Parse (reader.attributeValues[i], CultureInfo.InvariantCulture);
					}
				}
				
				if(groupID != string.Empty)
				{
					//find and get this toss obj group
					for (int i = 0; i < groups.Count; i ++)
					{
						if (groups[i].id == groupID)
						{
							groupObj = groups[i];
							break;
						}
					}
					
					if(groupObj != null)
					{
						//make copy of group toss
						clonedGroupObj = groupObj.Clone ();
						clonedGroupObj.delayTime = groupDelay + pauseDelay;
						pauseDelay = 0.0f;

						// A matched "empty" group still uses up the pending pause but is not
						// returned, so that pause time is dropped along with it.
						if (clonedGroupObj.id != "empty")
						{
							retObjList.Add (clonedGroupObj);
						}
					}
				}
				else
				{
					//bad XML read!
				}
			}
			
		}

		//for if we only got a pause time at the end of the level.
		if (pauseDelay != 0.0f)
		{
			// A pause left after the last group becomes a bare GroupTossObject that carries only
			// the delay.
			GroupTossObject pauseObj = new GroupTossObject();
			pauseObj.delayTime = pauseDelay;
			
			pauseDelay = 0.0f;

			retObjList.Add(pauseObj);
		}

		return retObjList;
	}

	public static List<GroupTossObject> GetTossesForWorld(string levelName, List<GroupTossObject> groups)
	{
		List<GroupTossObject> retObjList = new List<GroupTossObject>();

		GroupTossObject cloneObj;
		// The prefix is everything before the first "L": a level name "W2L5" gives "W2", which
		// matches group ids such as "W2G1".
		string lvlPartialName = levelName.Substring(0, levelName.IndexOf("L"));
		for (int i = 0; i < groups.Count; i++)
		{
			string groupID = groups[i].id;

			if (groupID.StartsWith(lvlPartialName))
			{
				bool shouldAdd = true;
				// Skips ids already taken, so duplicate definitions yield one clone each, with a
				// fixed 1.5 s delay.
				for (int g = 0; g < retObjList.Count; g++)
				{
					if (retObjList[g].id == groupID)
					{
						shouldAdd = false;
						break;
					}
				}

				if (shouldAdd)
				{
					cloneObj = groups[i].Clone();
					cloneObj.delayTime = 1.5f;

					retObjList.Add(cloneObj);
				}
			}
		}

		return retObjList;
	}
	
	public static List<GroupTossObject> ParseGroupTossXML(string xml) {
		
		List<GroupTossObject> groupTossObjList = new List<GroupTossObject>();
		
		TinyXmlReader reader = new TinyXmlReader(xml);
		
		string groupID = string.Empty;
		
		while(reader.Read()) {
			
			if (reader.tagName == "group" && reader.isOpeningTag) {
				
				groupID = string.Empty;
				
				for (int i = 0; i < reader.attributes.Length; i ++) {
					if(reader.attributes[i] == "id") {
						groupID = reader.attributeValues[i];
					}
				}
				
				// A group tag with no id attribute still produces a group, with an empty id.
				GroupTossObject groupTossObj = new GroupTossObject ();
				groupTossObj.id = groupID;
				groupTossObj.tossObjList = new List<TossObject>();

				// Reads onward while Read("group") returns true and takes each toss tag it meets
				// as part of this group.
				while (reader.Read("group")) {
					if (reader.tagName == "toss" && reader.isOpeningTag) {
						groupTossObj.tossObjList.Add (ParseTossObjFromReader (reader));
					}
				}
				groupTossObjList.Add (groupTossObj);
			}
		}

		return groupTossObjList;
	}

	/// <summary>
	/// Reads the attributes of the current toss tag. An attribute left out keeps the default set
	/// below, and unknown names are ignored.
	/// </summary>
	private static TossObject ParseTossObjFromReader(TinyXmlReader reader) {

		TossObject tossObj;

		int itemID = 0;
		float launchPos = 180.0f;
		float startingItemAngle = 0.0f;
		float launchAngle = 90.0f;
		float launchForce = 0.0f;
		float launchTorque = 0.0f;
		float timeDelay = 0.0f;
		int multiCutCount = 0;
		float percentGravity = 1.0f;
		int animationIndex = -1;
		int specialIndex = 0;
		
		string attrName = string.Empty;
		string attrValue = string.Empty;
		
		for (int i = 0; i < reader.attributes.Length; i ++) {
			attrName = reader.attributes[i];
			attrValue = reader.attributeValues[i];
			
			if (attrName == "itemID") {
				itemID = int.Parse (attrValue);
			} else if (attrName == "launchPos") {
				launchPos = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "startingItemAngle") {
				startingItemAngle = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "launchAngle") {
				launchAngle = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "launchForce") {
				launchForce = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "launchTorque") {
				launchTorque = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "timeDelay") {
				timeDelay = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "multiCutCount") {
				multiCutCount = int.Parse (attrValue);
			} else if (attrName == "percentGravity") {
				percentGravity = float.Parse (attrValue, CultureInfo.InvariantCulture);
			} else if (attrName == "animationIndex") {
				animationIndex = int.Parse (attrValue);
			} else if (attrName == "specialIndex") {
				specialIndex = int.Parse (attrValue);
			}
		}
		
		tossObj = new TossObject (itemID, launchPos, startingItemAngle, launchAngle,	launchForce, launchTorque, timeDelay);
		
		// Only a positive count is passed on, so 0 or a missing attribute leaves the TossObject's
		// own value.
		if(multiCutCount > 0) {
			tossObj.MultiCutCount = multiCutCount;
		}
		
		tossObj.PercentGravity = percentGravity;
		tossObj.AnimationIndex = animationIndex;
		tossObj.SpecialIndex = specialIndex;

		return tossObj;
	}

	public static string[] AllUsedGroupsById()
	{
		List<string> listOfAllUsedGroups = new List<string> ();

		TextAsset[] allLevelXMLs = ResourceLoader.LoadAllXMLFromResources("LevelXMLs");
		// The Groups file holds the definitions; it is parsed once here and skipped in the level
		// loop below.
		List<GroupTossObject> allGroups = TossXMLParser.ParseGroupTossXML(ResourceLoader.LoadXMLFromResources("Groups", "LevelXMLs"));

		foreach (TextAsset levelXML in allLevelXMLs)
		{
			if (levelXML.name != "Groups")
			{
				// ParseLevelXML already drops "empty" groups, so they never count as used.
				List<GroupTossObject> groupsUsed = TossXMLParser.ParseLevelXML(levelXML.text, allGroups);

				foreach (GroupTossObject groupTossObj in groupsUsed)
				{
					// Lists each id once, in the order it is first met.
					if (!listOfAllUsedGroups.Contains(groupTossObj.id))
					{
						listOfAllUsedGroups.Add(groupTossObj.id);
					}
				}
			}
		}

		return listOfAllUsedGroups.ToArray();
	}

	public static string[] AllUnusedGroupsById()
	{
		List<string> listOfAllUnusedGroups = new List<string>();

		// Rebuilds the used list, which loads and parses every level file again.
		string[] allUsedGroups = TossXMLParser.AllUsedGroupsById();
		List<string> allUsedGroupsList = new List<string>(allUsedGroups);
		List<GroupTossObject> allGroups = TossXMLParser.ParseGroupTossXML(ResourceLoader.LoadXMLFromResources ("Groups", "LevelXMLs"));

		foreach (GroupTossObject group in allGroups)
		{
			if (!allUsedGroupsList.Contains(group.id))
			{
				listOfAllUnusedGroups.Add(group.id);
			}
		}

		return listOfAllUnusedGroups.ToArray();
	}

	public static string[] ListAllLevelsContainingGroupID(string groupID, List<GroupTossObject> groupTossObjList)
	{
		List<string> levelsUsingThisGroupIDList = new List<string>();

		TextAsset[] allLevelXMLs = ResourceLoader.LoadAllXMLFromResources("LevelXMLs");

		foreach (TextAsset levelXML in allLevelXMLs)
		{
			if (levelXML.name != "Groups")
			{
				List<GroupTossObject> groupsUsed = TossXMLParser.ParseLevelXML(levelXML.text, groupTossObjList);

				foreach (GroupTossObject groupTossObj in groupsUsed)
				{
					if (groupTossObj.id == groupID)
					{
						levelsUsingThisGroupIDList.Add(levelXML.name);
						// Stops at the first match, so each level name appears at most once.
						break;
					}
				}
			}
		}

		return levelsUsingThisGroupIDList.ToArray();
	}
}
