/*
 * Treats its direct child transforms as an ordered route of Waypoints. It can find the waypoint
 * closest to a position, step to the next sibling waypoint with optional wrap-around, and sum the
 * remaining route length from a given waypoint.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Pathway : MonoBehaviour
{
    Transform[] transformList;

    public Transform[] TransformList
    {
        get
        {
            return transformList;
        }
    }

    void Awake ()
    {
        // The array includes this object's own transform as well as every descendant.
        transformList = GetComponentsInChildren<Transform>();
    }

    public Waypoint GetNearestWaypoint(Vector3 position)
    {
        float shortestDistance = float.MaxValue;
        Waypoint waypoint = null;

        // Linear scan over all descendant waypoints by straight-line distance; the result is null
        // when there are none.
        Waypoint[] waypointList = GetComponentsInChildren<Waypoint>();

        foreach (Waypoint currentWaypoint in waypointList)
        {
            if (currentWaypoint.GetHashCode() != this.GetHashCode())
            {
                Vector3 distance = position - currentWaypoint.transform.position;
                float distanceMagnitude = distance.magnitude;
                if (distanceMagnitude < shortestDistance)
                {
                    shortestDistance = distanceMagnitude;
                    waypoint = currentWaypoint;
                }
            }
        }

        return waypoint;
    }

    public Waypoint GetNextWaypoint(Waypoint currentWaypoint, bool loop)
    {
        Waypoint nextWaypoint = null;

        // The sibling index assumes currentWaypoint is a direct child of this path. With 3
        // children, index 0 gives 1, and index 2 wraps to 0, which yields null unless loop is
        // true.
        int nextWaypointIndex = currentWaypoint.transform.GetSiblingIndex();

        if (nextWaypointIndex < transform.childCount - 1)
        {
            nextWaypointIndex++;
        }
        else
        {
            nextWaypointIndex = 0;
        }

        if (loop == true || nextWaypointIndex != 0)
        {
			nextWaypoint = transform.GetChild(nextWaypointIndex).GetComponent<Waypoint>();
        }

        return nextWaypoint;

    }

    public float GetPathDistance(Waypoint fromWaypoint)
    {
        Waypoint[] waypointList = GetComponentsInChildren<Waypoint>();

        bool pathSegment = false;
        float pathDistance = 0;

        for (int i = 0; i < waypointList.Length; i++)
        {
            if (pathSegment == true)
            {
                // Converting to Vector2 drops z, so each segment is measured in the x-y plane.
                // Starting from the first of waypoints at x 0, 3 and 7 gives 3 + 4 = 7. An unknown
                // or final waypoint gives 0.
                Vector2 distance = waypointList[i].transform.position - waypointList[i- 1].transform.position;
                pathDistance += distance.magnitude;
            }

            if (waypointList[i] == fromWaypoint)
            {
                pathSegment = true;
            }
        }

        return pathDistance;
    }

}
