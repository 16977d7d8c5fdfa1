// Stand-in for the Unity engine: sound (AudioSource, AudioClip, AudioListener); nothing is heard, the state is kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        double startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        // A clip that does not loop ends after its length (in real time, as sound does).
        public bool isPlaying => playing && !paused && (loop || clip == null || World.realTime - startedAt < clip.length);
        public void Play() { playing = true; paused = false; startedAt = World.realTime; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing) paused = true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
