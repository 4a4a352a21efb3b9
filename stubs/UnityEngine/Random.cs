// Stand-in for UnityEngine's Random: seeded from the GAME_SEED environment variable for repeatable runs (random when unset).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = Create();

		static System.Random Create()
		{
			int seed;
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? new System.Random(seed) : new System.Random();
		}

		internal static void Reset() { s_Rng = Create(); }

		// Between min (included) and max (excluded); min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Rng.Next(min, max);
		}

		// Between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Between 0 and 1, both included.
		public static float value
		{
			get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
		}
	}
}
