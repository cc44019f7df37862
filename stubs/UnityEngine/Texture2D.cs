// Stand-in for UnityEngine's Texture2D (engine not available here): a named blank image.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}
}
