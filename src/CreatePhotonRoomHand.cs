/*
 * Starting in Start, moves this object endlessly from 40 units below its local position up to that
 * position, linearly, over 0.8 seconds per pass.
 */
using UnityEngine;

public class CreatePhotonRoomHand : MonoBehaviour {

	private Transform myTransform;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		MoveFinger();
	}
	
	private void MoveFinger()
	{
		// MoveFrom starts at the given offset position and tweens back to the current one.
		iTween.MoveFrom(gameObject, iTween.Hash(
			"position", myTransform.localPosition - new Vector3(0, 40, 0),
			"time", 0.8f,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.loop,
			"islocal", true
		));
		
	}
}
