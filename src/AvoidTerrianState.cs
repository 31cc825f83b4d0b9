/*
 * Steers an AI entity away from objects tagged Terrain or SkyBox by probing around its collider
 * with raycasts and rotating toward a corrected heading. AIExcute reruns the probe only once per
 * detectTerrianIntervalTime, using avoidTerrianStartTime as the last-probe time, and sets
 * isTouchTerrian from the result. While that flag is set, doAvoidTerrian re-probes every
 * rotatePersistTime seconds to refresh a target rotation, and rotates toward it every tick at
 * rotateSpeed. getUpdatedDir normalizes each probe result and raises its Y to at least 0.5, so
 * escapes always lean upward.
 */
using UnityEngine;

public class AvoidTerrianState : State
{
    private static AvoidTerrianState single;
    private float rotateSpeed = 60f;
    private float rotatePersistTime = 0.3f;
    public static float avoidTerrianPersistTime = 2f;
    private AvoidTerrianState()
    {

    }

    public static AvoidTerrianState Instance()
    {
        if (single == null)
            single = new AvoidTerrianState();
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
    }

    public bool AIExcute(ref AIEntity entity)
    {
        // Example: with an interval of 0.5 and the last probe at 10 s, the next probe runs on the
        // first tick after 10.5 s. Between probes, the previous flag and direction are reused.
        if (entity.avoidTerrianStartTime + entity.detectTerrianIntervalTime < Time.time)
        {
            entity.avoidTerrianStartTime = Time.time;
            Vector3 dir = Vector3.zero;
            if (isInAvoidTerrianCondition(ref entity, ref dir))
            {
                entity.isTouchTerrian = true;
                // Stamping the rotate time here delays doAvoidTerrian's first refresh by
                // rotatePersistTime. Until then it turns toward whatever rotation the entity
                // already stored, which AvoidOutRangeState also writes.
                entity.currentGlobalLastRotateTime = Time.time;
                entity.currentDir = dir;
                entity.currentDir = getUpdatedDir(entity.currentDir);
            }
            else
            {
                entity.isTouchTerrian = false;
            }
        }
        if (entity.isTouchTerrian)
        {
            doAvoidTerrian(ref entity);
            EnemyAIUtil.debugInfo("execute AvoidTerrianState");
            return true;
        }
        return false;
    }

    public void AIExit(AIEntity entity)
    {
    }

    public bool isInAvoidTerrianCondition(ref AIEntity srcEntity, ref Vector3 dir)
    {
        Transform srcTransform = srcEntity.AIObj.transform;
        Vector3 org = srcTransform.forward;
        dir = GetAvoidDir(ref srcEntity);
        // GetAvoidDir starts from forward and only counted hits add to it, so with no hit it
        // returns forward unchanged. Unity's Vector3 inequality is approximate, so tiny
        // differences count as equal.
        if (dir != org)
        {
            // This normalizes the direction stored by an earlier probe; AIExcute replaces
            // currentDir with the new direction right after.
            srcEntity.currentDir = getUpdatedDir(srcEntity.currentDir);
            return true;
        }
        return false;
    }

    public Vector3 getUpdatedDir(Vector3 direction)
    {
        Vector3 finalDir = direction.normalized;
        // The clamp is applied after normalizing and the result is not renormalized: (1, 0, 0)
        // becomes (1, 0.5, 0). LookRotation accepts this because only the direction matters.
        if (finalDir.y < 0.5f)
            finalDir.y = 0.5f;
        return finalDir;
    }

    public void doAvoidTerrian(ref AIEntity entity)
    {
        // The target rotation is refreshed at most every 0.3 seconds, but rotation toward it still
        // happens every tick.
        if ((entity.currentGlobalLastRotateTime + this.rotatePersistTime) < Time.time)
        {
            entity.currentGlobalLastRotateTime = Time.time;
            entity.currentDir = GetAvoidDir(ref entity);
            entity.currentDir = getUpdatedDir(entity.currentDir);
            entity.currentGlobalQuaternion = Quaternion.LookRotation(entity.currentDir, Vector3.up);
        }
        EnemyAIUtil.setRotateDirection_new2(ref entity, entity.currentGlobalQuaternion, rotateSpeed);

    }

