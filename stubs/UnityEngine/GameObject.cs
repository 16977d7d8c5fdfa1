// Stand-in for the Unity engine: GameObject (activity, tags, components, finding, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, isAsset, placeholder, dontDestroy;
        internal string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        /// <summary>
        /// While World.buildingAssets is above zero, the new object is an asset kept out of
        /// World.objects, so scene searches miss it; in Unity, new GameObject always goes into the
        /// scene.
        /// </summary>
        public GameObject(string name) : this(name, World.buildingAssets > 0, false) { }
        internal GameObject(string name, bool asset, bool placeholder)
        {
            objName = name; isAsset = asset; this.placeholder = placeholder;
            tr = new Transform { go = this };
            comps.Add(tr);
            if (!asset) World.objects.Add(this);
        }

        internal bool live => !isAsset && !destroyed;
        internal bool ActiveH() => selfActive && (tr.par == null || tr.par.go.ActiveH());

        public GameObject gameObject { get { Alive(); return this; } }
        public Transform transform { get { Alive(); return tr; } }
        public bool activeSelf { get { Alive(); return selfActive; } }
        public bool activeInHierarchy { get { Alive(); return ActiveH(); } }
        /// <summary>
        /// Any integer is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any tag string is accepted here, and null becomes Untagged; Unity throws for a tag that
        /// is not defined in the project.
        /// </summary>
        public string tag { get { Alive(); return tagName; } set { Alive(); tagName = value ?? "Untagged"; } }

        public void SetActive(bool value)
        {
            Alive();
            if (selfActive == value) return;
            selfActive = value;
            World.Refresh(this);
        }

        // Components
        static bool Autofill(Type t) => t.Assembly == typeof(Object).Assembly && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
        static Type Concrete(Type t) => t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t;
        internal Component Find(Type t) { foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c; return null; }
        internal Component FindOrFill(Type t)
        {
            Alive();
            var c = Find(t);
            // On a placeholder, a missing engine component is added and returned: a Collider
            // request gets a BoxCollider and a Renderer request gets a MeshRenderer; Unity's
            // GetComponent returns null when none is attached.
            if (c == null && placeholder && Autofill(Concrete(t))) c = AddComponent(Concrete(t));
            return c;
        }

        public T GetComponent<T>() => (T)(object)FindOrFill(typeof(T));
        public Component GetComponent(Type type) { Alive(); return FindOrFill(type); }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) { Alive(); return comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        internal void Walk(bool includeInactive, Func<GameObject, bool> visit)
        {
            if (!includeInactive && !ActiveH()) return;
            if (!visit(this)) return;
            foreach (var k in tr.kids.ToArray()) if (!k.destroyed) k.go.Walk(includeInactive, visit);
        }
        internal Component InChildren(Type t, bool includeInactive)
        {
            Component found = null;
            Walk(includeInactive, g => { if (found == null) found = g.Find(t); return found == null; });
            // The same fill-in applies to a placeholder's children search; in Unity, nothing is
            // added and the result is null.
            if (found == null && placeholder && Autofill(Concrete(t))) found = AddComponent(Concrete(t));
            return found;
        }
        public T GetComponentInChildren<T>() => (T)(object)InChildren(typeof(T), false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            Alive();
            var list = new List<Component>();
            Walk(includeInactive, g => { list.AddRange(g.comps.Where(c => !c.destroyed && type.IsInstanceOfType(c))); return true; });
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className)
        {
            var t = World.TypeByName(className);
            if (t == null) { Debug.LogError("AddComponent: no script named '" + className + "'"); return null; }
            return AddComponent(t);
        }
        public Component AddComponent(Type type)
        {
            Alive();
            var c = World.CreateComponent(type, this);
            World.Refresh(this, c);
            return c;
        }

        // Unity 4 shortcuts
        public Camera camera => GetComponent<Camera>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();

        // Messages
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Alive();
            bool got = World.SendToObject(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            Alive();
            bool got = false;
            for (var t = tr; t != null; t = t.par) got |= World.SendToObject(t.go, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Alive();
            bool got = false;
            Walk(false, g => { got |= World.SendToObject(g, methodName, parameter); return true; });
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Finding
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var segs = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segs.Length == 0) return null;
            foreach (var g in World.objects.ToArray())
            {
                if (g.destroyed || g.objName != segs[^1] || !g.ActiveH()) continue;
                var t = g.tr; int i = segs.Length - 1;
                while (i > 0 && t.par != null && t.par.go.objName == segs[i - 1]) { t = t.par; i--; }
                if (i == 0 && (!rooted || t.par == null)) return g;
            }
            return null;
        }
        /// <summary>
        /// An undefined tag just matches nothing here, giving an empty array; Unity throws for a
        /// tag that is not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            World.objects.Where(g => !g.destroyed && g.ActiveH() && g.tagName == tag).ToArray();
    }
}
