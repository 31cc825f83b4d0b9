/*
 * Caches its own transform and its parent transform in Awake.
 */
using UnityEngine;

public class DFMPositionNoZ : MonoBehaviour {
	public Transform myTransform;
	public Transform parent;

	void Awake()
	{
		myTransform = transform;
		parent = myTransform.parent;
	}
}
