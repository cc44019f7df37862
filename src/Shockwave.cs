/*
 * Loops a ring effect that pauses at zero time scale. It grows by speed per real second, spins a
 * random way each frame and fades its tint alpha, then hides for resetDelay real seconds once past
 * maxScaleX. It restarts from the scale it had before Start, though the first cycle starts from
 * startingScale instead.
 */
using UnityEngine;

public class Shockwave : MonoBehaviour {
	public float speed;
	public float maxScaleX;
	public float startingScale = 1f;
	public float resetDelay;
	private Vector3 lowestScale;
	private Color rendererColor;
	private float timeToRestart = -1f;
	private float startingAlpha;

	void Start () {
		lowestScale = transform.localScale;
		rendererColor = renderer.material.GetColor("_TintColor");
		startingAlpha = rendererColor.a;
		transform.localScale = new Vector3(startingScale, startingScale, startingScale);
	}
	
	void Update () {
		if(Time.timeScale > 0f) {
			if(timeToRestart >= 0f) {
				timeToRestart -= Time.deltaTime / Time.timeScale;
				if(timeToRestart <= 0f) {
					transform.localScale = lowestScale;
					renderer.enabled = true;
				}
			} else {
				transform.localScale += Vector3.one * (Time.deltaTime / Time.timeScale) * speed;

				// rotate off axis
				int spinDirection = Random.Range(0,2) == 1 ? -1 : 1;
				transform.Rotate(new Vector3( 0, 0, speed * 4 * spinDirection));

				// fade out
				rendererColor.a = startingAlpha * (1f - ((transform.localScale.x - lowestScale.x) / (maxScaleX - lowestScale.x)));
				renderer.material.SetColor("_TintColor", rendererColor);

				if(transform.localScale.x > maxScaleX) {
					timeToRestart = resetDelay;
					renderer.enabled = false;
				}
			}
		}
	}
}
