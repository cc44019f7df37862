// Stand-in for UnityEngine's legacy Animation (engine not available here): plays clips in time, applies their position curves, sends their events as messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		public bool animatePhysics;
		AnimationClip defaultClip;
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>The default clip; it is also added to the clips when not among them.</summary>
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && !states.Exists(s => s.clip == value)) AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		/// <summary>The states in the order their clips were added.</summary>
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(clip, newName));
		}

		public bool Play()
		{
			AnimationState state = states.Find(s => s.clip == defaultClip);
			return state != null && Play(state.name);
		}

		/// <summary>Stops the other clips and plays this one on from its time (not restarted if already playing).</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state) { s.enabled = false; s.time = 0f; }
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
		}

		/// <summary>Applies the playing clips at their current times.</summary>
		public void Sample()
		{
			foreach (AnimationState s in states)
				if (s.enabled) s.clip.Apply(transform, s.time);
		}

		void OnEnable() { if (playAutomatically) Play(); }

		// Advances each playing state by scaled time times its speed and applies it (a clip that ends is left at
		// its last pose), then sends the events passed.
		internal override void OnEngineFrame()
		{
			List<AnimationEvent> passed = new List<AnimationEvent>();
			foreach (AnimationState s in states)
				if (s.enabled)
				{
					Advance(s, Time.deltaTime * s.speed, passed);
					s.clip.Apply(transform, s.enabled ? s.time : s.clip.length);
				}
			foreach (AnimationEvent e in passed)
				SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
		}

		static void Advance(AnimationState s, float step, List<AnimationEvent> passed)
		{
			float from = s.time, to = from + step, len = s.clip.length;
			WrapMode mode = s.clip.wrapMode;
			bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
			bool ends = (mode == WrapMode.Once || mode == WrapMode.Default) && to >= len;
			s.time = to;
			if (ends) { s.enabled = false; s.time = 0f; }
			if (step <= 0f) return;
			foreach (AnimationEvent e in s.clip.events)
			{
				if (loops && len > 0f)
				{
					// every repeat of the event time in [from, to)
					for (float t = e.time + MathF.Ceiling((from - e.time) / len) * len; t < to; t += len) passed.Add(e);
				}
				else if (e.time >= from && (e.time < to || (ends && e.time <= len))) passed.Add(e);
			}
		}
	}
}
