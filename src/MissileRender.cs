/*
 * Throttles the missile trail by visibility: emission is 20–45 while a camera sees the renderer
 * and 0.1 otherwise, and emitting is switched back on when disabled.
 */
using UnityEngine;

public class MissileRender : MonoBehaviour
{
	public ParticleRenderer missileRender;
	public ParticleEmitter missileEmit;

	private void OnBecameVisible()
	{
		Debug.Log("OnBecameVisible");
		missileEmit.maxEmission = 45f;
		missileEmit.minEmission = 20f;
	}

	private void OnBecameInvisible()
	{
		Debug.Log("OnBecameInvisible");
		missileEmit.maxEmission = 0.1f;
		missileEmit.minEmission = 0.1f;
	}

	private void OnDisable()
	{
		missileEmit.emit = true;
	}
}
