// Stand-in for UnityEngine's AnimationEvent (engine not available here): a method sent as a message when playback passes a clip time.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}
}
