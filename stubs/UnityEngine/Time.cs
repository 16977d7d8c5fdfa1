// Stand-in for the Unity engine: Time (game time advances 1/60 s a frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)World.time;
        public static float deltaTime => (float)(World.Dt * World.timeScale);
        public static int frameCount => World.frame;
        public static float timeScale { get => World.timeScale; set => World.timeScale = value < 0 ? 0 : value; }
    }
}
