// Stand-in for UnityEngine's AudioLowPassFilter (engine not available here): keeps its settings.
namespace UnityEngine
{
	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonaceQ = 1f;	// Unity's spelling
	}
}
