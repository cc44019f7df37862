using System;

/// <summary>
/// A line Jack can say, shown between two levels; sorting puts priority lines first, then higher
/// minimum levels (the same order as BuckLine).
/// </summary>
public class JackLine : IComparable
{
	public WorldLevel MinLevel = new WorldLevel(0, 0);	// The minimum level index of when this line can be used
	public WorldLevel MaxLevel = new WorldLevel(0, 0);	// The maximum level index of when this line can be used
	public bool Priority = false;			            // If true, this takes precedence on selection if all else is even
	public string Message;					            // The actual text of the line

	// Compare for sorting so priority is highest, level is highest
	public int CompareTo(object obj)
	{
		JackLine compare = obj as JackLine;
		if (compare == null)
		{
			throw new ArgumentException("Object is not JackLine!");
		}

		// Priority trumps
		if (Priority != compare.Priority)
		{
			return Priority ? -1 : 1;
		}

		// Level is next, higher first
		return MinLevel.CompareTo(compare.MinLevel) * -1;
	}
}
