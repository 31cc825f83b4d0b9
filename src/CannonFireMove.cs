/*
 * Hides the cannon's fire on start, then spins its fire transforms by a fresh random angle every
 * frame while the object is active.
 */
using System;
using System.Diagnostics;
using Debug=UnityEngine.Debug;
using UnityEngine;
using Random = UnityEngine.Random;

public class CannonFireMove : MonoBehaviour {

	public Transform fireMid1;
	public Transform fireMid2;
	public Transform fireMid3;
	public Transform fireMid4;
	public Transform fireLong;
	public Transform fireLong2;

	void Start () {
		// Deactivating here means Update does not run until the object is reactivated.
		this.gameObject.SetActiveRecursively(false);
	}
	
	void Update () {
		// One 0–60 degree angle is shared per frame, so each mid pair turns equally in opposite
		// directions.
		float rrr = Random.value*60f;
		fireMid1.Rotate(0f,rrr,0f, Space.Self);
		fireMid2.Rotate(0f,-rrr,0f, Space.Self);
		fireMid3.Rotate(0f,rrr,0f, Space.Self);
		fireMid4.Rotate(0f,-rrr,0f, Space.Self);
		fireLong.Rotate(rrr,0f,0f, Space.Self);
		fireLong2.Rotate(rrr,0f,0f, Space.Self);
	}
}
