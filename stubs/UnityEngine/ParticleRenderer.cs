// Stand-in for UnityEngine's legacy ParticleRenderer (engine not available here).
namespace UnityEngine
{
	public class ParticleRenderer : Renderer
	{
		public float lengthScale = 2f;
	}
}
