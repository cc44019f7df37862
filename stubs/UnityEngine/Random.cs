// Stand-in for UnityEngine's Random (engine not available here).
namespace UnityEngine
{
	public static class Random
	{
		// Fixed seed so that every run of the host repeats.
		static System.Random rng = new System.Random(1);

		internal static void Reset() { rng = new System.Random(1); }

		// Upper bound excluded; with max below min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (max == min) return min;
			return max > min ? min + rng.Next(max - min) : min - rng.Next(min - max);
		}

		// Both bounds included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(rng.Next((1 << 24) + 1) / (double)(1 << 24));
		}
	}
}
