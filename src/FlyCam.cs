using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Flies the camera forward along WaypointCam.waypoints in order, looping back to the first one
/// after the last.
/// </summary>
public class FlyCam : MonoBehaviour
{

    /// <summary>
    /// Index into WaypointCam.waypoints, kept within 0 to Length-1 by the wrap below.
    /// </summary>
    int currentWaypoint = 0;        // Current waypoint
    public float rotateSpeed = 1.0f;  //Camera rotate speed
    public float moveSpeed = 10.0f;    // Camera movement speed
    /// <summary>
    /// Distance in local units below which the current waypoint counts as reached.
    /// </summary>
    public float magnitudeMax = 10.0f;

    //Get camera into the movement system
    void Update()
    {
        //Controll camera movement if there are waypoints available
        if (WaypointCam.waypoints.Length > 0)
        {
            //Transform waypoint position to local
            Vector3 dest = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z ));

            //Set destination
            Vector3 destination = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z );

            //Rotate camera
            Quaternion rotation = Quaternion.LookRotation(destination - transform.position);
            // Slerp with deltaTime * rotateSpeed turns only part of the way each frame, so the
            // camera curves toward the waypoint instead of snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);

            //Move camera
            Vector3 direction = transform.TransformDirection(Vector3.forward);
            // Movement is always along the camera's own forward axis, so position only reaches the
            // waypoint once rotation has caught up.
            transform.position += direction * moveSpeed * Time.deltaTime;

            //Get to next waypoint if close enough
            if (dest.magnitude < magnitudeMax)
            {
                // If moveSpeed is high against rotateSpeed, the camera can circle a waypoint
                // without ever coming within magnitudeMax of it.
                currentWaypoint++;
                // Wraps to 0, so the route repeats forever.
                if (currentWaypoint >= WaypointCam.waypoints.Length)
                    currentWaypoint = 0;
            }
        }
    }
}
