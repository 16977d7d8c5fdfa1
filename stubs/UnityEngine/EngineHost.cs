// Stand-in for the Unity engine: the host's handle on it (not Unity's API).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Not Unity's API: lets the host load scenes, step frames, feed input and set the screen and platform.
    public static class EngineHost
    {
        public static void AddScene(string name, Action build) => World.scenes.Add((name, build));
        public static void ClearScenes() => World.scenes.Clear();
        public static void LoadScene(string name)
        {
            int i = World.scenes.FindIndex(s => s.name == name);
            World.LoadScene(i, name);
        }
        public static void LoadScene(int index) => World.LoadScene(index);
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) World.Step(); }
        public static void RunSeconds(float seconds) => Step((int)Math.Ceiling(seconds * 60f - 1e-4));
        public static void Reset() => World.Reset();
        public static void SetTouches(params Touch[] touches) => Input.pending = (Touch[])(touches ?? new Touch[0]).Clone();
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static bool QuitRequested => World.quit;
        public static string PrefsPath { get => PlayerPrefs.Path; set => PlayerPrefs.Path = value; }
        public static string ResourcesFolder { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) => Resources.prefabs[Resources.Key(resourcePath)] = build;
        /// <summary>An asset other than a prefab (a clip, a texture) that an untyped Resources.Load gets as its own type.</summary>
        public static void RegisterAsset(string resourcePath, Func<Object> build) => Resources.assets[Resources.Key(resourcePath)] = build;
        public static GameObject Placeholder(string name) => new GameObject(name, World.buildingAssets > 0, true);
        public static bool IsPlaceholder(GameObject go) => !ReferenceEquals(go, null) && go.placeholder;
        public static IEnumerable<GameObject> RootObjects => World.objects.Where(g => !g.destroyed && g.tr.par == null).ToArray();
    }
}
