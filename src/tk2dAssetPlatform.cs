/// <summary>
/// Serializable pairing of a platform name with a scale that defaults to 1.
/// </summary>
[System.Serializable]
public class tk2dAssetPlatform {
	public string name 	 = string.Empty;
	public float scale 	 = 1.0f;
		
	public tk2dAssetPlatform(string name, float scale) {
		this.name = name;
		this.scale = scale; 
	}
}
