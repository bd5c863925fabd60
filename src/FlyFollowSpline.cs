/*
 * Moves this object along a Curvy spline on the chosen update loop, starting at InitialF and
 * stopping near an end, where it fires overEvents. StartMove waits until the spline is
 * initialized, places the object at the start, and then enables movement. ReStart runs StartMove
 * again, which lets the follower take a new path. In edit mode the object is only snapped to the
 * start position. Spline values can be converted from the spline's local space to world space.
 */
using System.Collections;
using FluffyUnderware.Curvy;
using System;
using UnityEngine;
using UnityEngine.Events;

[Obsolete("Use SplineController instead!")]
[ExecuteInEditMode]
public class FlyFollowSpline : MonoBehaviour
{
    public CurvySplineBase Spline;
    public CurvyClamping Clamping;
    [Range(0, 1)]
    public float InitialF;
    public float Speed;
    public CurvyUpdateMethod UpdateIn;
    public bool needTransformPointFlag = true;
    public bool Forward = true;

    public UnityEvent overEvents = new UnityEvent();
    // runtime
    float mTF;
    /// <summary>
    /// False until StartMove finishes and false again after MoveOver, so doUpdate does nothing in
    /// between.
    /// </summary>
    bool isMoving = false;

    Transform mTransform;
    Vector3 targetPos;
    Vector3 targetTan;
    Vector3 targetUp;

    public float TF { get { return mTF; } set { mTF = value; } }
    /// <summary>
    /// Maps Forward to +1 or -1; when set, zero or any positive value counts as forward.
    /// </summary>
    public int Dir
    {
        get { return Forward ? 1 : -1; }
        set
        {
            var fwd = (value >= 0);
            if (fwd != Forward)
            {
                Forward = fwd;
            }
        }
    }

    public void Start()
    {
        StartCoroutine(StartMove());
    }

    [ContextMenu ("Test")]
    public void ReStart()
    {
        StartCoroutine(StartMove());
    }

    public void MoveOver()
    {
        if (overEvents != null)
        {
            overEvents.Invoke();
        }
        isMoving = false;
    }
    IEnumerator StartMove()
    {
        mTF = this.InitialF;
        // Speed is forced positive, so direction comes from Forward alone.
        Speed = Mathf.Abs(Speed);
        mTransform = this.transform;
        if (Spline)
        {
            // wait for spline initialization
            while (!Spline.IsInitialized)
                yield return null;
            InitPosAndRot();

        }
        isMoving = true;
    }
    void Update()
    {
        if (UpdateIn == CurvyUpdateMethod.Update)
            doUpdate();
    }
    void LateUpdate()
    {
        if (UpdateIn == CurvyUpdateMethod.LateUpdate)
            doUpdate();
    }
    void FixedUpdate()
    {
        if (UpdateIn == CurvyUpdateMethod.FixedUpdate)
            doUpdate();
    }

    void doUpdate()
    {
        if (!isMoving)
            return;
        if (!Spline || !Spline.IsInitialized)
            return;
        if (Application.isPlaying)
        {
            int mDir = Dir;
            // MoveFast advances mTF by Speed*deltaTime under Clamping and may change mDir, which
            // is then written back to Forward.
            Spline.MoveFast(ref mTF, ref mDir, Speed * Time.deltaTime, Clamping);
            getInterpolatedSourcePosition(Spline, mTF, out targetPos, out targetTan, out targetUp);
            transform.position = targetPos;
            Dir = mDir;
            // Reaching 0.99 (0.01 when moving backward) counts as done, since a clamped spline may
            // never land exactly on the end. Movement stops after this.
            if (mTF>=0.99f || (!Forward && mTF<=0.01f))
            {
                MoveOver();
            }
        }
        else
        {
            InitPosAndRot();
        }
    }

    void getInterpolatedSourcePosition(CurvySplineBase spline, float tf, out Vector3 position, out Vector3 tangent, out Vector3 up)
    {
        position = spline.Interpolate(tf);
        tangent = spline.GetTangent(tf, position);
        up = spline.GetOrientationUpFast(tf);

        // With the flag off, the spline's local values are used directly as world values.
        if (needTransformPointFlag)
        {
            position = spline.transform.TransformPoint(position);
            tangent = spline.transform.TransformDirection(tangent);
            up=spline.transform.TransformDirection(up);
        }
    }

    void InitPosAndRot()
    {
        // set initial position
        if (!Spline)
            return;
        // Skips recomputing when the object already sits on the raw start point.
        if (Spline.Interpolate(this.InitialF) != mTransform.position)
        {
            getInterpolatedSourcePosition(Spline, InitialF, out targetPos, out targetTan, out targetUp);
        }
        else
            targetPos = mTransform.position;
        mTransform.position = targetPos;
    }
}
