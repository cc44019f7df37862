// Stand-in for UnityEngine's legacy ParticleEmitter (engine not available here): keeps its settings; no particles are simulated.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxEnergy = 3f;

		public void Emit() { }	// particles are not simulated
	}
}
