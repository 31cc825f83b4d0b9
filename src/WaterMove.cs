/*
 * Scrolls the water material's _NormalSpeed value with time, keeping only the fractional part so
 * it cycles through 0 to 1 every 25 seconds.
 */
using UnityEngine;

public class WaterMove : MonoBehaviour {
	private Material waterMat;
	
	private float moveOffset;
	private	float normalSpeed = 0.04f;
	
	void Start () {
		waterMat = transform.GetComponent<MeshRenderer>().sharedMaterial;
	}
	
	void LateUpdate () {
		moveOffset = Time.time*normalSpeed;
		waterMat.SetFloat("_NormalSpeed", moveOffset - Mathf.Floor(moveOffset));
	}
}
