/*
 * Keeps a snow particle system positioned beside the main camera each frame, and lets the
 * "ToggleParticle" notification stop or restart it.
 */
using UnityEngine;

public class SnowCtrl : MonoBehaviour {
	public float leftdistance;//跟摄像机的左边距离
	public ParticleSystem snowSystem;
	private Vector3 leftDir ;
	private Vector3 forwardDir ;
	public float distanc = 0.5f;//跟摄像机的距离  要有足够的距离不然会遮挡屏幕
	public float height = 0.5f;//位于摄像头的高度  要一小点
	private bool isPlaying = true;
	void Start () {
		snowSystem = gameObject.GetComponent<ParticleSystem> ();
		NotificationCenter.DefaultCenter.AddObserver (this, "ToggleParticle");

	}
	
	// Update is called once per frame
	void Update () {
		// Directions are flattened to the horizontal plane so camera pitch doesn't tilt the
		// offset; distanc 0.5 puts the emitter half a unit to the camera's left.
		leftDir = -Camera.main.transform.right;
		leftDir.y = 0;
		forwardDir = Camera.main.transform.forward;
		forwardDir.y = 0;
		// leftdistance is applied along the flattened forward direction, and distanc along the
		// left.
		transform.position = Camera.main.transform.position + leftDir.normalized*distanc + forwardDir.normalized * leftdistance;
		transform.Translate (0, height, 0);
		transform.forward = leftDir.normalized;
	}

	/// <summary>
	/// Flips between stopped and playing, so paired posts on trigger entry and exit restore the
	/// earlier state.
	/// </summary>
	public void ToggleParticle(){
		if (isPlaying) {
			snowSystem.Stop ();
			isPlaying = false;
		} else {
			snowSystem.Play ();
			isPlaying = true;
		}
	}

}
