// Stand-in for Unity's UnityEngine.Random (engine not available here): pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        // Between 0 and 1, both inclusive.
        public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

        // Float range: max is inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Int range: max is exclusive (min when the range is empty).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return s_Rng.Next(minInclusive, maxExclusive);
        }
    }
}
