/*
 * Groups waypoints under five named children of the PatrolPoint object and uses one group at a
 * time. Awake collects each group's AutoWayPoint components, then RebuildWaypointList picks a
 * group at random and recomputes links only among that group's points. FindClosest and the debug
 * lines drawn in Update work on that active group.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoWayPointManager : MonoBehaviour {
	public List<AutoWayPoint> waypoints;
	public List<Transform> patrolParent;
	public List<AutoWayPoint>[] list;
	
	public int currentPatrolParentIndex;
	public bool isDrawLine = true;
	
	void Awake() {
		Transform patrol = GameObject.Find("PatrolPoint").transform;
		patrolParent.Add(patrol.Find("PatrolPoint1"));
		patrolParent.Add(patrol.Find("PatrolPoint2"));
		patrolParent.Add(patrol.Find("PatrolPoint3"));
		patrolParent.Add(patrol.Find("PatrolPoint4"));
		patrolParent.Add(patrol.Find("PatrolPoint5"));
		list = new List<AutoWayPoint>[patrolParent.Count];
		for(int i = 0 ; i < patrolParent.Count ; i++){
			list[i] = new List<AutoWayPoint>(patrolParent[i].GetComponentsInChildren<AutoWayPoint>());
		}
		RebuildWaypointList();
	}

	void Update() {	
		if(isDrawLine) {
			foreach(AutoWayPoint point in waypoints){		
				foreach(AutoWayPoint connected in point.connected){
					if(Physics.Linecast(point.transform.position, connected.transform.position))
						Debug.DrawLine(point.transform.position, connected.transform.position, Color.red); 
					else
						Debug.DrawLine(point.transform.position, connected.transform.position, Color.blue); 
				}
			}
		}
	}
	
	/// <summary>
	/// With more than one group, this keeps drawing until the index differs from the current one,
	/// so two rebuilds in a row never reuse a group. The first call likewise skips the starting
	/// value of currentPatrolParentIndex.
	/// </summary>
	public void RebuildWaypointList() {
		while(true) {
			if(patrolParent.Count == 1) {
				currentPatrolParentIndex = 0;
				break;	
			}
			int randomIndex = Random.Range(0,patrolParent.Count);
			if(randomIndex == currentPatrolParentIndex)
				continue;
			else {
				currentPatrolParentIndex = randomIndex;
				break;
			}
		}
		
		waypoints = list[currentPatrolParentIndex];
		foreach(AutoWayPoint wp in waypoints) {
			wp.RecalculateConnectedWaypoints(waypoints);
		}
	}
	
	/// <summary>
	/// The active list must not be empty, because waypoints[0] is read first. The strict &lt; keeps
	/// the earlier point on ties: distances 5, 3, 3 return the second point.
	/// </summary>
	public AutoWayPoint FindClosest(Vector3 pos) {
		AutoWayPoint closestWP = waypoints[0];
		float distance = Vector3.Distance(closestWP.transform.position, pos);
		foreach(AutoWayPoint wp in waypoints) {
			float tmp = Vector3.Distance(wp.transform.position, pos);
			if(tmp < distance) {
				distance = tmp;
				closestWP = wp;
			}
		}
		return closestWP;
	}
}
