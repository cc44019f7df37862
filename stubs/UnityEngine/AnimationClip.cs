// Stand-in for UnityEngine's AnimationClip (engine not available here): a length, a wrap mode, events and Transform position curves.
using System;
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

		/// <summary>A curve for one position axis ("localPosition.x", ".y", ".z") of the Transform at relativePath ("" the animated object).</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(c => c.path == relativePath && c.property == propertyName);
			if (curve != null) curves.Add((relativePath, propertyName, curve));
		}

		List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();

		// Writes the curves' values at a time (wrapped on a looping clip) onto the animated transforms.
		internal void Apply(Transform root, float time)
		{
			if (wrapMode == WrapMode.Loop && length > 0f) time %= length;
			foreach (var c in curves)
			{
				Transform t = c.path == "" ? root : root.Find(c.path);
				if (t == null) continue;
				Vector3 p = t.localPosition;
				float v = c.curve.Evaluate(time);
				if (c.property == "localPosition.x") p.x = v;
				else if (c.property == "localPosition.y") p.y = v;
				else if (c.property == "localPosition.z") p.z = v;
				else continue;
				t.localPosition = p;
			}
		}
	}
}
