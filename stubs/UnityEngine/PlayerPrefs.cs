// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file (GAME_PREFS, default playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values are kept in one dictionary, tagged by type, and loaded once from the JSON file; a
    /// file that cannot be read leaves it empty with a warning. Save writes the file as "int",
    /// "float" and "string" sections.
    /// </summary>
    public class PlayerPrefsException : Exception { public PlayerPrefsException(string m) : base(m) { } }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> data;

        internal static string Path
        {
            get => path ??= Environment.GetEnvironmentVariable("GAME_PREFS") is string e && e.Length > 0 ? e : "playerprefs.json";
            set { path = value; data = null; }
        }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(Path))
                        using (var doc = JsonDocument.Parse(File.ReadAllText(Path)))
                            foreach (var kind in doc.RootElement.EnumerateObject())
                                foreach (var p in kind.Value.EnumerateObject())
                                    data[p.Name] = kind.Name == "int" ? p.Value.GetInt32() : kind.Name == "float" ? p.Value.GetSingle() : (object)p.Value.GetString();
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + Path + ": " + e.Message); }
                return data;
            }
        }

        public static void Save()
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kind in new[] { "int", "float", "string" })
                {
                    w.WriteStartObject(kind);
                    foreach (var kv in Data)
                        switch (kv.Value)
                        {
                            case int i when kind == "int": w.WriteNumber(kv.Key, i); break;
                            case float f when kind == "float": w.WriteNumber(kv.Key, f); break;
                            case string s when kind == "string": w.WriteString(kv.Key, s); break;
                        }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path, ms.ToArray());
        }

        /// <summary>
        /// Each Set rewrites the whole file at once, while Unity keeps changes in memory until Save
        /// is called or the application quits normally.
        /// </summary>
        static void Set(string key, object v) { Data[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
    }
}
