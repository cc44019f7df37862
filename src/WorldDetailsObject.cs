/*
 * Holds one world's number, name, required stars and level list. It looks up a level by number,
 * returning the first match or null, and sums the stars of every level. Each method loops over
 * LevelDetailsObjList, so that list must not be null.
 */
using System.Collections.Generic;

public class WorldDetailsObject
{
	public int WorldNum { get; private set; }
	public string WorldName { get; private set; }
	public int RequiredStars { get; private set; }
	public List<LevelDetailsObject> LevelDetailsObjList { get; set; }
	
	public WorldDetailsObject(int worldNum, string worldName, int starsRequired, List<LevelDetailsObject> levelDetailsObjList)
	{
		WorldNum = worldNum;
		WorldName = worldName;
		RequiredStars = starsRequired;
		LevelDetailsObjList = levelDetailsObjList;
	}

	public override string ToString ()
	{
		string returnString = "World Num:"+WorldNum+"\n";
		foreach(LevelDetailsObject levelDetailsObj in LevelDetailsObjList )
		{
			returnString += levelDetailsObj.ToString() + "\n";
		}
		return returnString;
	}
	
	public LevelDetailsObject GetLevelDetailsObj( int levelNum )
	{
		LevelDetailsObject returnLevelDetailObj = null;
		foreach(LevelDetailsObject levelDetailsObj in LevelDetailsObjList )
		{
			if( levelDetailsObj.LevelNum == levelNum)
			{
				returnLevelDetailObj = levelDetailsObj;
				break;
			}
		}
		return returnLevelDetailObj;
	}
	
	public int GetTotalStarCount()
	{
		int starCount = 0;
		foreach(LevelDetailsObject levelDetailsObj in LevelDetailsObjList )
		{
			starCount +=   levelDetailsObj.GetTotalStarCount();
		}
	
		return starCount;
	}
	
	public void RefreshAllAwardStatuses()
	{
		foreach(LevelDetailsObject levelDetailsObj in LevelDetailsObjList )
		{
			levelDetailsObj.RefreshAwardStatuses();
		}
	}
}
