// Stand-in for Unity's UnityEngine.Random (engine not available here): pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        // Between 0 and 1, both inclusive.
        public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

        // Float range: max is inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
