// Stand-in for the Unity engine's math types: Random (one shared System.Random; setting seed reseeds it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_seed = Environment.TickCount;
        static System.Random s_rng = new System.Random(s_seed);
        public static int seed { get => s_seed; set { s_seed = value; s_rng = new System.Random(value); } }
        /// <summary>Between 0 and 1, both included.</summary>
        public static float value => s_rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
        /// <summary>min included, max excluded; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max > min ? s_rng.Next(min, max) : min;
        /// <summary>min and max both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        public static Vector2 insideUnitCircle { get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
        public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
        public static Vector3 onUnitSphere { get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1e-6f); return v.normalized; } }
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
