/*
 * Holds three per-axis motion flags, with x and y on and z off.
 */
using UnityEngine;

public class ConstrainMotion : MonoBehaviour {	
	public bool xMotion = true;
	public bool yMotion = true;
	public bool zMotion = false;
}
