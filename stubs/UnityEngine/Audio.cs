// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener, and the colliders Collider/BoxCollider.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public int priority = 128;
        public bool mute, loop;
        bool playing;
        double startedAt;

        // Playing until stopped, or until a non-looping clip has run its length in simulated time.
        public bool isPlaying => playing && clip && (loop || Engine.now - startedAt < clip.length);
        public void Play() { playing = clip; startedAt = Engine.now; }
        public void Stop() => playing = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }
}
