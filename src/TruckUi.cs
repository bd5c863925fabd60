using UnityEngine;

/// <summary>
/// The session's UI for trucks; the session only keeps a reference to it.
/// </summary>
public class TruckUi : MonoBehaviour
{
}
