/*
 * Spins the object clockwise about its local forward axis in discrete steps, one step each time a
 * countdown timer reaches zero.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    public Transform myTransform;
    public float updateInterval = 0.1f;
    public float rotateSpeed = 30f;

    private void Start()
    {
        myTransform = transform;
    }

    private void Update()
    {
        if (updateInterval <= 0.0f)
        {
            // Turns by rotateSpeed degrees per step, not per second, since no deltaTime scales it.
            myTransform.Rotate(-Vector3.forward * rotateSpeed);
            // Resets to a fixed 0.1 seconds, so any interval set in the Inspector only delays the
            // first step.
            updateInterval = 0.1f;
        }
        updateInterval -= Time.deltaTime;
    }
}
