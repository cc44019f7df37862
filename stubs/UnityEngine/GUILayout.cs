// Stand-in for UnityEngine's GUILayout (engine not available here): buttons stack down from the screen's top-left as the default skin lays them out; nothing is drawn.
namespace UnityEngine
{
	public static class GUILayout
	{
		const float Margin = 4f, LineHeight = 21f;	// the default skin's button margin and one-line height
		static float top;
		static Vector2 downAt = new Vector2(-1f, -1f);

		// Each script's OnGUI lays out from the top-left again.
		internal static void Begin() { top = Margin; }

		/// <summary>A button stretched to the screen's width; true in the frame the mouse is released over it after going down on it.</summary>
		public static bool Button(string text)
		{
			Rect r = new Rect(Margin, top, Screen.width - 2 * Margin, LineHeight);
			top += LineHeight + Margin;
			Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (Input.GetMouseButtonDown(0)) downAt = m;
			return Input.GetMouseButtonUp(0) && r.Contains(m) && r.Contains(downAt);
		}
	}
}
