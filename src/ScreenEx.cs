using UnityEngine;

/// <summary>
/// The screen size in pixels, as the input positions use it.
/// </summary>
public static class ScreenEx
{
	public static int width { get { return Screen.width; } }
	public static int height { get { return Screen.height; } }
}
