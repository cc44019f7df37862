// Stand-in for UnityEngine's AudioListener (engine not available here): nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour { }
}
