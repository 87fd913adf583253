// Stand-in for UnityEngine.Random: one xorshift generator whose whole state is the seed, so reading
// the seed and setting it back resumes the same sequence. Range(int, int) excludes max, Range(float, float) includes it.
namespace UnityEngine
{
	public sealed class Random
	{
		static uint s_state = (uint)System.Environment.TickCount | 1u;

		public static int seed
		{
			get { return (int)s_state; }
			set { s_state = value == 0 ? 0x6D2B79F5u : (uint)value; }
		}

		static uint Next()
		{
			uint x = s_state;
			x ^= x << 13;
			x ^= x >> 17;
			x ^= x << 5;
			s_state = x;
			return x;
		}

		public static float value
		{
			get { return (Next() >> 8) / 16777215f; }
		}

		public static int Range(int min, int max)
		{
			if (max <= min) {
				return min;
			}
			return (int)(min + (long)(Next() % (ulong)((long)max - min)));
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
