/*
 * A pop effect for a bonus swipe: it takes a colour by swipe type, grows from nothing, fades out
 * and then destroys its own object. Each stage is started by iTween's oncomplete message to this
 * object.
 */
using UnityEngine;

public class PopBonusSwipe : MonoBehaviour 
{
	public enum BonusSwipeType {
		StraightShot, MapleShot, SmoothMove, FreezeTime, Penalty, ExplodingFinish, MapleFinish
	};
	
	public GameObject pop;
	public Material blueMat;
	public Material yellowMat;
	public Material redMat;
	
	public void SetBonusSwipeType(BonusSwipeType bonusSwipeType)
	{
		// StraightShot is blue, Penalty red, and SmoothMove, FreezeTime, ExplodingFinish and
		// MapleFinish yellow; MapleShot matches no branch and keeps the pop's current material.
		if(bonusSwipeType == BonusSwipeType.StraightShot)
		{
			pop.renderer.material = blueMat;
		}
		else if(bonusSwipeType == BonusSwipeType.SmoothMove)
		{
			pop.renderer.material = yellowMat;
		}
		else if(bonusSwipeType == BonusSwipeType.FreezeTime)
		{
			pop.renderer.material = yellowMat;
		}
		else if(bonusSwipeType == BonusSwipeType.Penalty)
		{
			pop.renderer.material = redMat;
		}
		else if(bonusSwipeType == BonusSwipeType.ExplodingFinish)
		{
			pop.renderer.material = yellowMat;
		}
		else if(bonusSwipeType == BonusSwipeType.MapleFinish)
		{
			pop.renderer.material = yellowMat;
		}
	}
	
	void Start ()
	{
		pop.transform.localScale = Vector3.zero;
		// Scales to 2.5 over 0.6 s, ignoring time scale, then calls Fadeout; its 1.3 s fade then
		// calls DestroyPop.
		iTween.ScaleTo(pop, iTween.Hash(
										"time", 0.6f,
										"ignoretimescale", true,
										"scale", new Vector3(2.5f,2.5f,2.5f),
										"oncomplete", "Fadeout",
										"oncompletetarget", this.gameObject,
										"easetype", iTween.EaseType.easeOutBack));		
	}
	
	void Fadeout()
	{
		iTween.FadeTo(pop, iTween.Hash(
										"time", 1.3f,
										"alpha", 0f,
										"ignoretimescale", true,
										"oncomplete", "DestroyPop",
										"oncompletetarget", this.gameObject));	
	}
	
	void DestroyPop() 
	{
		Destroy(this.transform.gameObject);
	}
}
