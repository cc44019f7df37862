using System;

/// <summary>
/// A guide line with level, storyboard and star requirements; sorting puts priority lines first,
/// then higher minimum levels.
/// </summary>
public class BuckLine : IComparable
{
	public WorldLevel MinLevel = new WorldLevel(0, 0);	// The minimum level index of when this line can be used
	public WorldLevel MaxLevel = new WorldLevel(0, 0);	// The maximum level index of when this line can be used
	public int MinStoryboard = 0;				        // The min storyboard viewed to use this line
	public int MinStars = 0;				    	    // The minimum stars achived by the player to use this line
	public bool Priority = false;			            // If true, this takes precedence on selection if all else is even
	public string Message;					            // The actual text of the line

	// Compare for sorting so priority is highest, level is highest
	public int CompareTo(object obj)
	{
		if (!(obj is BuckLine))
		{
			// Comparing against null or another type throws rather than ordering it.
			throw new ArgumentException("Object is not BuckLine!");
		}
		BuckLine compare = obj as BuckLine;

		// Priority trumps
		if (Priority && !compare.Priority)
		{
			return -1;
		}
		else if (!Priority && compare.Priority)
		{
			return 1;
		}
		
		// Level is next
		int compareResult = 0;
		// Negated so a higher MinLevel sorts earlier; MaxLevel, MinStoryboard and MinStars do not
		// affect order.
		compareResult = MinLevel.CompareTo(compare.MinLevel) * -1;
		return compareResult;
	}
}
