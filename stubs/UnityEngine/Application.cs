// Stand-in for UnityEngine's Application, RuntimePlatform, Screen and Resolution (engine not available here).
namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android, BlackBerryPlayer, BB10Player }

	public static class Application
	{
		internal static string levelName = "";

		/// <summary>The last scene loaded on its own; additive loads leave it unchanged.</summary>
		public static string loadedLevelName { get { return levelName; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string dataPath { get { return Engine.DataPath; } }

		/// <summary>Scene loads take effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false, null); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(name, true, op);
			return op;
		}

		public static void OpenURL(string url) { Engine.Log.WriteLine("OpenURL " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		internal static int w = 1024, h = 768;
		// The display modes a desktop monitor offers; a phone or tablet has only its own screen.
		static readonly int[,] desktopModes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }

		public static Resolution[] resolutions
		{
			get
			{
				RuntimePlatform p = Engine.Platform;
				if (p != RuntimePlatform.WindowsPlayer && p != RuntimePlatform.OSXPlayer && p != RuntimePlatform.LinuxPlayer)
					return new[] { currentResolution };
				Resolution[] modes = new Resolution[desktopModes.GetLength(0)];
				for (int i = 0; i < modes.Length; i++) modes[i] = new Resolution { width = desktopModes[i, 0], height = desktopModes[i, 1], refreshRate = 60 };
				return modes;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			w = width; h = height; fullScreen = fullscreen;
		}
	}
}
