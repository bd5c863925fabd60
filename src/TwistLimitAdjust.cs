/*
 * Keeps a CharacterJoint's twist range centred on the connected body's facing. When the connected
 * body changes to another non-null body, the span between the low and high twist limits is kept.
 * That span is split evenly around an offset angle, measured from the joint's local forward axis
 * to the connected body's forward direction flattened onto the joint's local XZ plane.
 */
using UnityEngine;

public class TwistLimitAdjust : MonoBehaviour {
	
	public CharacterJoint targetJoint;
 
 
	private Rigidbody preConnectedBody;
	void Reset()
	{
		targetJoint = GetComponent<CharacterJoint>();
	}
	// Use this for initialization
	void Start () {
		
	}
	
	 
	// Update is called once per frame
	void Update () {
		CheckConnectedBody();
	}
	[ContextMenu("CheckConnectedBody")]
	public void CheckConnectedBody()
	{
		// Limits are recomputed only when the connected body changes to another body, not on every frame.
		if(preConnectedBody!=targetJoint.connectedBody)
		{
			preConnectedBody = targetJoint.connectedBody;
			 
			if (preConnectedBody != null)
				CaculateTwistLimit(targetJoint);
		}
	}

	static private void CaculateTwistLimit(CharacterJoint targetJoint)
	{  
		SoftJointLimit lowTwistLimit=targetJoint.lowTwistLimit;
		SoftJointLimit highTwistLimit=targetJoint.highTwistLimit;
		float maxAngle=highTwistLimit.limit-lowTwistLimit.limit;
	 
		float newLLimit;
		float newHLimit;
		CaculateLimit(targetJoint,maxAngle,0.5f,out newLLimit, out newHLimit);
		lowTwistLimit.limit =newLLimit;
		highTwistLimit.limit =newHLimit;
		targetJoint.lowTwistLimit  = lowTwistLimit;
		targetJoint.highTwistLimit = highTwistLimit;
	}
	static void CaculateLimit( Joint targetJoint,float maxAngle,float lowLimitPercent,out float lowLimitValue,out float hightLimitValue)
	{
		Vector3 secondAxis=targetJoint.connectedBody.transform.forward ;
		secondAxis=targetJoint.transform.InverseTransformDirection( secondAxis);
		secondAxis.y=0;
		Vector3 from=Vector3.forward;
		Vector3 to=Vector3.right;
		// The angle is negated when the flattened axis lies within 90° of local right. Example: a
		// span of 60 and an axis 30° from forward toward right give an offset of -30, so the
		// limits become -60 and 0.
		float offset=((Vector3.Angle(secondAxis,to)<90)?-1:1)*Vector3.Angle(from,secondAxis);
		lowLimitValue=maxAngle*- lowLimitPercent+offset;
		hightLimitValue=maxAngle*(1-lowLimitPercent)+offset;
	}




}
