// Stand-in for the Unity engine's math types: AnimationCurve and Keyframe (Hermite curve between keys, clamped at the ends).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys are re-sorted by time on every assignment. Evaluate clamps to the first or last key's
    /// value outside their times and returns 0 with no keys; between two keys it blends by cubic
    /// Hermite, or holds the left value when either tangent is infinite.
    /// </summary>
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> m_keys = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { if (keys != null) this.keys = keys; }
        public Keyframe[] keys
        {
            get => m_keys.ToArray();
            set { m_keys.Clear(); if (value != null) m_keys.AddRange(value); m_keys.Sort((p, q) => p.time.CompareTo(q.time)); }
        }
        public int length => m_keys.Count;

        public float Evaluate(float time)
        {
            int n = m_keys.Count;
            if (n == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            if (time >= m_keys[n - 1].time) return m_keys[n - 1].value;
            int i = 1;
            while (m_keys[i].time < time) i++;
            Keyframe k0 = m_keys[i - 1], k1 = m_keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
                 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0f;
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }
    }
}
