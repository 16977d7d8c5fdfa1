// Stand-in for the Unity engine: sound (AudioSource, AudioClip, AudioListener); nothing is heard, the settings are kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public void Play() { }
    }

    public class AudioListener : Behaviour
    {
    }
}
