using UnityEngine;

public class WheelFollow : MonoBehaviour {

	public WheelCollider wheel;
	private Vector3 pos;
	private Quaternion rot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the physics pose of the wheel collider onto this mesh every frame, so the visual
		// wheel turns and steers with the simulated one.
		wheel.GetWorldPose (out pos,out rot);
		transform.position = pos;
		transform.rotation = rot;

	}
}
