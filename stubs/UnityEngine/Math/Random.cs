// Stand-in for Unity's Random (UnityEngine): random numbers over one System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive)
		{
			return minInclusive < maxExclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			// NextDouble stays below 1, so unlike Unity this never returns maxInclusive.
			return minInclusive + (maxInclusive - minInclusive) * (float)_random.NextDouble();
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}
	}
}
