/*
 * Loops an iTween scale between the current size and scaleAmount, half a second each way.
 */
using UnityEngine;

public class LerpScale : MonoBehaviour {
	
	public float scaleAmount = 1.1f;

	// Use this for initialization
	void Start () {
        iTween.ScaleTo(gameObject, iTween.Hash("looptype", iTween.LoopType.pingPong, "scale", Vector3.one * scaleAmount, "time", 0.5f, "easetype", iTween.EaseType.easeInCubic));
	}
	
}
