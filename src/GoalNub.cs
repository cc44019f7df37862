using UnityEngine;

public class GoalNub : MonoBehaviour
{
	// whether or not the scale of the object can be flipped across its axis
	public bool canFlipX;
	public bool canFlipY;
	
	public bool allowRandomize = true;
	
	public float minScaleFactor = 0.5f;
	public float maxScaleFactor = 1.0f;
	
	/// <summary>
	/// Picks a random uniform scale between minScaleFactor and maxScaleFactor, with optional
	/// mirroring on x and y.
	/// </summary>
	public void Randomize()
	{
		if (!allowRandomize)	{	return;	}
		
		Vector3 newScale = Vector3.one * Random.Range(minScaleFactor, maxScaleFactor);
		
		// randomize flipping on both axis
		newScale.x = canFlipX ? Mathf.Sign(Random.Range(-1f, 1f)) * newScale.x : newScale.x;
		// The sign of a random value in -1..1 gives about even odds of a flip. Mathf.Sign returns
		// 1 for 0, so an exact zero does not flip.
		newScale.y = canFlipY ? Mathf.Sign(Random.Range(-1f, 1f)) * newScale.y : newScale.y;
		
		transform.localScale = newScale;
	}
}
