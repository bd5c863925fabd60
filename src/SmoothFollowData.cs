using UnityEngine;

/// <summary>
/// One named view of SmoothFollow: the camera sits distance behind and height above the target,
/// turned angle degrees around it, and looks at the target point lookOffset (target space).
/// </summary>
[System.Serializable]
public class SmoothFollowData
{
	public string name = string.Empty;
	public float distance = 10f;
	public float height = 5f;
	public float angle = 0f;
	public Vector3 lookOffset = Vector3.zero;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float fieldOfView = 60f;
	public bool useShake = false;
	public float shakeAmount = 0.05f;
}
