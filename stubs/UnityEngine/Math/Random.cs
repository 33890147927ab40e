// Stand-in for the Unity engine: Random (seedable; int Range excludes max, float Range includes both ends).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0..1 inclusive.
		public static float value => rng.Next(0, 16777217) / 16777216f;

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return (int)(min + rng.NextInt64((long)max - min));
			return (int)(max + 1 + rng.NextInt64((long)min - max));
		}
	}
}
