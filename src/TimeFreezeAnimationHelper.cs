/*
 * Subscribes to TimeManager's slow-time entry event. When it fires, the animation stops and y
 * scale is squashed to 0.5. It unsubscribes on destroy.
 */
using UnityEngine;

public class TimeFreezeAnimationHelper : MonoBehaviour 
{
	// Use this for initialization
	void Awake() 
	{
		TimeManager.LumberTimeEntryEvent += LumberTimeEntryHandler;
	}

	void LumberTimeEntryHandler ()
	{
		animation.Stop();
		transform.localScale = new Vector3(1,0.5f,1);
	}

	void OnDestroy()
	{
		TimeManager.LumberTimeEntryEvent -= LumberTimeEntryHandler;
	}
}
