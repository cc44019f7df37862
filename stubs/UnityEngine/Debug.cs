// Stand-in for UnityEngine's Debug (engine not available here): messages go to Engine.Log; nothing is drawn.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Engine.Log.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + Text(message)); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
