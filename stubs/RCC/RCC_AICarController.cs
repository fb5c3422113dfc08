// Stand-in for Realistic Car Controller (RCC_AICarController): steers its car through the "Waypoints Container" children in order.
using UnityEngine;

public class RCC_AICarController : MonoBehaviour
{
    /// <summary>Index of the waypoint the car drives to next; wraps to 0 after the last.</summary>
    public int currentWaypoint;
    /// <summary>Distance in units at which a waypoint counts as reached.</summary>
    public float nextWaypointPassRadius = 15f;
    // The waypoints' parent, found by the name "Waypoints Container"; turn rate in degrees a second.
    Transform waypointsContainer;
    const float TurnSpeed = 180f;

    /// <summary>Called by the car each frame while it canControl and AIController.</summary>
    internal void Steer(RCC_CarControllerV3 car, float dt, out float targetSpeed, out float turn)
    {
        targetSpeed = 0f;
        turn = 0f;
        if (waypointsContainer == null)
        {
            GameObject container = GameObject.Find("Waypoints Container");
            if (container != null) waypointsContainer = container.transform;
        }
        if (waypointsContainer == null || waypointsContainer.childCount == 0) return;

        int count = waypointsContainer.childCount;
        if (currentWaypoint < 0 || currentWaypoint >= count) currentWaypoint = 0;
        Vector3 toWaypoint = waypointsContainer.GetChild(currentWaypoint).position - car.transform.position;
        toWaypoint.y = 0f;
        if (toWaypoint.magnitude <= nextWaypointPassRadius)
        {
            currentWaypoint = (currentWaypoint + 1) % count;
            toWaypoint = waypointsContainer.GetChild(currentWaypoint).position - car.transform.position;
            toWaypoint.y = 0f;
        }
        if (toWaypoint.sqrMagnitude < 0.0001f) return;

        Vector3 forward = car.transform.forward;
        forward.y = 0f;
        float angle = Vector3.SignedAngle(forward, toWaypoint, Vector3.up);
        turn = Mathf.Clamp(angle, -TurnSpeed * dt, TurnSpeed * dt);
        // Full speed when facing the waypoint, slowing for sharp turns so it does not circle it.
        targetSpeed = car.maxspeed * Mathf.Clamp(1f - Mathf.Abs(angle) / 90f, 0.25f, 1f);
    }
}
