// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform() { }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        // Hierarchy
        public Transform parent { get { Alive(); return par; } set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Alive();
            if (p == par) return;
            for (var a = p; a != null; a = a.par) if (a == this) { Debug.LogError("SetParent: would make a loop"); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; ls = par == null ? ws : Div(ws, par.lossyScale); }
            World.Refresh(go);
        }
        public Transform root { get { Alive(); var t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount { get { Alive(); return kids.Count; } }
        public Transform GetChild(int index) { Alive(); return kids[index]; }
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        public Transform FindChild(string name) => Find(name);
        public Transform Find(string name)
        {
            Alive();
            var cur = this;
            foreach (var seg in name.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (var k in cur.kids) if (!k.destroyed && k.go.objName == seg) { next = k; break; }
                // Under a placeholder object a missing child is made on demand, so Find gives a
                // new blank child here, while Unity's Transform.Find gives null.
                if (next == null && cur.go.placeholder)
                {
                    var g = new GameObject(seg, cur.go.isAsset, true) { layer = cur.go.layer };
                    g.tr.par = cur; cur.kids.Add(g.tr);
                    World.Refresh(g);
                    next = g.tr;
                }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        // Local and world space
        public Vector3 localPosition { get { Alive(); return lp; } set { Alive(); lp = value; } }
        public Quaternion localRotation { get { Alive(); return lr; } set { Alive(); lr = value; } }
        public Vector3 localScale { get { Alive(); return ls; } set { Alive(); ls = value; } }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get { Alive(); return par == null ? lp : par.TransformPoint(lp); }
            set { Alive(); lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { Alive(); return par == null ? lr : par.rotation * lr; }
            set { Alive(); lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 lossyScale { get { Alive(); return par == null ? ls : Mul(par.lossyScale, ls); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Alive();
            var v = lp + lr * Mul(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Alive();
            var v = par == null ? p : par.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (v - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
    }
}
