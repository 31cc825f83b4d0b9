/*
 * Holds a string together with a float time value; it has no behavior.
 */
using UnityEngine;

public class NetInfos
{
	public string str;
	public float time;
}
