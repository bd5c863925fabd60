/*
 * When a vehicle's "ParkCube" child enters this trigger, the car loses control and its body
 * becomes kinematic. It is then tweened over stopTime seconds to this object's position and
 * rotation, and control returns when the move finishes. Entries after that finish are ignored.
 */
using UnityEngine;
using DG.Tweening;

public class AutomaticStopCar : MonoBehaviour {

	private bool doonce ;
	public float stopTime = 3;
	void Start () {
		doonce = false;
	}
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "ParkCube"&& !doonce){
			Debug.Log("enter trigger");
			// Takes the ParkCube's direct parent as the car, whose Rigidbody and
			// RCCCarControllerV2 are used.
			GameObject car = other.transform.parent.gameObject;
			Rigidbody carRigidbody = car.GetComponent<Rigidbody>();
			car.GetComponent<RCCCarControllerV2>().canControl = false;
			carRigidbody.isKinematic = true;
			carRigidbody.velocity = Vector3.zero;
			// Keeps the car's own height, so only X and Z move to the trigger's.
			car.transform.DOMove(new Vector3(this.gameObject.transform.position.x,car.transform.position.y,this.gameObject.transform.position.z),stopTime).OnComplete(()=>{
				carRigidbody.velocity = Vector3.zero;
				carRigidbody.isKinematic = false;
				doonce = true;
				car.GetComponent<RCCCarControllerV2>().canControl = true;
			});
			car.transform.DORotate(this.gameObject.transform.eulerAngles,stopTime);
		}
	}
}
