// Stand-in for UnityEngine's AudioSource (engine not available here): plays no sound, but its playback time runs in real time.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip current;
		float position;
		bool playing;
		float lastRealtime;

		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		/// <summary>Changing the clip stops playback and rewinds.</summary>
		public AudioClip clip { get { return current; } set { current = value; playing = false; position = 0f; } }
		public bool isPlaying { get { return playing; } }
		public float time { get { return position; } set { position = value; } }

		/// <summary>Restarts a playing source; otherwise plays on from time (0 after Stop or the clip's end, the pause point after Pause).</summary>
		public void Play()
		{
			if (current == null) return;
			if (playing) position = 0f;
			playing = true;
			lastRealtime = Time.realtimeSinceStartup;
		}

		public void Stop() { playing = false; position = 0f; }
		public void Pause() { playing = false; }

		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { Stop(); }

		// Audio ignores Time.timeScale: the time advances by the real time since the last frame, times pitch.
		internal override void OnEngineFrame()
		{
			if (!playing) return;
			if (current == null) { Stop(); return; }
			float now = Time.realtimeSinceStartup;
			position += (now - lastRealtime) * pitch;
			lastRealtime = now;
			if (position < current.length) return;
			if (loop && current.length > 0f) position %= current.length;
			else Stop();
		}
	}
}
