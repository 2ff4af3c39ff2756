// Stand-in for UnityEngine.Random: xorshift128, seedable with InitState.
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;
		/// <summary>
		/// Every run starts from seed 0, so sequences repeat; Unity seeds differently each run.
		/// </summary>
		static Random() { InitState(0); }
		public static void InitState(int seed)
		{
			s0 = (uint)seed; s1 = s0 * 1812433253u + 1u; s2 = s1 * 1812433253u + 1u; s3 = s2 * 1812433253u + 1u;
		}
		static uint Next()
		{
			uint t = s0 ^ (s0 << 11); s0 = s1; s1 = s2; s2 = s3;
			return s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
		}
		public static float value => (Next() & 0x7FFFFFu) / 8388607f;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + Next() % ((long)max - min));
			if (min > max) return (int)(min - Next() % ((long)min - max));
			return min;
		}
	}
}