    public Vector3 GetAvoidDir(ref AIEntity srcEntity)
    {
        Transform srcTransfrom = srcEntity.AIObj.transform;
        float detectDistance = srcEntity.hitActorDistance;
        RaycastHit hitInfo;
        // Probe origins are offsets built from the collider's bounds extents and placed with
        // TransformPoint. Two sit at the lower front corners, two at the sides, and two above and
        // below the centre; the vertical ones are offset by the X extent.
        Vector3 boundExt = srcTransfrom.collider.bounds.extents;
        Vector3 rightDown = srcTransfrom.TransformPoint(new Vector3(-boundExt.x, -boundExt.y, boundExt.z));
        Vector3 rightUp = srcTransfrom.TransformPoint(new Vector3(boundExt.x, -boundExt.y, boundExt.z));
        Vector3 leftCenter = srcTransfrom.TransformPoint(new Vector3(-boundExt.x, 0, 0));
        Vector3 rightCenter = srcTransfrom.TransformPoint(new Vector3(boundExt.x, 0, 0));
        Vector3 upCenter = srcTransfrom.TransformPoint(new Vector3(0, boundExt.x, 0));
        Vector3 downCenter = srcTransfrom.TransformPoint(new Vector3(0, -boundExt.x, 0));

        bool isBreakRightDown = false;
        Vector3 avoidDir = srcTransfrom.forward;
        // Forward probes use the full hitActorDistance, and the second corner is tried only if the
        // first missed. A hit adds the surface normal times 20, which outweighs the unit forward
        // vector. For example, facing +Z into a wall with normal (0, 0, -1) gives (0, 0, -19),
        // which getUpdatedDir turns into (0, 0.5, -1).
        if (Physics.Raycast(rightDown, srcTransfrom.forward, out hitInfo, detectDistance) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += hitInfo.normal * 20;
            isBreakRightDown = true;
        }
        if (!isBreakRightDown && Physics.Raycast(rightUp, srcTransfrom.forward, out hitInfo, detectDistance) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += hitInfo.normal * 20;
        }
        bool isBreakLeftRight = false;
        // Side and vertical probes reach half the distance and push straight away from the side
        // that was hit. Left is checked first and right only if left missed; likewise up is
        // checked before down.
        if (Physics.Raycast(leftCenter, -srcTransfrom.right, out hitInfo, detectDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += srcTransfrom.right * 20;
            isBreakLeftRight = true;
        }
        if (!isBreakLeftRight && Physics.Raycast(rightCenter, srcTransfrom.right, out hitInfo, detectDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += -srcTransfrom.right * 20;
        }
        bool isBreakUpDown = false;
        if (Physics.Raycast(upCenter, srcTransfrom.up, out hitInfo, detectDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += -srcTransfrom.up * 20;
            isBreakUpDown = true;
        }
        if (!isBreakUpDown && Physics.Raycast(downCenter, -srcTransfrom.up, out hitInfo, srcEntity.hitActorDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += srcTransfrom.up * 20;
        }
        // Counted hits are summed, so several hits can combine into a diagonal escape.
        return avoidDir;
    }

    public Vector3 GetAvoidDir2(ref AIEntity srcEntity)
    {
        Transform srcTransfrom = srcEntity.AIObj.transform;
        float detectDistance = srcEntity.hitActorDistance;
        RaycastHit hitInfo;
        Vector3 boundExt = srcTransfrom.collider.bounds.extents;
        Vector3 rightDown = srcTransfrom.TransformPoint(new Vector3(-boundExt.x, -boundExt.y, boundExt.z));
        Vector3 leftDown = srcTransfrom.TransformPoint(new Vector3(boundExt.x, boundExt.y, boundExt.z));
        Vector3 rightUp = srcTransfrom.TransformPoint(new Vector3(-boundExt.x, -boundExt.y, boundExt.z));
        Vector3 leftUp = srcTransfrom.TransformPoint(new Vector3(boundExt.x, -boundExt.y, boundExt.z));
        Vector3 leftCenter = srcTransfrom.TransformPoint(new Vector3(-boundExt.x, 0, 0));
        Vector3 rightCenter = srcTransfrom.TransformPoint(new Vector3(boundExt.x, 0, 0));
        Vector3 upCenter = srcTransfrom.TransformPoint(new Vector3(0, boundExt.x, 0));
        Vector3 downCenter = srcTransfrom.TransformPoint(new Vector3(0, -boundExt.x, 0));

        // Draws the four forward probe rays for debugging in the editor.
        Debug.DrawLine(rightDown, rightDown + srcTransfrom.forward.normalized * detectDistance, Color.green);
        Debug.DrawLine(leftDown, leftDown + srcTransfrom.forward.normalized * detectDistance, Color.green);
        Debug.DrawLine(rightUp, rightUp + srcTransfrom.forward.normalized * detectDistance, Color.green);
        Debug.DrawLine(leftUp, leftUp + srcTransfrom.forward.normalized * detectDistance, Color.green);

        bool isBreakForward = false;
        Vector3 avoidDir = srcTransfrom.forward;
        // Unlike GetAvoidDir, both first forward probes are tried and each hit adds its normal;
        // the other two are tried only when neither of these hit.
        if (Physics.Raycast(rightDown, srcTransfrom.forward, out hitInfo, detectDistance) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += hitInfo.normal * 20;
            isBreakForward = true;
        }
        if (Physics.Raycast(rightUp, srcTransfrom.forward, out hitInfo, detectDistance) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += hitInfo.normal * 20;
            isBreakForward = true;
        }
        if (!isBreakForward)
        {
            if (Physics.Raycast(leftDown, srcTransfrom.forward, out hitInfo, detectDistance) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
            {
                avoidDir += hitInfo.normal * 20;
            }
            if (Physics.Raycast(leftUp, srcTransfrom.forward, out hitInfo, detectDistance) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
            {
                avoidDir += hitInfo.normal * 20;
            }
        }
        bool isBreakLeftRight = false;
        if (Physics.Raycast(leftCenter, -srcTransfrom.right, out hitInfo, detectDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += srcTransfrom.right * 20;
            isBreakLeftRight = true;
        }
        if (!isBreakLeftRight && Physics.Raycast(rightCenter, srcTransfrom.right, out hitInfo, detectDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += -srcTransfrom.right * 20;
        }
        bool isBreakUpDown = false;
        if (Physics.Raycast(upCenter, srcTransfrom.up, out hitInfo, detectDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += -srcTransfrom.up * 20;
            isBreakUpDown = true;
        }
        if (!isBreakUpDown && Physics.Raycast(downCenter, -srcTransfrom.up, out hitInfo, srcEntity.hitActorDistance / 2.0f) && hitInfo.transform != srcTransfrom && isHitSpecifyObject(ref srcEntity, hitInfo))
        {
            avoidDir += srcTransfrom.up * 20;
        }
        return avoidDir;
    }

    public bool isHitSpecifyObject(ref AIEntity srcEntity, RaycastHit hit)
    {
        // Hits on objects with any other tag are ignored by every probe.
        if (hit.transform.tag == "Terrain" || hit.transform.tag == "SkyBox")
        {
            return true;
        }
        return false;
    }
}
