// Stand-in for the Unity engine: the one engine world (live objects, script calls, frames, destruction, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class World
    {
        internal const double Dt = 1.0 / 60.0;
        internal static int buildingAssets, frame, loadedLevel;
        internal static double time;
        internal static float timeScale = 1f;
        internal static object pendingLoad;
        internal static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
        static readonly HashSet<Object> dying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly List<Coroutine> cos = new List<Coroutine>();
        sealed class Inv { public MonoBehaviour mb; public string name; public double due; public float rate; public bool dead; }
        static readonly List<Inv> invokes = new List<Inv>();

        // ---- Types and components
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type TypeByName(string n)
        {
            if (typeCache.TryGetValue(n, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                t = ts.FirstOrDefault(x => (x.Name == n || x.FullName == n) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) break;
            }
            return typeCache[n] = t;
        }

        internal static Component CreateComponent(Type type, GameObject g)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component type");
            if (type == typeof(Transform)) return g.tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in rc.types)
                    if (rt != null && g.Find(rt) == null && !rt.IsAbstract) CreateComponent(rt, g);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.comps.Add(c);
            if (c is MonoBehaviour mb && g.live) behaviours.Add(mb);
            return c;
        }

        // ---- Activation (Awake / OnEnable / OnDisable)
        internal static void Refresh(GameObject g, Component only = null)
        {
            if (!g.live) return;
            if (only != null) { if (only is MonoBehaviour m) RefreshB(m); return; }
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) RefreshB(mb);
            foreach (var k in g.tr.kids.ToArray()) Refresh(k.go);
        }

        internal static void RefreshB(MonoBehaviour mb)
        {
            var g = mb.go;
            if (mb.destroyed || !g.live || dying.Contains(g)) return;
            bool act = g.ActiveH();
            if (act && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed) return;
                act = g.ActiveH();
            }
            bool on = act && mb.en;
            if (on && !mb.onState) { mb.onState = true; Send(mb, "OnEnable"); }
            else if (!on && mb.onState) { mb.onState = false; Send(mb, "OnDisable"); }
            if (!act) StopCo(mb, c => true);
        }

        // ---- Messages
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(Object); x = x.BaseType)
                foreach (var m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
            return methodCache[(t, name)] = list.ToArray();
        }

        internal static MethodInfo Pick(Type t, string name, bool hasArg, object arg = null)
        {
            var ms = Methods(t, name);
            if (ms.Length == 0) return null;
            if (hasArg)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return ms[0];
        }

        static object Fit(object a, Type t)
        {
            if (a == null ? !t.IsValueType : t.IsInstanceOfType(a)) return a;
            try { if (a is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(a, t); } catch { }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { Fit(arg, ps[0].ParameterType) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// Calls a method by name on one script (any access), starting it as a coroutine if it is one.
        internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var m = Pick(mb.GetType(), name, hasArg, arg);
            if (m == null) return false;
            if (Call(mb, m, arg) is IEnumerator e && !mb.destroyed) StartCo(mb, e, null);
            return true;
        }

        internal static bool SendToObject(GameObject g, string name, object arg)
        {
            if (!g.live || !g.ActiveH()) return false;
            bool got = false;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) got |= Send(mb, name, arg, arg != null);
            return got;
        }

        // ---- Invoke
        internal static void AddInvoke(MonoBehaviour mb, string name, float t, float rate) =>
            invokes.Add(new Inv { mb = mb, name = name, due = time + Math.Max(0f, t), rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var i in invokes) if (ReferenceEquals(i.mb, mb) && (name == null || i.name == name)) i.dead = true;
            invokes.RemoveAll(i => i.dead);
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.dead) continue;
                if (i.mb.destroyed) { i.dead = true; continue; }
                if (time + 1e-6 < i.due) continue;
                if (i.rate > 0) i.due += i.rate; else i.dead = true;
                if (!Send(i.mb, i.name)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
            }
            invokes.RemoveAll(i => i.dead);
        }

        // ---- Coroutines
        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e, string name)
        {
            if (e == null) return null;
            if (!mb.go.live || !mb.go.ActiveH())
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.go.objName + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, methodName = name, routine = e };
            co.stack.Push(e);
            cos.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finished(co); return; }
                    continue;
                }
                co.yieldFrame = frame;
                switch (top.Current)
                {
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case WaitForSeconds w: co.wait = Coroutine.Wait.Seconds; co.until = time + w.seconds; return;
                    case WaitForEndOfFrame _: co.wait = Coroutine.Wait.EndOfFrame; return;
                    case WWW w: co.wait = Coroutine.Wait.Www; co.www = w; return;
                    case Coroutine c when !c.done: co.wait = Coroutine.Wait.Co; co.other = c; return;
                    default: co.wait = Coroutine.Wait.Frame; return;
                }
            }
        }

        static void Finished(Coroutine co)
        {
            co.done = true;
            foreach (var p in cos.ToArray())
                if (!p.done && p.wait == Coroutine.Wait.Co && ReferenceEquals(p.other, co) && !p.owner.destroyed && p.owner.go.ActiveH()) Resume(p);
        }

        static bool Ready(Coroutine co) => co.wait switch
        {
            Coroutine.Wait.Frame => frame > co.yieldFrame,
            Coroutine.Wait.Seconds => frame > co.yieldFrame && time + 1e-6 >= co.until,
            Coroutine.Wait.Www => co.www.isDone,
            Coroutine.Wait.Co => co.other.done,
            _ => false
        };

        static void RunCos(bool endOfFrame)
        {
            foreach (var co in cos.ToArray())
            {
                if (co.done) continue;
                var mb = co.owner;
                if (mb.destroyed || !mb.go.live || !mb.go.ActiveH()) { co.done = true; continue; }
                if (endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame : co.wait != Coroutine.Wait.EndOfFrame && Ready(co)) Resume(co);
            }
            cos.RemoveAll(c => c.done);
        }

        internal static void StopCo(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var co in cos) if (ReferenceEquals(co.owner, mb) && which(co)) co.done = true;
        }

        // ---- Destruction
        internal static void QueueDestroy(Object o, float t) => doomed.Add((o, time + Math.Max(0f, t)));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed || dying.Contains(o)) return;
            switch (o)
            {
                case GameObject g: DestroyGO(g); break;
                case Transform t: Debug.LogError("Can't destroy Transform component of '" + t.go.objName + "'."); break;
                case Component c:
                    dying.Add(c);
                    if (c is MonoBehaviour mb) Teardown(mb, true);
                    c.destroyed = true;
                    c.go.comps.Remove(c);
                    dying.Remove(c);
                    break;
                default: o.destroyed = true; break;
            }
        }

        static void Teardown(MonoBehaviour mb, bool destroy)
        {
            if (mb.onState) { mb.onState = false; Send(mb, "OnDisable"); }
            if (destroy && mb.awoken && mb.go.live) Send(mb, "OnDestroy");
            StopCo(mb, c => true);
            CancelInvoke(mb, null);
        }

        static void DestroyGO(GameObject g)
        {
            var all = new List<GameObject>();
            void Collect(GameObject x) { all.Add(x); foreach (var k in x.tr.kids) Collect(k.go); }
            Collect(g);
            foreach (var x in all) dying.Add(x);
            foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb && mb.onState) { mb.onState = false; Send(mb, "OnDisable"); }
            foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Teardown(mb, true);
            g.tr.par?.kids.Remove(g.tr);
            foreach (var x in all)
            {
                foreach (var c in x.comps) c.destroyed = true;
                x.destroyed = true;
                dying.Remove(x);
            }
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = doomed.Where(d => d.at <= time + 1e-6).ToList();
                if (due.Count == 0) break;
                doomed.RemoveAll(d => d.at <= time + 1e-6);
                foreach (var d in due) DestroyNow(d.o);
            }
        }

        // ---- Cloning
        internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) { var o = original.ShallowCopy(); o.objName = original.objName + "(Clone)"; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool asset = buildingAssets > 0;
            var root = Shell(src, map, asset);
            root.objName = src.objName + "(Clone)";
            root.tr.lp = pos ?? src.tr.position;
            root.tr.lr = rot ?? src.tr.rotation;
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
            if (!asset) Refresh(root);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject Shell(GameObject s, Dictionary<object, object> map, bool asset)
        {
            var n = new GameObject(s.objName, asset, s.placeholder) { tagName = s.tagName, layer = s.layer, selfActive = s.selfActive };
            n.tr.lp = s.tr.lp; n.tr.lr = s.tr.lr; n.tr.ls = s.tr.ls;
            map[s] = n; map[s.tr] = n.tr;
            foreach (var c in s.comps.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component d;
                try { d = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch { d = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType()); }
                d.go = n;
                n.comps.Add(d);
                if (d is Behaviour b) b.en = ((Behaviour)c).en;
                if (d is MonoBehaviour mb && !asset) behaviours.Add(mb);
                map[c] = d;
            }
            foreach (var k in s.tr.kids.ToArray())
            {
                if (k.destroyed) continue;
                var kn = Shell(k.go, map, asset);
                kn.tr.par = n.tr; n.tr.kids.Add(kn.tr);
            }
            return n;
        }

        static bool EngineBase(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        /// <summary>
        /// All instance fields of script classes are copied here, private and non-serialized ones
        /// included, and arrays, generic lists, dictionaries and user-type objects are deep-copied,
        /// while Unity's Instantiate copies only serialized fields and the clone's other fields
        /// keep the values its own construction gives.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); !EngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, MapValue(f.GetValue(src), map, depth));
        }

        static bool UserType(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return t.Assembly != typeof(object).Assembly && !n.StartsWith("System") && !n.StartsWith("Microsoft") && !n.StartsWith("netstandard");
        }

        static object MapValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : v;
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Type) return v;
            if (map.TryGetValue(v, out var seen)) return seen;
            if (depth > 32) return v;
            if (v is Delegate d)
            {
                try
                {
                    if (d.GetInvocationList().Length == 1 && d.Target is Object target && map.TryGetValue(target, out var nt))
                        return Delegate.CreateDelegate(d.GetType(), nt, d.Method);
                }
                catch { }
                return v;
            }
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(MapValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                if (v is IList l)
                {
                    var nl = (IList)Activator.CreateInstance(t);
                    map[v] = nl;
                    foreach (var x in l) nl.Add(MapValue(x, map, depth + 1));
                    return nl;
                }
                if (v is IDictionary dict)
                {
                    var nd = (IDictionary)Activator.CreateInstance(t);
                    map[v] = nd;
                    foreach (DictionaryEntry e in dict) nd[MapValue(e.Key, map, depth + 1)] = MapValue(e.Value, map, depth + 1);
                    return nd;
                }
            }
            if (!UserType(t)) return v;
            var n = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, MapValue(f.GetValue(v), map, depth + 1));
            return n;
        }

        // ---- Frames and scenes
        internal static void Step()
        {
            var sw = Stopwatch.StartNew();
            frame++;
            // Game time grows by a fixed 1/60 s times timeScale each step, whatever real time has
            // passed, unlike Unity, where deltaTime follows the measured frame time; steps are
            // paced to real time only while a WWW request is running.
            time += Dt * timeScale;
            Input.NextFrame();
            for (int pass = 0; pass < 8; pass++)
            {
                var todo = behaviours.FindAll(b => !b.started && b.onState && !b.destroyed);
                if (todo.Count == 0) break;
                foreach (var b in todo) if (!b.started && b.onState && !b.destroyed) { b.started = true; Send(b, "Start"); }
            }
            foreach (var b in behaviours.ToArray()) if (b.started && b.onState && !b.destroyed) Send(b, "Update");
            RunInvokes();
            RunCos(false);
            Physics.StepTriggers();
            foreach (var b in behaviours.ToArray()) if (b.started && b.onState && !b.destroyed) Send(b, "LateUpdate");
            ProcessDestroys();
            RunCos(true);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingLoad != null)
            {
                var p = pendingLoad;
                pendingLoad = null;
                if (p is int i) LoadScene(i); else LoadScene(scenes.FindIndex(s => s.name == (string)p), (string)p);
            }
            if (WWW.inFlight > 0)
            {
                var left = 1000.0 / 60 - sw.Elapsed.TotalMilliseconds;
                if (left > 0) System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(left));
            }
        }

        internal static void LoadScene(int index, string asked = null)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Level '" + (asked ?? index.ToString()) + "' couldn't be loaded: it is not in the scenes the host added."); return; }
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr.par == null && !g.dontDestroy) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            loadedLevel = index;
            scenes[index].build();
            foreach (var b in behaviours.ToArray()) if (b.onState && !b.destroyed) Send(b, "OnLevelWasLoaded", index, true);
        }

        internal static void Quit()
        {
            foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.go.live) Send(b, "OnApplicationQuit");
            quit = true;
        }

        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr.par == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); doomed.Clear(); cos.Clear(); invokes.Clear(); dying.Clear();
            time = 0; frame = 0; timeScale = 1f;
            pendingLoad = null; quit = false; loadedLevel = 0;
            Input.Reset();
            Physics.Reset();
            Resources.Reset();
        }
    }
}
