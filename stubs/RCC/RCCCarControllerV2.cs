// Stand-in for Realistic Car Controller (RCCCarControllerV2): the car's switches and readings as plain fields; it drives nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl = true, inbraking;
	public float speed, maxspeed, steerAngle;
	public Rigidbody VehicleRigidbody;

	void Awake() { if (VehicleRigidbody == null) VehicleRigidbody = GetComponent<Rigidbody>(); }
}
