// Stand-in for the Unity engine: the immediate-mode GUI, used only by debug OnGUI code that never runs; it draws nothing.
namespace UnityEngine
{
    public class GUIStyle { public int fontSize { get; set; } }
    public class GUISkin : Object { public GUIStyle label { get; } = new GUIStyle(); }
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
    }
    public class GUILayoutOption { }
    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }
}
