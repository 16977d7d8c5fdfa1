// Stand-in for the Unity engine's math types: Random (one shared System.Random; setting seed reseeds it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_seed = Environment.TickCount;
        static System.Random s_rng = new System.Random(s_seed);
        public static int seed { get => s_seed; set { s_seed = value; s_rng = new System.Random(value); } }
        /// <summary>min included, max excluded; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max > min ? s_rng.Next(min, max) : min;
    }
}
