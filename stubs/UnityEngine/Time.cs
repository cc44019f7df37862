// Stand-in for UnityEngine's Time (engine not available here): a simulated clock that Engine.Frame advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow, real, levelLoaded;
		internal static float frameDelta, scale = 1f, fixedStep = 0.02f;
		internal static bool inFixedStep;
		internal static int frameCount;

		/// <summary>Scaled game time; inside FixedUpdate, the time of the fixed step.</summary>
		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		/// <summary>Scaled time of this frame; inside FixedUpdate, fixedDeltaTime.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedStep : frameDelta; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoaded); } }
	}
}
