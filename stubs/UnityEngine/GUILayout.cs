// Stand-in for UnityEngine's GUILayout (engine not available here): nothing is drawn, so no button is ever clicked.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
	}
}
