/*
 * Pops the splat plane in from zero scale over 0.2 s, ignoring time scale. After one real second
 * it drifts up 1 unit over 2 s, and after another it fades out over 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class SyrupSplatAnim : MonoBehaviour {
	
	public GameObject splatPlane;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(StartSplat());
	}
	
	IEnumerator StartSplat()
	{
		// Only devices not flagged as slower iOS get the 1.4x larger splat.
		if(!Utilities.IsiOSSlower)
			splatPlane.transform.localScale *= 1.4f;
		
		iTween.ScaleFrom(splatPlane,iTween.Hash("scale",Vector3.zero,"time",0.2f,"easetype", iTween.EaseType.easeOutQuad,"ignoretimescale",true));
		splatPlane.renderer.enabled = true;
			
		yield return StartCoroutine(Utilities.WaitForRealtime(1));

		iTween.MoveBy(splatPlane,iTween.Hash("y",1f,"time",2f,"easetype", iTween.EaseType.linear));
		yield return StartCoroutine(Utilities.WaitForRealtime(1));
		
		iTween.ColorTo(splatPlane,iTween.Hash("color",new Color(1,1,1,0),"time",0.5f,"ignoretimescale",false));
	}
}
