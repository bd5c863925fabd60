/*
 * Drives one animator IK goal to a point offset in the target's local space and to the target's
 * rotation, blending weight from 0 on each enable up to 1 at 2 per second, so fully in 0.5
 * seconds.
 */
using UnityEngine;

public class SetIKPosition : MonoBehaviour {

    public Transform target;
    public Animator animator;
    public AvatarIKGoal type;
    public Vector3 offset;
    private float weight;
    private Vector3 pos;
	// Use this for initialization
	void Start () {

    }

    void OnEnable()
    {
        weight = 0;
    }

    void OnAnimatorIK()
    {
        if (target == null)
            return;

        pos = target.TransformPoint(offset);
        weight = Mathf.MoveTowards(weight, 1, 2 * Time.deltaTime);
        animator.SetIKPositionWeight(type, weight);
        animator.SetIKPosition(type, pos);
        animator.SetIKRotationWeight(type, weight);
        animator.SetIKRotation(type, target.rotation);
    }

    void OnDrawGizmos()
    {
    
    }
}
