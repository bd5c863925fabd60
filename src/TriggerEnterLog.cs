/*
 * Writes a fixed debug message whenever any collider enters this trigger.
 */
using UnityEngine;

public class TriggerEnterLog : MonoBehaviour {
	void OnTriggerEnter (Collider other) {
		
		Debug.Log ("hhhhhh");
	}
}
