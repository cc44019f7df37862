using UnityEngine;
using System.Collections;

/// <summary>
/// Help panel under a store group divider that scales its height open or closed and fades its text,
/// asking the parent table to re-layout each frame of the tween.
/// </summary>
public class StoreItemDividerHelp : MonoBehaviour
{
	private enum States
	{
		OPEN,
		CLOSED
	}
	
	/// <summary>
	/// Defaults to OPEN (the first enum value), so the first OnOpen call returns early until
	/// OnClose has run once.
	/// </summary>
	private States state;
	private UITable parentTable; //null until SetText() is called by item divider
	
	public UILabel helpText;
	
	private bool isTweening;

	// Use this for initialization
	void Start ()
	{
		BoxCollider collider = GetComponent<BoxCollider>();
		if (collider != null)
		{
			// Widens the click area to 1200 units in x, keeping the prefab's y and z.
			collider.size = new Vector3(1200, collider.size.y, collider.size.z);
		}
	}
	
	public void SetText(string text)
	{
		helpText.text = text.ToUpper();
		
		if (parentTable == null)
		{
			// Looked up once and cached; AnimateUpdate uses it, so SetText must run before any
			// animation.
			parentTable = NGUITools.FindInParents<UITable>(this.gameObject);
		}
	}

	public bool OnOpen()
	{
		//make sure we aren't already tweening or open, dont want to get into a weird state if the user clicks rapidly
		if (isTweening || state == States.OPEN)
		{
			return false;
		}
		
		isTweening = true;
		
		AnimateStart();
		
		// State flips after AnimateStart because AnimateStart picks its direction from the old
		// state.
		state = States.OPEN;
		return true;
	}
	
	public bool OnClose()
	{
		//make sure we aren't already tweening or closed, dont want to get into a weird state if the user clicks rapidly
		if (isTweening || state == States.CLOSED)
		{
			return false;
		}
		
		isTweening = true;
		
		AnimateStart();
		
		state = States.CLOSED;
		return true;
	}
	
	private void AnimateStart()
	{
		// Opening scales y from its current value to 1 and fades the text in after 0.25s; closing
		// fades the text first and shrinks after 0.25s, so text never shows on a squashed panel.
		float scaleTarget = 0;
		Hashtable scaleValues = new Hashtable();
		scaleValues.Add("onupdatetarget", this.gameObject);
		scaleValues.Add("onupdate", "AnimateUpdate");
		scaleValues.Add("oncompletetarget", this.gameObject);
		scaleValues.Add("oncomplete", "AnimateComplete");
		
		if (state == States.CLOSED)
		{
			scaleTarget = 1;
			
			//fade help text in
			iTween.ValueTo (this.gameObject, iTween.Hash (
				"from", 0f,
				"to", 1f,
				"time", .25f,
				"delay", .25f,
				"onupdatetarget", this.gameObject,
				"onupdate", "FadeText"
			));
		}
		else
		{
			scaleTarget = 0;
			scaleValues.Add("delay", .25f);

			//fade help text out
			iTween.ValueTo (this.gameObject, iTween.Hash (
				"from", 1f,
				"to", 0f,
				"time", .25f,
				"onupdatetarget", this.gameObject,
				"onupdate", "FadeText"
			));
		}
		
		scaleValues.Add("time", .25f);
		scaleValues.Add("easetype", iTween.EaseType.easeOutQuad);
		scaleValues.Add("y", scaleTarget);

		iTween.ScaleTo(this.gameObject, scaleValues);
	}
	
	public void AnimateUpdate()
	{
		// Called on every scale tween frame so rows below the help slide with it rather than jump
		// at the end.
		parentTable.repositionNow = true;
	}
	
	public void AnimateComplete()
	{
		// Only the scale tween clears this flag; the fade tween has no completion callback.
		isTweening = false;
	}
	
	public void FadeText(float alpha)
	{
		helpText.alpha = alpha;
	}
}
