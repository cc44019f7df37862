// Stand-in for UnityEngine's Light (engine not available here).
namespace UnityEngine
{
	public class Light : Behaviour { }
}
