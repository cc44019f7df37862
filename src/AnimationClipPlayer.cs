/*
 * Sets the clip's time straight from the frame number passed to ChangedFrame, so frame 3 gives
 * time 3; frames that arrive before Start are ignored.
 */
using UnityEngine;

public class AnimationClipPlayer : MonoBehaviour 
{
	private AnimationState state;
	// Use this for initialization
	void Start () 
	{
		state = animation[animation.clip.name];
		state.enabled = true;
		state.weight = 1;
		state.time = 0;
	}

	private void ChangedFrame(int frame)
	{
		if(state == null) return;
		state.time = frame;
	}
}
