// Stand-in for Unity's UnityEngine.Random: one seedable System.Random shared by the game.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>A random float in [0, 1], both ends included.</summary>
        public static float value { get { return generator.Next(0x1000001) / (float)0x1000000; } }

        /// <summary>A random float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>A random int in [min, max); min when they are equal; (max, min] when min is above max.</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + generator.NextInt64((long)max - min));
            if (min > max) return (int)(min - generator.NextInt64((long)min - max));
            return min;
        }
    }
}
