// Stand-in for the Unity engine: UnityEngine.Object (names, destruction, cloning, finding objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects get a rising id that also serves as their hash. A destroyed flag makes an object
    /// compare equal to null and convert to false, and makes name throw MissingReferenceException.
    /// FindObjectsOfType scans World.objects, skipping destroyed or inactive objects, and checks
    /// each one and then its live components.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }

    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        internal string objName = "";

        public string name { get { Alive(); return GetName(); } set { Alive(); SetName(value); } }
        public HideFlags hideFlags { get; set; }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string v) => objName = v;
        internal void Alive()
        {
            if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override string ToString() => destroyed ? "null" : GetName() + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) World.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g) g.tr.root.go.dontDestroy = true;
        }

        public static Object Instantiate(Object original) => World.Instantiate(original, null, null);

        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var g in World.objects.ToArray())
            {
                if (g.destroyed || !g.ActiveH()) continue;
                if (type.IsInstanceOfType(g)) { found.Add(g); continue; }
                foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            var arr = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }
}
