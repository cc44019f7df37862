/*
 * Shows a 0–1 percent as a bar, by setting the material's _Cutoff alpha-test threshold, and as a
 * clock placed between two markers; percent is reapplied every frame.
 */
using UnityEngine;

public class LumberTimer : MonoBehaviour
{
	public HudClock clock;
	public Renderer barRenderer;
	public Transform clockStart;
	public Transform clockEnd;
	public float percent = 1f;
	
	
	// Update is called once per frame
	void Update () 
	{
		SetComplete(percent);
	}
	
	public void SetComplete(float completePercent)
	{
		completePercent = Mathf.Clamp(completePercent, 0f, 1f);
		// Percent 1 gives cutoff -0.05 and puts the clock at clockStart; 0.5 gives 0.45 and puts
		// it halfway between clockEnd and clockStart.
		float newCutoff = 0.95f - Mathf.Clamp(completePercent, 0f, 1f);
		barRenderer.material.SetFloat("_Cutoff", newCutoff);
		
		clock.transform.position = clockEnd.position + (clockStart.position - clockEnd.position)*completePercent;
	}
}
