/*
 * Component whose only method, OnGotBossBonus, has an empty body.
 */
using UnityEngine;

public class BossBonus : MonoBehaviour {
	

	void OnGotBossBonus()
	{

	}
}
