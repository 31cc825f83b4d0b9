// Stand-in for Unity's legacy particles and ParticleSystem (UnityEngine): plain, holds emit flags and settings; shows nothing.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public void ClearParticles() { }
        /// <summary>
        /// Does nothing, unlike Unity, which spawns particles; the other Emit methods here are
        /// likewise empty.
        /// </summary>
        public void Emit() { }
        public void Emit(int count) { }
    }

    public sealed class ParticleAnimator : Component
    {
        public Color[] colorAnimation { get; set; } = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
    }

    public sealed class ParticleRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        float startedAt = -1f;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool isPlaying { get { return startedAt >= 0f && (loop || Time.time - startedAt < duration); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
        public void Emit(int count) { }
    }
}
