/*
 * In LateUpdate, moves and turns this camera toward a point on a polyline built in Awake from
 * path's children. setPosition finds the path point nearest target and walks along the path to a
 * point at least distance away. It places the camera on that segment's line at about distance from
 * target, then lerps position and rotation toward it. When the static prevPos is false, the next
 * call leaves the position unchanged and sets it; Respawn clears it.
 */
using System;
using UnityEngine;

[Serializable]
public class MySmoothFollow : MonoBehaviour
{
    public Transform target;
    public GameObject path;
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public float smoothTime = 0.5f;
    private Vector3 velocity = Vector3.zero;
    private Vector3[] pathPoint;
    private int pointcount;
    private int actualPathPoint;
    private int prevClosestPointIndex;
    private Vector3 prevCurPos;
    public static bool prevPos;

    public new void Awake()
    {
        // The path object's children, in order, are the points of the polyline.
        Transform[] points = path.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren returns path's own transform first, so it is skipped: a path
        // with 30 child points gives pointcount 30, read from points[1..30].
        pointcount = points.Length - 1;
        pathPoint = new Vector3[pointcount];
        for (int i = 0; i < pointcount; i++) pathPoint[i] = points[i + 1].position;
    }

    public new void setPosition()
    {
        int closestIndex;
        int startIndex;
        int endIndex;
        // When a previous nearest index exists (non-zero) and is within 3 * distance of target,
        // only a 20-point window around it is scanned: index 12 scans 2..21, and index 25 on a
        // 30-point path shifts to 10..29. Otherwise the whole path is scanned from 0.
        if (prevClosestPointIndex != 0 && (Vector3.Distance(pathPoint[prevClosestPointIndex], target.position) <= distance * 3))
        {
            closestIndex = prevClosestPointIndex;
            startIndex = closestIndex - 10;
            if (startIndex < 0) startIndex = 0;
            endIndex = startIndex + 20;
            if (endIndex > pointcount)
            {
                endIndex = pointcount;
                startIndex = endIndex - 20;
            }
        }
        else
        {
            closestIndex = 0;
            startIndex = 0;
            endIndex = pointcount;
        }
        Vector3 closestPoint = pathPoint[closestIndex];
        float closestDistance = Vector3.Distance(closestPoint, target.position);
        for (int i = startIndex; i < endIndex; i++)
        {
            float pointDistance = Vector3.Distance(pathPoint[i], target.position);
            if (pointDistance < closestDistance)
            {
                closestIndex = i;
                closestPoint = pathPoint[i];
                closestDistance = pointDistance;
            }
        }
        int index = closestIndex;
        // Picks which way to walk from the nearest point. With TPSCameraControlAF set, it always
        // walks backward. Otherwise it walks forward within the first 5 points and backward within
        // the last 5. Elsewhere it walks backward unless the point found lies in front of target's
        // facing (angle under 90 degrees); then it restarts and walks forward.
        if (GameSettings.TPSCameraControlAF)
        {
            while (Vector3.Distance(pathPoint[index], target.position) < distance && (index > 0 && index < pointcount - 1)) index--;
        }
        else if (closestIndex < 5)
        {
            while (Vector3.Distance(pathPoint[index], target.position) < distance && (index >= 0 && index < pointcount - 1)) index++;
        }
        else if (closestIndex > pointcount - 6)
        {
            while (Vector3.Distance(pathPoint[index], target.position) < distance && (index > 0 && index < pointcount)) index--;
        }
        else
        {
            while (Vector3.Distance(pathPoint[index], target.position) < distance && (index > 0 && index < pointcount)) index--;
            if (Vector3.Angle(pathPoint[index] - target.position, target.forward) < 90)
            {
                index = closestIndex;
                while (Vector3.Distance(pathPoint[index], target.position) < distance && (index >= 0 && index < pointcount - 1)) index++;
            }
        }
        Vector3 pathPosition = pathPoint[index];
        float pathDistance = Vector3.Distance(pathPosition, target.position);
        Vector3 desiredPosition;
        // Puts the camera on the ray from target through the path point, exactly distance from
        // target. It then projects that offset onto the segment back to the previous point, so the
        // camera sits on that segment's line. Index 0 has no previous point, so the point itself
        // is used.
        if (index > 0)
        {
            Vector3 cameraPosition = (pathPosition - target.position) * (distance / pathDistance) + target.position;
            Vector3 offset = cameraPosition - pathPosition;
            Vector3 segment = pathPoint[index - 1] - pathPosition;
            cameraPosition = Vector3.Project(offset, segment) + pathPosition;
            desiredPosition = cameraPosition;
        }
        else
        {
            desiredPosition = pathPosition;
        }
        if (prevPos)
        {
            // A lerp factor of deltaTime * 1.5 closes a fraction of the remaining gap each frame,
            // about 2.5% at 60 fps, so the camera eases in rather than snapping.
            transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * 1.5f);
        }
        else
        {
            prevPos = true;
        }
        Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 1.5f);
        prevClosestPointIndex = closestIndex;
        prevCurPos = desiredPosition;
    }

    public new void LateUpdate()
    {
        if (!target) return;
        setPosition();
    }
}
