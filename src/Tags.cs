/// <summary>
/// Groups string constants whose values equal their own names, so code refers to them by a
/// compiler-checked identifier instead of repeating the literal.
/// </summary>
public class Tags
{
	// potentially collectible log
	public const string PickUpLog = "PickUpLog";
	
	public const string Log = "Log";
	public const string LogTail = "LogTail";
	public const string LogHead = "LogHead";
	
	public const string SplitLog = "SplitLog";
	
	public const string AxeSpawn = "AxeSpawn";
	public const string Handle = "Handle";
	
	public const string LogTossed = "LogTossed";
	
	public const string SpecialRunner = "SpecialRunner";
	
	public const string ExplodingLog = "ExplodingLog";
}
