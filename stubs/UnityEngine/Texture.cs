// Stand-in for UnityEngine's Texture (engine not available here): a named blank image.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal Texture() { }
	}
}
