// Stands in for the Unity engine: Random, a real seedable generator (Range with an exclusive int maximum and
// an inclusive float maximum, as Unity's).
namespace UnityEngine
{
	public static class Random
	{
		private static int _seed = System.Environment.TickCount;
		private static System.Random _random = new System.Random(_seed);

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		public static float value
		{
			get { return (float)_random.NextDouble(); }
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : _random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
