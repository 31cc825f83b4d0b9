/*
 * Links each waypoint to the others it can see: a pair is connected when a capsule of radius 0.25
 * between the two positions overlaps no collider. The static waypoints list is shared by every
 * instance, while connected belongs to each instance and is rebuilt from scratch on every
 * recalculation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoWayPoint : MonoBehaviour {
    public static ArrayList waypoints = new ArrayList();
    public ArrayList connected = new ArrayList();

    private static float kLineOfSightCapsuleRadius = 0.25f;

    void RebuildWaypointList() {
        AutoWayPoint[] objects = FindObjectsOfType(typeof(AutoWayPoint)) as AutoWayPoint[];
        Debug.Log("objects.Length=" + objects.Length);
        waypoints = new ArrayList(objects);
        foreach(AutoWayPoint wp in waypoints) {
            wp.RecalculateConnectedWaypoints();
        }
    }


    public void RecalculateConnectedWaypoints() {
        connected = new ArrayList();
        foreach(AutoWayPoint wp in waypoints) {
            if(wp == this)
                continue;
            
            if(!Physics.CheckCapsule(transform.position, wp.transform.position, kLineOfSightCapsuleRadius)) {
                connected.Add(wp);
            }
        }
    }
    /// <summary>
    /// Runs the same test against a caller-supplied list instead of the static one. The capsule
    /// from A to B matches the one from B to A, so points checked against the same list link each
    /// other both ways.
    /// </summary>
    public void RecalculateConnectedWaypoints(List<AutoWayPoint> waypoints) {
        connected = new ArrayList();
        foreach(AutoWayPoint wp in waypoints) {
            if(wp == this)
                continue;
            
            if(!Physics.CheckCapsule(transform.position, wp.transform.position, kLineOfSightCapsuleRadius)) {
                connected.Add(wp);
            }
        }
    }
}
