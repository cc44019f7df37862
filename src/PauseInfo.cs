using UnityEngine;

/// <summary>
/// The level's name, the score so far and the best score, shown on the pause menu.
/// </summary>
public class PauseInfo : MonoBehaviour {
	public tk2dTextMesh levelNameText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh bestText;

	public void UpdateInfo(int totalScore) {
		LevelDetailsObject level = GlobalStorage.Instance.ActiveLevelDetailsObject;
		SetText(levelNameText, level != null ? level.Name.ToUpper() : "");
		SetText(scoreText, "SCORE: " + totalScore);
		SetText(bestText, level != null ? "BEST: " + level.Highscore : "");
	}

	private static void SetText(tk2dTextMesh mesh, string text) {
		mesh.text = text;
		mesh.Commit();
	}
}
