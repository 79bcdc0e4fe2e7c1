// Stands in for UnityEngine.Random: a seedable generator (InitState) with Range (int max exclusive,
// float max inclusive) and value.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        static float value
        {
            get { return (float)(s_random.Next(0, 16777217) / 16777216.0); }
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return s_random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        internal static void Reset()
        {
            s_random = new System.Random();
        }
    }
}
