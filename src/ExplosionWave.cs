/*
 * Expands an explosion radius by explosionSpeed per TimeManager delta up to maxRange, scaling the
 * shockwave visual to match. On reaching the range it stops updating, raises ExplosionWaveComplete
 * and may destroy itself.
 */
using UnityEngine;

public class ExplosionWave : MonoBehaviour {

	public delegate void ExplosionWaveEventHandler(ExplosionWave e);
	public event ExplosionWaveEventHandler ExplosionWaveComplete;

	public GameObject shockwaveManual;

	public float explosionSpeed;		// how fast the explosion is expanding
	public float maxRange;			// the max range the explosion will reach
	private float currExplosionDistance;
	public bool destroyOnComplete = false;

	void Update() {
		currExplosionDistance += TimeManager.DeltaTimeIgnoringFixedTime() * explosionSpeed;

		if(currExplosionDistance >= maxRange) {
			currExplosionDistance = maxRange;
			enabled = false;
			if(ExplosionWaveComplete != null) {
				ExplosionWaveComplete(this);
			}
			if(destroyOnComplete) {
				Destroy(gameObject);
			}
		}

		// A radius of 5 gives a scale of 11.
		shockwaveManual.transform.localScale = Vector3.one * currExplosionDistance * 2.2f;
	}
}
