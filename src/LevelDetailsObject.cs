using System;

/// <summary>
/// Holds one level's data and works out its medal from the saved high score and the award
/// thresholds.
/// </summary>
public class LevelDetailsObject
{
	/// <summary>
	/// Underlying values 0 to 4 are used as thresholds indices + 1 and as star counts.
	/// </summary>
	public enum AwardStatuses{ None = 0, Bronze, Silver, Gold, Plaidinum};
	
	public WorldLevel WorldLevel { get; private set; }
	public string Name {get; private set;}
	public string Description {get; private set;}
	public WeatherManager.WeatherType WeatherType { get; private set; }
	public string XMLFileName
	{
		get{ return this.WorldLevel.ToString(); }
	}
	public int Highscore {get; private set;}
	public AwardStatuses AwardStatus {get; private set;}
	public int AnimalID {get; private set;}
	public string AnimalName {get; private set;}
	public bool IsInfinite { get; private set; }
	
	public int WorldNum
	{
		get{ return this.WorldLevel.worldNum; }
	}
	public int LevelNum
	{
		get{ return this.WorldLevel.levelNum; }
	}

	private int[] awardThresholds;
	
	public LevelDetailsObject( WorldLevel worldLevel, string name, string description, 
				int[] awardThresholds, int animalID, string animalName, WeatherManager.WeatherType weatherType, bool infinite )
	{
		WorldLevel = worldLevel;
		Name = name;
		Description = description;
		// Set here as a default; the saved-score lookup below overwrites it.
		AwardStatus = AwardStatuses.None;	// no score earned yet, will be set after construction
		this.awardThresholds = awardThresholds;
		AnimalID = animalID;
		AnimalName = animalName;
		WeatherType = weatherType;
		IsInfinite = infinite;
		
		// retrieve earned score, store and fetch statuses
		int score = SaveData.GetRecordLogSplitByWorldLevel( worldLevel );
		SetHighscoreAndRetrieveAwardStatus( score );
	}
	
	public AwardStatuses SetHighscoreAndRetrieveAwardStatus( int score ) {
		Highscore = score;
		AwardStatus = GetAwardStatusFromScore( Highscore );
		
		return AwardStatus;
	}
	
	public void RefreshAwardStatuses()
	{
		AwardStatus = GetAwardStatusFromScore( Highscore );
	}
	
	private AwardStatuses GetAwardStatusFromScore( int score ) 
	{
		AwardStatuses status = AwardStatuses.None;
		
		if( score > 0 ) {
			// Thresholds are read in order and stop at the first one not met, so 3 of 4 met gives
			// Gold.
			for( int i = 0; i < awardThresholds.Length; i ++ ) {
				if( score >= awardThresholds[ i ]  ) 
				{
					status = (AwardStatuses)(i + 1);
				}
				else break;
			}
		}
		// With Plaidinum off, a score at that threshold is capped at Gold.
		if( status == AwardStatuses.Plaidinum && !GlobalStorage.Instance.IsPlaidinumEnabled ) status = AwardStatuses.Gold;
		
		return status;
	}
	
	public static AwardStatuses GetHighestPossibleMedal()
	{
		return (GlobalStorage.Instance.IsPlaidinumEnabled) ? AwardStatuses.Plaidinum : AwardStatuses.Gold;
	}
	
	/// <summary>
	/// Computes the award status from the stored highscore
	/// </summary>
	/// <returns>
	/// The current award status.
	/// </returns>
	public AwardStatuses GetCurrentAwardStatus()
	{
		return GetAwardStatusFromScore( Highscore );
	}
	
	public bool IsPassed() {
		return AwardStatus != AwardStatuses.None;
	}
	
