// Stand-in for UnityEngine's Cursor and CursorMode (engine not available here): there is no pointer image to change.
namespace UnityEngine
{
	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}
}
