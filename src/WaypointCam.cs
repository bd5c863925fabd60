using UnityEngine;

/// <summary>
/// Collects its own child transforms into a static array that FlyCam reads. Only one instance per
/// scene keeps the array meaningful.
/// </summary>
public class WaypointCam : MonoBehaviour {

    //Waypoint array
    public static Transform[] waypoints;

    //Waypoints colors
    public Color WaypointsColor = new Color(1, 0, 0, 1);

    //Enable/Disable waypoint
    public bool draw = true;

    //Add waypoints to array automatically
    void Awake()
    {
        // GetComponentsInChildren includes this object's own transform, so the parent is element 0
        // and acts as the first waypoint.
        waypoints = gameObject.GetComponentsInChildren<Transform>();
    }

    //Draw thouse waypoint in scene view
    void OnDrawGizmos()
    {
        // The array is rebuilt here too, so edits to children show up in the scene view without
        // entering play mode.
        if (draw == true)
        {
            //add waypoints to array
            waypoints = gameObject.GetComponentsInChildren<Transform>();

            //Draw them
            foreach (Transform t in waypoints)
            {
                //Solid sphere
                Gizmos.color = WaypointsColor;
                // Solid sphere of radius 1 marks the exact point.
                Gizmos.DrawSphere(t.position, 1);

                //Wire sphere
                Gizmos.color = WaypointsColor;
                // Wire sphere of radius 6 shows a wider outline around each point.
                Gizmos.DrawWireSphere(t.position, 6);
            }
        }
    }
}
