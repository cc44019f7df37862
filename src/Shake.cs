/*
 * Every changeInterval fixed steps, jumps the local position to a random x and y within plus or
 * minus shakeChange; ResetLocalPos recentres it.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
	public float shakeChange = 1f;
	public float changeInterval;
	private float timeSinceLast;

	void Start() {

	}

	void Update() {
		if(Time.fixedDeltaTime > 0f) {
			// Counts fixed steps: 0.016-second frames with 0.02-second steps add 0.8 each.
			timeSinceLast += Time.deltaTime / Time.fixedDeltaTime;
		}
		if(timeSinceLast > changeInterval) {
			transform.localPosition = new Vector3(Random.Range(-shakeChange, shakeChange), Random.Range(-shakeChange, shakeChange), 0f);
			timeSinceLast = 0f;
		}
	}

	public void ResetLocalPos() {
		transform.localPosition = Vector3.zero;
	}
}
