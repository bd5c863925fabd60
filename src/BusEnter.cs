/*
 * Reacts when a vehicle's "ParkCube" enters or leaves this trigger: it shows or hides an optional
 * UI tween. When changecamera is set, it also switches the game's camera and posts
 * "ToggleParticle".
 */
using UnityEngine;
using milaTor.Widget;
public class BusEnter : MonoBehaviour {
	public UITween uitween;
	public bool changecamera;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "ParkCube"){
			Debug.Log ("enter suid dao");
			if (uitween != null) {
				uitween.Show();
			}
			if(changecamera)
			{
				CarParkGameRule.single.CameraChangeToSui ();
				// Entry and exit both post the same toggle, so they must come in pairs to keep the
				// particles in step.
				NotificationCenter.DefaultCenter.PostNotification (this, "ToggleParticle");
			}
		}
	}
	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "ParkCube"){				
			if (uitween != null) {
				uitween.Hide();
			}
			if(changecamera)
			{
				CarParkGameRule.single.ExitSuiChangeCamera ();
				NotificationCenter.DefaultCenter.PostNotification (this, "ToggleParticle");
			}
		}
	}
}
