// Stand-in for UnityEngine's Random: Range and value from one seeded generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// float range: min..max inclusive; int range: max exclusive
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float value => (float)rng.NextDouble();
	}
}
