// Stand-in for Unity's AudioSource and AudioClip (UnityEngine): plain, holds what is set; plays nothing (a clip "plays" for its length).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
        public bool isReadyToPlay { get { return true; } }
    }

    public sealed class AudioSource : Behaviour
    {
        float startedAt = -1f;
        bool paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public float dopplerLevel { get; set; } = 1f;

        public float time
        {
            get { return isPlaying ? Time.time - startedAt : 0f; }
            set { startedAt = Time.time - value; }
        }

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0f || paused || clip == null) return false;
                return loop || Time.time - startedAt < clip.length;
            }
        }

        public void Play() { if (clip != null) { startedAt = Time.time; paused = false; } }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { startedAt = -1f; paused = false; }
        public void Pause() { if (startedAt >= 0f) paused = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
