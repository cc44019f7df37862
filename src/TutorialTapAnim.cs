/*
 * Flips every 0.62 real seconds, so timeScale has no effect, between showing the tap-down renderer
 * with the log barely turning and hiding it while the log spins.
 */
using UnityEngine;

/// <summary>
/// Tutorial tap animation.
/// moves the spinning log over and back
/// </summary>
public class TutorialTapAnim : MonoBehaviour {

    public Renderer tapDownRenderer;
    public Transform spinningLogTransform;

    private float startTime = 0;
    private float interval = 0.62f;
    private bool isSpinning = false;
    
    private void Start() {
        startTime = Time.realtimeSinceStartup;
    }
    
    private void Update() {
        float newTime = Time.realtimeSinceStartup;
        if (newTime - startTime > interval) {
            startTime = newTime;
            isSpinning = !isSpinning;
        }

        tapDownRenderer.enabled = !isSpinning;
        if (isSpinning) {
            // Rotation is per frame, so at 60 frames a second this is 840 degrees a second.
            spinningLogTransform.Rotate(new Vector3(0, 0, 14));
        } else {
            spinningLogTransform.Rotate(new Vector3(0, 0, 0.15f));
        }
    }   
}
