using UnityEngine;

/// <summary>
/// Tells which device the game runs on, from the engine's platform and, on iOS, the screen size.
/// </summary>
public static class Platforms
{
	public static Platform platform {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				// Either orientation: 480x320 iPhone, 960x640 Retina, 1136x640 iPhone 5,
				// 1024x768 iPad, 2048x1536 Retina iPad.
				int longSide = Mathf.Max(Screen.width, Screen.height);
				int shortSide = Mathf.Min(Screen.width, Screen.height);
				if (shortSide >= 1536) return Platform.iPadRetina;
				if (shortSide >= 768) return Platform.iPad;
				if (longSide >= 1136) return Platform.iPhone5;
				if (longSide >= 960) return Platform.iPhoneRetina;
				return Platform.iPhone;
			case RuntimePlatform.Android:
				return Platform.Android;
			case RuntimePlatform.BB10Player:
			case RuntimePlatform.BlackBerryPlayer:
				return Platform.BB10;
			default:
				return Platform.Standalone;
			}
		}
	}
}
