using UnityEngine;

/// <summary>
/// Thought bubble shown only until level 1-1 has been completed; it pops in, bobs up and down, and
/// is removed once the map opens.
/// </summary>
public class IntroBubble : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		WorldLevel highestLevel = GlobalStorage.Instance.HighestLevelCompleted;
		if( highestLevel >= new WorldLevel( 1, 1) )
		{
			//Disable thought cloud
			renderer.enabled = false;
			// A returning player never gets the tweens, so the bubble is removed before it appears.
			Destroy( gameObject );
		}
		else
		{
			// Waits 0.5 s, then grows from zero with a slight overshoot.
			iTween.ScaleFrom( gameObject, iTween.Hash(
			                                          "scale", Vector3.zero,
			                                          "time", 0.5f,
			                                          "delay", 0.5f,
			                                          "easetype"	, iTween.EaseType.easeOutBack ) );
			
			iTween.MoveBy( gameObject, iTween.Hash( "y", 0.025f,
			                                        "time", 0.25f,
			                                        "looptype", iTween.LoopType.pingPong,
			                                        "easetype"	, iTween.EaseType.easeOutQuad ) );
		}
	}
	
	void Update ()
	{
		if( Map.Instance != null && Map.Instance.IsOpen )
		{
			// Tweens are stopped first so the looping bob does not go on acting on an object that
			// is being destroyed.
			iTween.Stop( gameObject );
			Destroy( gameObject );
		}
	}
}
