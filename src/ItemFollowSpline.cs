/*
 * Moves its transform along a Curvy spline. A coroutine waits for the spline to initialize, places
 * the object at InitialF, disables the spline component and sets isMoving. The update hook chosen
 * by UpdateIn then advances TF by Speed on each step and copies the sampled position and tangent
 * to the transform. On a Loop spline, reaching 0.99 raises overEvents and stops movement. If a
 * step throws or produces a NaN position, movement stops, the spline is re-enabled and the start
 * is retried 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ItemFollowSpline : MonoBehaviour
{
    #region caching

    /// <summary>
    /// Caches the transform; it is serialized so it can be set in the inspector, and it is filled
    /// from transform on first use when empty.
    /// </summary>
    [SerializeField]
    private Transform _mTransform;

    private Transform mTransform
    {
        get {
            if (_mTransform == null)
                _mTransform = transform;
            return _mTransform;
        }
    }

    #endregion

    public FluffyUnderware.Curvy.CurvySpline Spline;
    public FluffyUnderware.Curvy.CurvyClamping Clamping;
    [Range(0f, 1f)]
    public float InitialF;
    public float Speed;
    public FluffyUnderware.Curvy.CurvyUpdateMethod UpdateIn;
    public bool Forward = true;
    public bool followSplineRotation = true;

    private float mTF;

    /// <summary>
    /// Current spline position as a TF fraction, which MoveFast advances in place through ref.
    /// </summary>
    public float TF
    {
        get { return mTF; }
        set { mTF = value; }
    }

    /// <summary>
    /// Maps Forward to +1 or -1; setting any value of 0 or more means forward, so Dir = 0 sets
    /// Forward true, while negatives mean backward.
    /// </summary>
    public int Dir
    {
        get { return Forward ? 1 : -1; }
        set {
            var forward = value >= 0;
            if (forward != Forward)
                Forward = forward;
        }
    }

    public bool isMoving;

    public void Start()
    {
        StartCoroutine(StartMove());
    }


    public UnityEngine.Events.UnityEvent overEvents = new UnityEngine.Events.UnityEvent();

    public void OnEnable()
    {
        ReStart();
    }

    [ContextMenu("Test")]
    public void ReStart()
    {
        StartCoroutine(StartMove());
    }

    /// <summary>
    /// The final true makes the delay ignore time scale.
    /// </summary>
    public void StartWithDelay(float delay)
    {
        DOVirtual.DelayedCall(delay, () =>
        {
            StartCoroutine(StartMove());

        }, true);
    }
    public void MoveOver()
    {
        if (overEvents != null)
        {
            overEvents.Invoke();
        }       
        isMoving = false;
    }
    private IEnumerator StartMove()
    {

        // Progress resets on every start, and Speed is made positive because Forward carries the
        // direction.
        mTF = InitialF;
        Speed = Mathf.Abs(Speed);
        if (Spline)
        {
            // Waits one frame at a time until Curvy has built the spline before sampling it.
            while (!Spline.IsInitialized)
                yield return null;
            InitPosAndRot();
        }
        // The spline component stays off while moving and is turned back on when a step fails.
        Spline.enabled = false;
        isMoving = true;

    }

	public Vector3 targetPos;
	public Vector3 targetTan;
	public Vector3 targetUp;


    private void Update()
    {
        if (UpdateIn == FluffyUnderware.Curvy.CurvyUpdateMethod.Update)
            doUpdate();
    }

    private void LateUpdate()
    {
        if (UpdateIn == FluffyUnderware.Curvy.CurvyUpdateMethod.LateUpdate)
            doUpdate();
    }

    private void FixedUpdate()
    {
        if (UpdateIn == FluffyUnderware.Curvy.CurvyUpdateMethod.FixedUpdate)
            doUpdate();
    }

    void doUpdate()
    {
        // Nothing moves until StartMove has finished, nor after MoveOver or a failed step.
        if (!isMoving)
            return;
        if (!Spline || Spline.ControlPointCount == 0)
            return;

        if (Application.isPlaying)
        {
            // MoveFast can change the direction through ref, so after a successful step the new
            // value is written back via Dir.
            var dir = Dir;
            bool trycatch = false;
            try
            {
                // Uses unscaled time, so the object keeps moving while the game is slowed or
                // paused; in the fixed step it moves by the fixed step's time.
                Spline.MoveFast(ref mTF, ref dir, Speed * (UpdateIn == FluffyUnderware.Curvy.CurvyUpdateMethod.FixedUpdate ? Time.fixedDeltaTime : Time.unscaledDeltaTime), Clamping);
                getInterpolatedSourcePosition(Spline, mTF,out targetPos,out targetTan,out targetUp);
            }
            catch (System.Exception)
            {
                trycatch = true;
            }
            // A thrown error or a NaN target counts as an unusable spline; movement restarts from
            // InitialF 0.1 s later, ignoring time scale.
            if (trycatch || !FreshItem())
            {
                isMoving = false;
                Spline.enabled = true;         
                DOVirtual.DelayedCall(0.1f, () =>
                {
                    ReStart();

                }, true);
                return;
            }
            Dir = dir;
            // Only Loop clamping ends the run, once TF is within the last hundredth of the spline.
            if (Clamping == FluffyUnderware.Curvy.CurvyClamping.Loop && mTF >= 0.99f)
            {
                MoveOver();
            }
        }
        else
        {
            // Outside play mode this only snaps the object to InitialF.
            InitPosAndRot();
        }
    }

    private void getInterpolatedSourcePosition(FluffyUnderware.Curvy.CurvySpline spline, float tf, out Vector3 position, out Vector3 tangent, out Vector3 up)
    {
        position = CurvySplineAdapter.WorldPosition(spline, tf);
        tangent = CurvySplineAdapter.TfToForward(spline, tf);
        up = CurvySplineAdapter.TfToUpward(spline, tf);
    }

    public void InitPosAndRot()
    {
        if (!Spline)
            return;
        // Samples only when the object isn't already at the start point; otherwise the last
        // targets are reused.
        if (CurvySplineAdapter.WorldPosition(Spline, InitialF) != mTransform.position)
        {
            getInterpolatedSourcePosition(Spline, InitialF, out targetPos, out targetTan, out targetUp);
       
        }
        FreshItem();
    }
	/// <summary>
	/// Applies the sampled target to the transform. It returns false without moving when the
	/// position has a NaN, which doUpdate treats as a failure.
	/// </summary>
	private bool FreshItem(){
		if (float.IsNaN(targetPos.x) ||float.IsNaN(targetPos.y) ||float.IsNaN(targetPos.z))
		{
			return false;
		}
		mTransform.position = targetPos;
		// A zero tangent gives LookRotation no direction, so the rotation is left unchanged.
		if (followSplineRotation && targetTan != Vector3.zero)
			mTransform.rotation = Quaternion.LookRotation(targetTan, targetUp);
		return true;
	}
}
