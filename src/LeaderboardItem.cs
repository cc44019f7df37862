/*
 * Fills one leaderboard row: rank shown as e.g. "3.", then name and score, all tinted playerColor
 * when isPlayer and defaultColor otherwise.
 */
using UnityEngine;

public class LeaderboardItem : MonoBehaviour {
	public tk2dTextMesh rank;
	public tk2dTextMesh name;
	public tk2dTextMesh score;
	
	public Color playerColor;
	public Color defaultColor;
	
	public void Setup(int pRank, string pName, int pScore, bool isPlayer){
		rank.text = string.Format("{0}.", pRank);
		rank.color = isPlayer ? playerColor : defaultColor;
		rank.Commit();
		
		if(string.IsNullOrEmpty(pName)){
			// Null or empty names get one of two fallback names; integer Random.Range(0, 2)
			// returns 0 or 1.
			pName = Random.Range(0, 2) == 0 ? "Some Lumberjack" : "Some Lumberjill";
		}
		name.text = pName;
		
		name.color = isPlayer ? playerColor : defaultColor;
		name.Commit();
		
		score.text = pScore.ToString();
		
		score.color = isPlayer ? playerColor : defaultColor;
		score.Commit();
	}
}
