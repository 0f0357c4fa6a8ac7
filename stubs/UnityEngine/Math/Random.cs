// Stand-in for the Unity engine's Random: real math, written for the headless build.
using System;

namespace UnityEngine
{
    // Backed by one static System.Random.
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Random = new System.Random();

        // Uniform in [min, max], both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * Next01();
        }

        // Uniform in [min, max), max excluded; min when min == max; (max, min] when max < min, like Unity.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            long span = min < max ? (long)max - min : (long)min - max;
            long r;
            lock (s_Lock)
            {
                r = (long)(s_Random.NextDouble() * span);
            }
            if (r >= span)
            {
                r = span - 1;
            }
            return min < max ? (int)(min + r) : (int)(min - r);
        }

        private static float Next01()
        {
            int n;
            lock (s_Lock)
            {
                n = s_Random.Next();
            }
            // Next() is in [0, int.MaxValue - 1], so this reaches 1 exactly.
            return (float)(n / (double)(int.MaxValue - 1));
        }
    }
}
