/*
 * Each LateUpdate, places an arrow at target, turns it on the horizontal plane toward lookTarget
 * and hides it by zero scale when needed. It then works out a tilt from how far the arrow points
 * away from target's forward direction.
 */
using UnityEngine;

public class MissionArrow : MonoBehaviour
{	
	public Transform target;
	public Transform lookTarget;
	public Vector3 angleOffset;
	public Material arrowMat;
	public float value1 = 15;
	public float value2 = 20;
	public bool show = true;
	
	// Use this for initialization
	void Start ()
	{
	}
	public void ChangeColor(Color color)
	{
		arrowMat.SetColor("_Color",color);
	}
	
	Vector3 point;
	Vector3 point2;
	void LateUpdate ()
	{
		if (lookTarget == null)
		{
			transform.localScale = Vector3.zero;
			return;
		}
		transform.position = target.position;
		transform.LookAt(lookTarget.transform.position);
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
		// angleOffset is recomputed at the end of this method, so the tilt applied here is the one
		// from the previous frame.
		transform.Rotate(angleOffset);
		
		point = lookTarget.transform.position;
		point.y = transform.position.y;
		// The distance is horizontal, because point takes the arrow's height: the arrow hides
		// within 20 units or beyond 50000.
		if(Vector3.Distance(point,transform.position) < 20 ||
			Vector3.Distance(point,transform.position) > 50000 )
		{
			transform.localScale = Vector3.zero;
		}
		else
		{
			transform.localScale = Vector3.one;
		}
		
		if(!show)
		{
			transform.localScale = Vector3.zero;
		}
		
		point = target.forward;
		point.y = 0;
		point = point.normalized;
		
		point2 = transform.forward;
		point2.y = 0;
		point2 = point2.normalized;
		
		// The tilt comes from the angle between the two flat directions. At 90 degrees value3 is
		// 0, giving x 0 and z value2 (20); at 0 or 180 degrees value3 is 1, giving x value1 (15)
		// and z 0.
		float value = Vector3.Angle(point,point2) - 90;
		float value3 = Mathf.Abs(value)/90;
		angleOffset.x  =  value3*value1;
		angleOffset.z  =  (1-value3)*value2;
	}
}
