// Stand-in for UnityEngine.Random: a seedable generator so runs repeat.
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random s_random = new System.Random(0);
		static int s_seed;

		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				s_random = new System.Random(value);
			}
		}

		/// <summary>An int from min (inclusive) to max (exclusive); min when the range is empty.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}

		public static float value { get { return (float)s_random.NextDouble(); } }
	}
}
