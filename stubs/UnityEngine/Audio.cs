// Stand-in for Unity's AudioSource, AudioClip and AudioListener (UnityEngine): plain, holds what is set; plays nothing (a clip "plays" for its length).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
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
        public void Stop() { startedAt = -1f; paused = false; }
        public void Pause() { if (startedAt >= 0f) paused = true; }
        /// <summary>
        /// Both PlayOneShot forms do nothing here and leave isPlaying unchanged; Unity plays the
        /// clip once through this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
