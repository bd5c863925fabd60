/*
 * Adds extra braking on top of the car controller. While the car brakes above minApplyBrakeSpeed,
 * the rigidbody speed is cut each frame by additionBrakeSpeed times a ramping input percent,
 * keeping the direction of travel.
 */
using UnityEngine;

public class VehicleAdditionBrake : MonoBehaviour {

	public RCCCarControllerV2    targetCar;
 
	public float additionBrakeSpeed=0;
	public float currentSpeed=0;


	public bool inAdditionBrake;
	public float inAdditionBrakeInputPercent;
	public float minApplyBrakeSpeed=20f;

	public  float inadditionInputSensitivity=0.5f;//加刹车敏感度
	public  float inadditionInputBackSpeed=1f;//加刹车恢复速度

	void Reset()
	{
		targetCar=gameObject.GetComponent<RCCCarControllerV2>();
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		inAdditionBrake=false;
		currentSpeed=targetCar.VehicleRigidbody.velocity.magnitude;
		if(targetCar.inbraking&&currentSpeed>minApplyBrakeSpeed)
		{
			inAdditionBrake=true;
			targetCar.VehicleRigidbody.velocity= targetCar.VehicleRigidbody.velocity.normalized*(currentSpeed-Time.deltaTime * additionBrakeSpeed*inAdditionBrakeInputPercent);
		}
		if(inAdditionBrake)
		{
			// The percent rises toward 1 at inadditionInputSensitivity per second while the extra
			// brake applies, and falls toward 0 at inadditionInputBackSpeed otherwise; at 0.5 per
			// second it reaches full strength after 2 seconds.
			inAdditionBrakeInputPercent = Mathf.MoveTowards(inAdditionBrakeInputPercent,1,  inadditionInputSensitivity*Time.deltaTime);
		}else{
			inAdditionBrakeInputPercent = Mathf.MoveTowards(inAdditionBrakeInputPercent,0,  inadditionInputBackSpeed*Time.deltaTime);
		}
	}
}
