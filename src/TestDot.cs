/*
 * Logs every frame the dot product of this object's and destTF's forward directions.
 */
using UnityEngine;

public class TestDot : MonoBehaviour {
	
	public Transform destTF;
	public Transform srcTF;
	
	void Start () {
		srcTF = transform;
	}
	
	void Update () {
		
		// The result is 1 when the two face the same way, 0 when they are perpendicular and -1
		// when they are opposite.
		Debug.Log("dot="+Vector3.Dot(srcTF.forward,destTF.forward));
	}
}
