// Stand-in for UnityEngine's immediate-mode GUI (engine not available here): keeps its state; nothing is drawn.
namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { }
	}
}
