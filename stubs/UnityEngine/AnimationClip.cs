// Stand-in for UnityEngine's AnimationClip (engine not available here): a length, a wrap mode and events; no curves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>Length in seconds; 1 s for a placeholder clip, settable by the host.</summary>
		public float length = 1f;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip() { }

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}
}
