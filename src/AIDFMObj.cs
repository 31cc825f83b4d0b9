/*
 * Component that only stores the srcAITF and dfmRing transform references.
 */
using UnityEngine;

public class AIDFMObj : MonoBehaviour {
	public Transform srcAITF;
	
	public Transform dfmRing;
	
	public AIDFMObj() {
		
	}
}
