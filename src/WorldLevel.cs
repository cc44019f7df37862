/*
 * Both text forms come from ToString, and every ordering question, from CompareTo to the six
 * operators and Equals, goes through the one static Compare, which also sets where null references
 * sort.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A world and level pair with value semantics. Its text form is "W{world}L{level}" both ways; ""
/// or unparsable text gives the null level (0,0). Levels order by world, then level.
/// </summary>
public class WorldLevel : IComparable<WorldLevel>
{
	private const string LIST_SEPARATOR = ",";	// not '|', which separates the goal fields

	public int worldNum;
	public int levelNum;

	public WorldLevel(int world, int level) {
		worldNum = world;
		levelNum = level;
	}

	/// <summary>
	/// A null or empty string returns early, leaving both fields at their default 0, the null
	/// level.
	/// </summary>
	public WorldLevel(string text) {
		if (string.IsNullOrEmpty(text)) {
			return;
		}
		text = text.Trim().ToUpperInvariant();
		int levelMark = text.IndexOf('L');
		int world, level;
		// Needs a W first and at least one character before the L; e.g. " w2l10 " becomes "W2L10",
		// the L is at index 2, so world is "2" and level "10", giving (2,10), while "WL3" fails
		// and keeps (0,0).
		if (text.StartsWith("W") && levelMark > 1 && int.TryParse(text.Substring(1, levelMark - 1), out world) && int.TryParse(text.Substring(levelMark + 1), out level)) {
			worldNum = world;
			levelNum = level;
		}
	}

	public bool IsNull() {
		return worldNum == 0 && levelNum == 0;
	}

	public override string ToString() {
		return "W" + worldNum + "L" + levelNum;
	}

	public string ToLeaderboardId() {
		return IsNull() ? "JL1_OVERALL" : "JL1_" + ToString();
	}

	public static WorldLevel[] ParseWLListStr(string text) {
		List<WorldLevel> list = new List<WorldLevel>();
		foreach (string part in (text ?? "").Split(LIST_SEPARATOR[0])) {
			// Blank pieces are dropped, but unparsable ones stay as null levels: "W1L1,,x" gives
			// W1L1 and W0L0.
			if (part.Trim() != string.Empty) {
				list.Add(new WorldLevel(part));
			}
		}
		return list.ToArray();
	}

	public static string WLListToStr(WorldLevel[] list) {
		return list == null ? "" : string.Join(LIST_SEPARATOR, Array.ConvertAll(list, wl => wl.ToString()));
	}

	public int CompareTo(WorldLevel other) {
		// Any level orders above a null reference.
		if ((object)other == null) {
			return 1;
		}
		return worldNum != other.worldNum ? worldNum.CompareTo(other.worldNum) : levelNum.CompareTo(other.levelNum);
	}

	// A null reference orders below every level.
	private static int Compare(WorldLevel a, WorldLevel b) {
		if ((object)a == null) {
			return (object)b == null ? 0 : -1;
		}
		return a.CompareTo(b);
	}

	public static bool operator ==(WorldLevel a, WorldLevel b) { return Compare(a, b) == 0; }
	public static bool operator !=(WorldLevel a, WorldLevel b) { return Compare(a, b) != 0; }
	public static bool operator <(WorldLevel a, WorldLevel b) { return Compare(a, b) < 0; }
	public static bool operator <=(WorldLevel a, WorldLevel b) { return Compare(a, b) <= 0; }
	public static bool operator >(WorldLevel a, WorldLevel b) { return Compare(a, b) > 0; }
	public static bool operator >=(WorldLevel a, WorldLevel b) { return Compare(a, b) >= 0; }

	public override bool Equals(object obj) {
		return obj is WorldLevel && this == (WorldLevel)obj;
	}

	public override int GetHashCode() {
		// Equal levels hash alike, as Equals needs; W2L5 hashes to 2005.
		return worldNum * 1000 + levelNum;
	}
}
