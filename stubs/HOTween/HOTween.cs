// Stands in for HOTween (Holoville.HOTween): property tweens over scaled game time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>What to tween: property or field names and their end values.</summary>
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();

        /// <summary>Tweens the public property or field <paramref name="propertyName"/> to <paramref name="endValue"/>
        /// (float, Vector2, Vector3 or Color).</summary>
        public TweenParms Prop(string propertyName, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(propertyName, endValue));
            return this;
        }
    }

    /// <summary>One running tween. Moves linearly from the values read when it was made to the end values.</summary>
    public class Tweener
    {
        internal readonly object target;
        readonly float duration;
        float elapsed;
        readonly List<(Action<object> set, object from, object to)> channels = new List<(Action<object>, object, object)>();

        /// <summary>True once the tween has reached its end values or was killed.</summary>
        public bool isComplete { get; internal set; }

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            foreach (var p in parms.props)
            {
                var (get, set) = Accessor(target, p.Key);
                channels.Add((set, get(), p.Value));
            }
        }

        static (Func<object> get, Action<object> set) Accessor(object target, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo pi = t.GetProperty(name, flags);
                if (pi != null && pi.CanRead && pi.CanWrite)
                    return (() => pi.GetValue(target), v => pi.SetValue(target, v));
                FieldInfo fi = t.GetField(name, flags);
                if (fi != null)
                    return (() => fi.GetValue(target), v => fi.SetValue(target, v));
            }
            throw new ArgumentException("HOTween: " + target.GetType().Name + " has no writable property or field '" + name + "'");
        }

        static object Lerp(object from, object to, float t)
        {
            switch (to)
            {
                case Vector3 b: return Vector3.Lerp((Vector3)from, b, t);
                case Vector2 b: return Vector2.Lerp((Vector2)from, b, t);
                case Color b: return Color.Lerp((Color)from, b, t);
                default:
                    float f = Convert.ToSingle(from), e = Convert.ToSingle(to);
                    return Convert.ChangeType(f + (e - f) * t, from.GetType());
            }
        }

        /// <summary>Advances by dt seconds; returns true when finished (or when the target is gone).</summary>
        internal bool Step(float dt)
        {
            if (isComplete) return true;
            if (target is UnityEngine.Object uo && uo == null) { isComplete = true; return true; }
            elapsed += dt;
            bool done = elapsed >= duration;
            float t = done ? 1f : elapsed / duration;
            foreach (var c in channels)
                c.set(done ? c.to : Lerp(c.from, c.to, t));
            isComplete = done;
            return done;
        }
    }

    /// <summary>Starts and stops tweens; a hidden driver object steps them each frame by Time.deltaTime.</summary>
    public static class HOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static HOTweenDriver driver;

        /// <summary>Moves each named member of <paramref name="target"/> from its current value to the
        /// given value over <paramref name="duration"/> seconds of scaled game time, ending exactly on it.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (driver == null)
            {
                var go = new GameObject("HOTween") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTweenDriver>();
            }
            var tw = new Tweener(target, duration, parms);
            running.Add(tw);
            return tw;
        }

        /// <summary>Stops every running tween where it is.</summary>
        public static void Kill()
        {
            foreach (var tw in running) tw.isComplete = true;
            running.Clear();
        }

        internal static void Update(float dt)
        {
            foreach (var tw in running.ToArray())
            {
                bool done;
                try { done = tw.Step(dt); }
                catch (Exception e) { Debug.LogError("HOTween: tween stopped: " + e.Message); done = true; }
                if (done) running.Remove(tw);
            }
        }
    }

    /// <summary>The per-frame driver behind HOTween.</summary>
    internal class HOTweenDriver : MonoBehaviour
    {
        void Update() { HOTween.Update(Time.deltaTime); }
    }
}
