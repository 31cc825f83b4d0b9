using UnityEngine;

/// <summary>
/// An explosion taken from one of ExplosionManager's pools. Play turns it to a random angle, so
/// repeated blasts differ, and lets its particles burst; after lifeTime it deactivates itself,
/// which hands it back to its pool.
/// </summary>
public class ExplosionRotationControl : MonoBehaviour
{
    public float lifeTime = 2f;

    public void Play()
    {
        transform.rotation = Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
        SetEmit(true);
        CancelInvoke("Finish");
        Invoke("Finish", lifeTime);
    }

    void Finish()
    {
        SetEmit(false);
        gameObject.SetActiveRecursively(false);
    }

    void SetEmit(bool emit)
    {
        foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>())
        {
            emitter.emit = emit;
        }
    }
}
