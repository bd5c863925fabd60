using UnityEngine;

public class RotateFollow : MonoBehaviour {
	public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies only the target's X rotation. The Y and Z rotations stay at zero.
		transform.localEulerAngles = new Vector3 (target.eulerAngles.x,0, 0);
	}
}
