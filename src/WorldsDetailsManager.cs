/*
 * Static helpers over a per-world cache held in GlobalStorage: each world's details are parsed
 * from an XML resource on first request and reused afterwards. The navigation methods step between
 * levels across world boundaries. The bulk unlock methods write save data and then empty the cache
 * so later reads reparse. The unlock and star queries aggregate over all worlds.
 */
using UnityEngine;


public class WorldsDetailsManager {
	public const int NUM_OF_WORLDS = 4;
	
	public static WorldDetailsObject GetWorldDetailsObj(int worldNum) {
		
		// worldNum is 1-based and maps to slot worldNum-1. A null slot triggers parsing, so the
		// first call after ClearLevelData rereads the XML.
		if(GlobalStorage.Instance.worldDetailsList[worldNum-1] == null)
			GlobalStorage.Instance.worldDetailsList[worldNum-1] = LevelDetailsXMLParser.ParseLevelDetailsXML(
				ResourceLoader.LoadXMLFromResources("LevelDetailsWorld" + worldNum, "LevelDetailsXML"),
				worldNum);
		
		return GlobalStorage.Instance.worldDetailsList[worldNum-1];
	}
	
	public static LevelDetailsObject GetLevelDetailsObj(WorldLevel worldLevel) {
		return GetWorldDetailsObj(worldLevel.worldNum).GetLevelDetailsObj(worldLevel.levelNum);
	}
	
	
	public static WorldDetailsObject[] GetAllWorldDetailObjs() {

		// Loading every world first ensures that no slot in the returned array is left null.
		for(int i=0; i<NUM_OF_WORLDS; i++) {
			GetWorldDetailsObj(i+1);
		}
		return GlobalStorage.Instance.worldDetailsList;
	}
	
	
	public static WorldLevel GetPrevLevel(WorldLevel worldLevel) {
		
		// A null input yields world 1, level 1.
		WorldLevel prevWorldLevel = new WorldLevel(1,1);
		
		if(!(worldLevel.IsNull())) {
			prevWorldLevel.worldNum = worldLevel.worldNum;
			prevWorldLevel.levelNum = worldLevel.levelNum-1;
			
			if(prevWorldLevel.levelNum <= 0) {
				prevWorldLevel.worldNum--;
				
				if(prevWorldLevel.worldNum <= 0) {
					prevWorldLevel.worldNum = 1;
					prevWorldLevel.levelNum = 1;
				}
				else {
					// Stepping back from level 1 lands on the previous world's Count-1; for
					// example, a list of 10 gives level 9. From world 1, level 1, the result stays
					// 1-1.
					prevWorldLevel.levelNum = GetWorldDetailsObj(prevWorldLevel.worldNum).LevelDetailsObjList.Count-1;
				}
			}
		}
		
		return prevWorldLevel;
	}
	
	public static WorldLevel GetNextLevel(WorldLevel worldLevel) {
		WorldLevel nextWorldLevel = new WorldLevel(1,1);
		
		if(!(worldLevel.IsNull())) {
			nextWorldLevel.worldNum = worldLevel.worldNum;
			nextWorldLevel.levelNum = worldLevel.levelNum+1;
			
			// Levels run from 1 to Count-1. Past that point the result moves to level 1 of the
			// next world, or, on the last world, steps back so the final level is returned
			// unchanged.
			if(nextWorldLevel.levelNum > GetWorldDetailsObj(nextWorldLevel.worldNum).LevelDetailsObjList.Count-1) {
				if(nextWorldLevel.worldNum + 1 > NUM_OF_WORLDS) {
					nextWorldLevel.levelNum--;
				}
				else {
					nextWorldLevel.worldNum++;
					nextWorldLevel.levelNum = 1;
				}
			}
		}
		
		return nextWorldLevel;
	}
	

	public static void UnlockAllLevels() {
		WorldDetailsObject[] worldDetailsObjList = WorldsDetailsManager.GetAllWorldDetailObjs();
		WorldDetailsObject lastWorldDetails = worldDetailsObjList[worldDetailsObjList.Length-1];
		LevelDetailsObject lastLevelDetailsOfLastWorld = lastWorldDetails.LevelDetailsObjList[lastWorldDetails.LevelDetailsObjList.Count-1];
		
		SaveData.SetHighestLevelCompleted(lastLevelDetailsOfLastWorld.WorldLevel);
		
		// Marks storyboards 1 through 5 as watched.
		for(int i=1; i<=5; i++) {
			SaveData.SetStoryboardAsWatched(i);		
		}
		
		ClearLevelData();
	}
	
	
	public static void BeatAllLevels() {
		// Sets world 3, level 9 as the highest completed and a record of 1000 for worlds 1 to 3,
		// levels 1 to 9, independent of NUM_OF_WORLDS.
		SaveData.SetHighestLevelCompleted(new WorldLevel(3,9));
		
		for(int world=1; world <= 3; world++) {
			for(int level=1; level <= 9; level++) {
				SaveData.SetRecordLogSplitByWorldLevel(new WorldLevel(world,level), 1000);
			}
		}
		
		ClearLevelData();
	}
	
	
	private static void ClearLevelData() {
		// Clear all the level data so that the next time they get info, it's the new and updated data
		for(int i=0; i<NUM_OF_WORLDS; i++) {
			GlobalStorage.Instance.worldDetailsList[i] = null;
		}
	}
	

	public static void ClearAllData() {
		GlobalStorage.ClearSingleton();
	}
	
	
	public static int GetTotalStarCount() {
		int totalStarCount = 0;
		WorldDetailsObject[] worldDetailsObjList = GetAllWorldDetailObjs();
		
		foreach(WorldDetailsObject worldDetailsObj in worldDetailsObjList) {
			totalStarCount += worldDetailsObj.GetTotalStarCount();
		}
		
		return totalStarCount;
	}
	
	
	public static bool IsWorldUnlocked(int worldNum) {
		WorldDetailsObject worldDetailsObj = GetWorldDetailsObj(worldNum);
		// Both conditions must hold. The level after the highest completed must compare at or
		// above level 0 of this world, and the star total across all worlds must meet this world's
		// requirement.
		bool hasReachedWorldLevelReq = GetNextLevel(GlobalStorage.Instance.HighestLevelCompleted) >= new WorldLevel(worldNum,0);
		bool hasEnoughStars = GetTotalStarCount() >= worldDetailsObj.RequiredStars;
		
		return hasReachedWorldLevelReq && hasEnoughStars;
	}
	
	public static int GetStarsRequiredForWorld(int worldNum) {
		WorldDetailsObject worldDetailsObj = GetWorldDetailsObj(worldNum);
		
		return worldDetailsObj.RequiredStars;
	}
	
	
	public static void RefreshAllAwardStatuses() {
		
		// Parses any world not yet cached before refreshing it.
		for(int i=1; i <= NUM_OF_WORLDS; i++) {
			WorldDetailsObject worldDetailsObj = GetWorldDetailsObj(i);
			worldDetailsObj.RefreshAllAwardStatuses();
		}
	}
}
