// Stand-in for Unity's legacy particles and ParticleSystem (UnityEngine): plain, holds emit flags and settings; shows nothing.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public int particleCount { get { return 0; } }
        public void ClearParticles() { }
        public void Emit() { }
        public void Emit(int count) { }
    }

    public sealed class ParticleAnimator : Component
    {
        public bool doesAnimateColor { get; set; } = true;
        public Color[] colorAnimation { get; set; } = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
        public bool autodestruct { get; set; }
    }

    public sealed class ParticleRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        float startedAt = -1f;
        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get { return startedAt >= 0f && (loop || Time.time - startedAt < duration); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
        public void Emit(int count) { }
    }
}
