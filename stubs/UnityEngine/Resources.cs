// Stand-in for the Unity engine: Resources.Load (data files as TextAssets, host prefabs, blank placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public TextAsset() { }
        public string text { get { var s = Encoding.UTF8.GetString(data); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        internal static string Key(string p) => (p ?? "").Replace('\\', '/').Trim('/');
        internal static void Reset() { built.Clear(); cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var key = Key(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var t = Text(key);
                if (t != null) return t;
                // A missing data file that is asked for as a TextAsset logs a warning and gives
                // null here, while Unity's Resources.Load gives null without a warning.
                if (type == typeof(TextAsset)) { Debug.LogWarning("Resources.Load: no data file '" + key + "'"); return null; }
            }
            if (assets.TryGetValue(key, out var make))
            {
                if (!cache.TryGetValue((key, typeof(Object)), out var a) || !a) cache[(key, typeof(Object))] = a = make();
                if (type.IsInstanceOfType(a)) return a;
            }
            if (prefabs.TryGetValue(key, out var build))
            {
                if (!built.TryGetValue(key, out var g) || !g)
                {
                    World.buildingAssets++;
                    try { g = build(); } finally { World.buildingAssets--; }
                    built[key] = g;
                }
                if (type.IsInstanceOfType(g)) return g;
                if (typeof(Component).IsAssignableFrom(type)) { var c = g.GetComponent(type); if (c) return c; }
            }
            // Any other path with no asset gives a cached blank placeholder of the asked type,
            // while Unity's Resources.Load gives null.
            return Blank(key, type);
        }

        static TextAsset Text(string key)
        {
            if (cache.TryGetValue((key, typeof(TextAsset)), out var o) && o) return (TextAsset)o;
            // A path that keeps its file extension also matches here, unlike Unity, where the path
            // must leave the extension out.
            string full = Path.Combine(EngineHost.ResourcesFolder, key), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name)
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            var ta = new TextAsset { data = File.ReadAllBytes(file), objName = name };
            cache[(key, typeof(TextAsset))] = ta;
            return ta;
        }

        static Object Blank(string key, Type type)
        {
            if (cache.TryGetValue((key, type), out var o) && o) return o;
            string name = key.Contains('/') ? key.Substring(key.LastIndexOf('/') + 1) : key;
            if (type == typeof(Object) || type == typeof(GameObject) || type.IsAbstract && !typeof(Component).IsAssignableFrom(type))
                o = new GameObject(name, true, true);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                o = new GameObject(name, true, true).GetComponent(type);  // engine and stand-in types only
                if (!o) return null;
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.objName = name;
            }
            else return null;
            return cache[(key, type)] = o;
        }
    }
}
