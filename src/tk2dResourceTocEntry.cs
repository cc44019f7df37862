// Asset management helpers
[System.Serializable]
public class tk2dResourceTocEntry {
	/// <summary>
	/// All three identifiers default to empty strings rather than null.
	/// </summary>
	public string resourceGUID = string.Empty;
	public string assetName = string.Empty;
	public string assetGUID = string.Empty;
}
