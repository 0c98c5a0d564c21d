// Stand-in for the Unity engine (not the engine): Random, written from what the game calls and the engine's public documentation.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            // The seed drives System.Random, which is not the generator Unity uses, so the same
            // seed gives different numbers here than in Unity.
            s_Rng = new System.Random(seed);
        }

        public static int seed { get { return s_Seed; } set { InitState(value); } }

        // 0..1 with both ends included.
        public static float value { get { return s_Rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return s_Rng.Next(minInclusive, maxExclusive);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

    }
}
