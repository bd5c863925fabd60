/*
 * Counts colliders named "ParkCube" inside this trigger and remembers the last one that entered. A
 * ParkCube leaving the trigger named "center" adds one park failure to the current mission.
 */
using UnityEngine;

public class ParkTriger : MonoBehaviour
{
    public int hitCount;
    public Transform target;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "ParkCube")
        {
            hitCount++;
            target = other.transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "ParkCube")
        {
            hitCount--;
            target = null;
            if (name == "center")
            {
                CarParkGameRule.single.ingameMission.parkFailTimes++;
            }
        }
    }
}