	/// <summary>
	/// LevelDetailsObject to string.
	/// </summary>
	/// <returns>
	/// <c>LevelDetailsObject:</c> levelNum, name, description, highscore, awardStatus, awardThreshold1, awardThreshold2, awardThreshold3<c>;</c> illustrating the object in csv format
	/// </returns>
	public override string ToString ()
	{
		string str = string.Empty;
		
		str = str + "World:" + WorldNum + ", Level:" + LevelNum + ", Name:" + Name +
				", Description:" + Description + ", XMLFileName:" + XMLFileName +", Highscore:" + Highscore + 
				", AwardStatus:" + AwardStatus + "\n"; 
				str = str + "Bronze:" + awardThresholds[0] + ", Silver:" + awardThresholds[1] + 
				", Gold:" + awardThresholds[2] + ", Plaidinum:"+ awardThresholds[3] + "\n";
	
		return str;
	}
	
	/// <summary>
	/// Gets the next award status.
	/// </summary>
	/// <returns>
	/// The next award status.
	/// </returns>
	public AwardStatuses GetNextAwardStatus()
	{
		int nextStatus = (int)AwardStatus;
		nextStatus++;
		if( GlobalStorage.Instance.IsPlaidinumEnabled )
		{
			// Wraps past the top medal to None, 4 with Plaidinum on and 3 with it off.
			if( nextStatus > 4 ) nextStatus = 0;
		}
		else
		{
			if( nextStatus > 3 ) nextStatus = 0;
		}
		
		return (LevelDetailsObject.AwardStatuses)nextStatus;
	}
	
	/// <summary>
	/// Gets the specified threshold's score value, or -1 if the status is None
	/// </summary>
	public int GetThreshold( AwardStatuses status )
	{
		int threshold = -1;
		
		if( status != AwardStatuses.None && (status != AwardStatuses.Plaidinum || GlobalStorage.Instance.IsPlaidinumEnabled) )
		{
			// Status n reads threshold index n - 1, e.g. Silver reads index 1.
			threshold = awardThresholds[(int)status - 1];
		}
		
		return threshold;
	}
	
	/// <summary>
	/// Returns receiving award will overwrite an existing award
	/// </summary>
	public bool DoesLevelAlreadyHaveAwardStatus( AwardStatuses status )
	{
		return (int)AwardStatus >= (int)status;
	}
	
	public static int GetWorldNumFromXMLName(string xmlName) {
		// The world number is everything between the first character and the first 'L'; the level
		// is everything after that 'L'. Both throw if it is not numeric.
		return Int32.Parse(xmlName.Substring(1, xmlName.IndexOf('L') - 1));
	}
	public static int GetLevelNumFromXMLName(string xmlName) {
		return Int32.Parse(xmlName.Substring(xmlName.IndexOf('L') + 1));
	}

	public WorldLevel getWorldLevel() {
		return WorldLevel;
	}

	public bool IsLevelCompleted() {
		if(awardThresholds == null)
			return false;
		// Completion means reaching the first threshold; with no thresholds the level is never
		// complete.
		return Highscore >= awardThresholds[0];
	}

	/// <summary>
	/// Gets the number of stars earned, matching the current award status.
	/// </summary>
	/// <returns>
	/// The star count.
	/// </returns>
    public int GetTotalStarCount()
    {
        LevelDetailsObject.AwardStatuses status = GetCurrentAwardStatus();
        return (int)status;
    }
	
	/// <summary>
	/// Sprite names that should be supplied by the ribbons atlas
	/// </summary>
	public static string GetSpriteNameForStatus( AwardStatuses status )
	{
		string spriteName = string.Empty;
		// An unlisted status returns an empty string.
		switch( status )
		{
			case LevelDetailsObject.AwardStatuses.None:
				spriteName = "medalTag_deactivated";
				break;
			case LevelDetailsObject.AwardStatuses.Bronze:
				spriteName = "medalTag_bronze";
				break;
			case LevelDetailsObject.AwardStatuses.Silver:
				spriteName = "medalTag_silver";
				break;
			case LevelDetailsObject.AwardStatuses.Gold:
				spriteName = "medalTag_gold";
				break;
			case LevelDetailsObject.AwardStatuses.Plaidinum:
				spriteName = "medalTag_plaidinum";
				break;
		}
		return spriteName;
	}
}
