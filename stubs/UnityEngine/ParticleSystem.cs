// Stand-in for UnityEngine's ParticleSystem (engine not available here): play state only; no particles are simulated or drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Emit(int count) { }	// particles are not simulated
	}
}
