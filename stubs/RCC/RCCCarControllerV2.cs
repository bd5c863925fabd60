// Stand-in for Realistic Car Controller (RCCCarControllerV2): a plain drive, not a physics model. While
// canControl, the on-screen gas ("Vertical" above 0) speeds the rigidbody forward up to maxspeed (km/h) and
// the wheel ("Horizontal") turns it by up to steerAngle degrees a second; the brake ("Vertical" below 0)
// stops it, then backs it up; with no gas it rolls to a stop. speed reports the body's speed in km/h.
using CnControls;
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl = true, inbraking;
	public float speed, maxspeed = 80f, steerAngle = 30f;
	public float acceleration = 8f, brakeDeceleration = 20f;
	public Rigidbody VehicleRigidbody;

	void Awake() { if (VehicleRigidbody == null) VehicleRigidbody = GetComponent<Rigidbody>(); }

	void FixedUpdate()
	{
		if (VehicleRigidbody == null || VehicleRigidbody.isKinematic) return;
		float gas = canControl ? CnInputManager.GetAxis("Vertical") : 0f, steer = canControl ? CnInputManager.GetAxis("Horizontal") : 0f;
		float dt = Time.fixedDeltaTime, forward = Vector3.Dot(VehicleRigidbody.velocity, transform.forward);
		inbraking = gas < 0f && forward > 0.1f;
		if (inbraking) forward = Mathf.MoveTowards(forward, 0f, brakeDeceleration * dt);
		else if (gas != 0f) forward = Mathf.Clamp(forward + gas * acceleration * dt, -maxspeed / 7.2f, maxspeed / 3.6f);
		else forward = Mathf.MoveTowards(forward, 0f, acceleration * dt);
		transform.Rotate(0f, steer * steerAngle * Mathf.Clamp(forward / 5f, -1f, 1f) * dt, 0f);
		VehicleRigidbody.velocity = transform.forward * forward + Vector3.up * VehicleRigidbody.velocity.y;
		speed = VehicleRigidbody.velocity.magnitude * 3.6f;
	}
}
