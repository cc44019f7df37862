// Stand-in for UnityEngine's AudioClip (engine not available here): a named sound of a given length, no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds; 1 s for a placeholder clip, settable by the host.</summary>
		public float length = 1f;

		public AudioClip() { }
	}
}
