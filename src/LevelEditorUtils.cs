/*
 * Static helpers turning a horizontal offset into a launch angle and an angle into a point on a
 * circle.
 */
using UnityEngine;

public class LevelEditorUtils : MonoBehaviour {
	
	public static float CalcVerticalAngle (float distanceXFromCenter, float launchPosition, float radius)
	{
		float verticalAngle = 0f;
		
		// E.g. offset r/2 gives 90 + 30 = 120, flipped to 240 when launchPosition is at most 90 or
		// at least 270; an offset beyond the radius gives NaN.
		verticalAngle = 90f + Mathf.Asin (distanceXFromCenter / radius) * Mathf.Rad2Deg;
		
		//flip translations
		if (launchPosition >= 270f || launchPosition <= 90f) {
			verticalAngle = 360f - verticalAngle;
		}

		verticalAngle = verticalAngle % 360f;
		
		return verticalAngle;
	}

	
	public static Vector3 GetPositionOnCircle (float angle, float radius) {
		return new Vector3 (radius * Mathf.Sin (angle * Mathf.Deg2Rad), radius * Mathf.Cos (angle * Mathf.Deg2Rad));
	}
}
