/*
 * Switches the projector on only while this object is visible to a camera.
 */
using UnityEngine;

public class LampCull : MonoBehaviour {

	//  场景投影
	public Projector light;
	
	
	void Start () {
		light.enabled = false;
	}

	void OnBecameInvisible () {
		light.enabled = false;
	}

	void OnBecameVisible () {
		light.enabled = true;
	}



}
