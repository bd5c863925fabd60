using UnityEngine;

/// <summary>
/// Sits beside SmoothFollow: while useAngel is set, the rear views named in backViews are turned
/// angle degrees around the bus.
/// </summary>
public class CarBackCameraDeal : MonoBehaviour
{
	public bool useAngel = false;
	public float angle = 45f;
	public string[] backViews = new string[] { "CarBack", "CarBack2" };
	SmoothFollow follow;

	void Awake()
	{
		follow = GetComponent<SmoothFollow>();
	}

	void Update()
	{
		follow.extraAngle = useAngel && System.Array.IndexOf(backViews, follow.nowFollowData.name) >= 0 ? angle : 0f;
	}
}
