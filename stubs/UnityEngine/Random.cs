// Stand-in for Unity's engine: Random (seeded by InitState).
namespace UnityEngine
{
    /// <summary>Pseudo-random numbers from one seeded generator.</summary>
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        public static void InitState(int seed) => _rng = new System.Random(seed);

        /// <summary>Float in [0, 1], both ends included.</summary>
        public static float value => (float)(_rng.Next(0, 16777217) / 16777216.0);

        /// <summary>Int in [min, max); min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);

        /// <summary>Float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Random point inside the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _rng.NextDouble() * 2 * System.Math.PI;
                double radius = System.Math.Sqrt(_rng.NextDouble());
                return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
            }
        }
    }
}
