/*
 * Builds one ordered patrol route from the descendants of four named groups under the scene object
 * FixedPatrolPoint, and lets AI entities walk it. FindClosest records the nearest point's index on
 * the entity. FixedPickNextWayPoint advances that index around the route, wrapping back to the
 * start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class FixedAutoWayPointManager : MonoBehaviour {
    public bool isDrawLine = false;
    public List<Transform> patrolParent = new List<Transform>();
    public List<Transform> list = new List<Transform>();

	void Awake () {
        
        Transform parents = GameObject.Find("FixedPatrolPoint").transform;
        patrolParent.Add(parents.Find("PatrolPoint1"));
        patrolParent.Add(parents.Find("PatrolPoint2"));
        patrolParent.Add(parents.Find("PatrolPoint3"));
        patrolParent.Add(parents.Find("PatrolPoint4"));
        for (int index = 0; index < this.patrolParent.Count; index++ )
        {
            // GetComponentsInChildren includes the group's own transform, which is skipped below,
            // and nested descendants, which are kept in hierarchy order.
            List<Transform> childrenList = new List<Transform>(patrolParent[index].GetComponentsInChildren<Transform>());
            foreach (Transform child in childrenList)
            {
                if (child == patrolParent[index])
                {
                    continue;
                }
                this.list.Add(child);
            }
        }
	}

    public Transform FindClosest(ref AIEntity entity, Vector3 pos)
    {
        // Requires a non-empty list, since indexing the first entry would throw; on a tie the
        // lower index is kept.
        Transform result = this.list[0];
        int closestIndex = 0;
        float distance = Vector3.Distance(result.position, pos);
        for (int i = 0,alength = this.list.Count; i < alength; i++)
        {
            Transform node = this.list[i];
            float currentDistance = Vector3.Distance(node.position, pos);
            if (currentDistance < distance)
            {
                distance = currentDistance;
                result = node;
                closestIndex = i;
            }
        }
        entity.currentFixedPointIndex = closestIndex;
        return result;
    }

    //采向下一个点
    public Transform FixedPickNextWayPoint(ref AIEntity entity)
    {
        Transform result;
        // With 12 points, index 11 wraps to 0, so the route loops from the last group back to the
        // first.
        if (entity.currentFixedPointIndex == (this.list.Count - 1))
            entity.currentFixedPointIndex = 0;
        else
        {
            entity.currentFixedPointIndex++;
        }
        result = this.list[entity.currentFixedPointIndex];
        return result;
    }
}
