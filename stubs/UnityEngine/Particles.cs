// Stand-in for Unity's legacy particles and ParticleSystem (UnityEngine): plain, holds emit flags and settings; shows nothing.
namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position { get; set; }
        public Vector3 velocity { get; set; }
        public float energy { get; set; }
        public float startEnergy { get; set; }
        public float size { get; set; }
        public float rotation { get; set; }
        public Color color { get; set; }
    }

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
        public float emitterVelocityScale { get; set; } = 0.05f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public int particleCount { get { return 0; } }
        public Particle[] particles { get; set; } = new Particle[0];
        public void ClearParticles() { }
        public void Emit() { }
        public void Emit(int count) { }
        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { }
    }

    public sealed class EllipsoidParticleEmitter : ParticleEmitter
    {
        public Vector3 ellipsoid { get; set; } = Vector3.one;
    }

    public sealed class ParticleAnimator : Component
    {
        public bool doesAnimateColor { get; set; } = true;
        public Color[] colorAnimation { get; set; } = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
        public Vector3 worldRotationAxis { get; set; }
        public Vector3 localRotationAxis { get; set; }
        public float sizeGrow { get; set; }
        public Vector3 rndForce { get; set; }
        public Vector3 force { get; set; }
        public float damping { get; set; } = 1f;
        public bool autodestruct { get; set; }
    }

    public sealed class ParticleRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public float cameraVelocityScale { get; set; }
        public float maxParticleSize { get; set; } = 0.25f;
    }

    public sealed class ParticleSystem : Component
    {
        float startedAt = -1f;
        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float emissionRate { get; set; } = 10f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;
        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return startedAt >= 0f && (loop || Time.time - startedAt < duration); } }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { startedAt = Time.time; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { startedAt = -1f; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { }
        public void Clear() { }
        public void Emit(int count) { }
    }
}
