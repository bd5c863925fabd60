using UnityEngine;

/// <summary>
/// Marks the pose where a level spawns the bus; the session reads its transform.
/// </summary>
public class SetCarPositionNode : MonoBehaviour
{
}
