// Stand-in for UnityEngine's AnimationState (engine not available here): the playback state of one clip in an Animation.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public float weight;

		public float length { get { return clip.length; } }

		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
	}
}
