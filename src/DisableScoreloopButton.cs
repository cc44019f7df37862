/*
 * Each frame shows the renderer only while Reign's ScoreManager reports authentication.
 */
using UnityEngine;

public class DisableScoreloopButton : MonoBehaviour {

	void Update () {
		renderer.enabled = Reign.ScoreManager.IsAuthenticated;
	}
}
