/*
 * Moves one character along lists of waypoint transforms and switches its Animator between idle,
 * walk, seated and other clips. A WalkToTarget overload sets walkingState, walkPoints and
 * nowPoint. Update then steers toward walkPoints[nowPoint] each frame, follows the ground height
 * from GetGroundPosition, advances nowPoint once a point is reached, and calls FinishWalk after
 * the last point. FinishWalk snaps or tweens to the final point, then either seats the character
 * or returns it to an idle state read from the final point's marker. SpeedScale scales walking,
 * the delay countdown and animator speed together.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class DancePeople : MonoBehaviour
{

    /// <summary>
    /// Ties the clips and scene objects to one idle state; SetIdleStateItems shows the objects of
    /// matching entries and hides those of every other entry.
    /// </summary>
    [System.Serializable]
    public class IdleStateItems
    {
        public idleState state = idleState.StaticIdle;
        public List<string> clipNames = new List<string> ();
        public List<GameObject> items = new List<GameObject> ();

        /// <summary>
        /// Draws a random clip on every read, so two reads can differ; an empty list yields an
        /// empty string, which SetIdleStateItems takes as "play nothing".
        /// </summary>
        public string idleClipName {
            get {
                if (clipNames.Count > 0) {
                    return clipNames [Random.Range (0, clipNames.Count)];
                } else {
                    return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// As a field this hides the inherited Object.name, so assigning it does not rename the
    /// GameObject; FreshName copies the GameObject's name into it.
    /// </summary>
    public string name = string.Empty;
    public int doorIndex;
    /// <summary>
    /// Start pushes this serialized value through SpeedScale, so the clamp and the animator speed
    /// are applied at spawn.
    /// </summary>
    [SerializeField]
    private float _speedScale = 1;

    /// <summary>
    /// Replaced by every WalkToTarget call and indexed by Update, FinishWalk and GetDistanceOffset;
    /// the boarding, leaving and patrol branches of FinishWalk need at least one point.
    /// </summary>
    public Transform[] walkPoints;
    /// <summary>
    /// FinishWalk sets this to walkPoints.Length, so no point remains ahead afterwards.
    /// </summary>
    public int nowPoint = 0;
    public bool walkToTarget = false;
    /// <summary>
    /// While positive, all movement waits; Update counts it down scaled by SpeedScale.
    /// </summary>
    public float delayTime = 0;
    public float walktime = 0;
    /// <summary>
    /// Sets the vertical dead band (walkUpSpeed * 0.05) and the climb rate: 2x per second on
    /// waypoint walks and 4x on forward walks. For example, 0.5 gives a 0.025 band and 1 unit/s on
    /// paths.
    /// </summary>
    public float walkUpSpeed = 0.5f;
    public float walkRotationSpeed = 300;
    public Vector3 sitOffset = Vector3.zero;
    public string idleStateName = "IdleStand";
    public string idleWalkStateName = "IdleWalk";
    public string idleVehicleHitStateName = "VehicleHit";
    public string seatIdleStateName = "Seated";
    public string uphillWalkStateName = "UphillWalk";

    public string[] idleGuestuerName;

    public string[] idleSitAnimName;
    /// <summary>
    /// The ground is probed walkForwardSpeed * detectAdvanceTime ahead, for example 1 * 0.5 = 0.5
    /// units. Within that horizontal distance of a waypoint, the waypoint's own ground height is
    /// used instead.
    /// </summary>
    public float detectAdvanceTime = 0.5f;
    public int groundDetectOffset = 1;

    public Vector3 newTargetPosition = Vector3.zero;
    public Vector3 forwardTargetPoisiton = Vector3.zero;
    public Vector3 currentDistanceVector = Vector3.zero;
    public LayerMask groundLayer;
    public bool isOver = false;
    public float walkForwardSpeed = 1;
    /// <summary>
    /// A waypoint counts as reached once the horizontal distance to it, ignoring y, drops below
    /// this.
    /// </summary>
    public float thresholdValue = 0.5f;
    /// <summary>
    /// Tween durations that FinishWalk uses for the final placement; zero or less snaps at once.
    /// </summary>
    public float finishGetOnTweenTime = 0.3f;
    public float finishGetOffTweenTime = 1f;

    public string[] helloAudio;
    public string[] byeAudio;
    /// <summary>
    /// Chance in 0..1 that the random hello or bye sound plays; HandUp does not use it.
    /// </summary>
    public float playAudioRate = 0.4f;

    /// <summary>
    /// Updated only when WalkToTarget actually changes the state, and by FinishWalk just before it
    /// resets the state to None.
    /// </summary>
    public WalkingState preWalkingState = WalkingState.None;
    public WalkingState walkingState = WalkingState.None;
    public enum WalkingState
    {
        None,
        GetOn,
        GetOff,
        WalkForward,
        Patrol
    }

    /// <summary>
    /// CheckRandomPlayAudio compares this with preInBusState: a false-to-true change while boarding
    /// plays hello, and a true-to-false change while leaving plays bye.
    /// </summary>
    public bool inBusSpace = false;

    public List<IdleStateItems> idleStateItems = new List<IdleStateItems> ();

    /// <summary>
    /// Scratch lists reused by SetIdleStateItems and cleared at its start, so one call's groups
    /// never carry into the next.
    /// </summary>
    List<GameObject> hideItems = new List<GameObject> ();
    List<GameObject> showItems = new List<GameObject> ();

    /// <summary>
    /// Every entry whose state equals the requested one goes to the show list, and the rest go to
    /// the hide list. Hiding is applied before showing, so an object listed under both the chosen
    /// state and another state ends up active. If several entries match, the last one's clip plays.
    /// PlayWalk passes None, which hides every group unless an entry is declared with None.
    /// </summary>
    public void SetIdleStateItems (List<IdleStateItems> stateItems, idleState state, float crossFadeTime = 0.5f)
    {
        hideItems.Clear ();
        showItems.Clear ();
        string idleClipName = string.Empty;
        for (int i = 0; i < stateItems.Count; i++) {
            bool flag = stateItems [i].state == state;
            AddItem (ref showItems, ref hideItems, flag, stateItems [i].items);
            if (flag) {
                idleClipName = stateItems [i].idleClipName;
            }
        }
        UnlockTypePanel.ToggleOjectActive (hideItems, false);
        UnlockTypePanel.ToggleOjectActive (showItems, true);
        if (!string.IsNullOrEmpty (idleClipName)) {
            PlayAnimation (idleClipName, crossFadeTime);
        }
    }

    /// <summary>
    /// Appends the whole group to whichever list flag selects; only the lists' contents change,
    /// even though they are passed by ref.
    /// </summary>
    public static void AddItem (ref List<GameObject> showItems, ref List<GameObject> hideItems, bool flag, List<GameObject> items)
    {
        AddItem (ref showItems, ref hideItems, flag, items.ToArray ());
    }

    public static void AddItem (ref List<GameObject> showItems, ref List<GameObject> hideItems, bool flag, params GameObject[] items)
    {
        if (flag) {
            showItems.AddRange (items);
        } else {
            hideItems.AddRange (items);
        }
    }

    [ContextMenu ("FreshName")]
    public void FreshName ()
    {
        name = gameObject.name;
    }

    /// <summary>
    /// The getter fetches the Animator again whenever this is null or belongs to another
    /// GameObject.
    /// </summary>
    public Animator _animator;
    public Animator danceAnimator {
        get {
            if (_animator == null || _animator.gameObject != gameObject) {
                _animator = gameObject.GetComponent<Animator> ();
            }
            return _animator;
        }
    }

    /// <summary>
    /// The results of the last GetDistanceOffset call are kept in these fields.
    /// </summary>
    private int targetIndex = -1;
    private float targetDistance;

    #region _Unity

    /// <summary>
    /// Plays the idle for idle_State, then applies the serialized speed, which also gives the
    /// animator a random ±5% speed.
    /// </summary>
    void Start ()
    {
        PlayIdle ();
        SpeedScale = _speedScale;
    }

    #endregion

    #region _Preview Method

    void PlayDance ()
    {
        // The random normalized start time in 0..0.9 keeps several dancers out of step.
        danceAnimator.Play ("dance", -1, Random.Range (0, 0.9f));
    }

    public void PlayWhistle ()
    {
        // SetUpdate(true) runs the delay on unscaled time, so the whistle still sounds after 0.2 s
        // when Time.timeScale is 0.
        DOVirtual.DelayedCall (0.2f, () => {
            MasterAudio.PlaySound ("whistle");
        }).SetUpdate (true);
        danceAnimator.Play ("whistle");
    }

    /// <summary>
    /// Standing idle schedules PlayIdelGuesture first after 2 or 3 s, then every 10 to 14 s,
    /// because integer Random.Range excludes its maximum. Each call adds another repeating
    /// schedule; PlaySeated and PlayWalk cancel them all. SetIdleStateItems runs last and, if the
    /// matching entry has clips, crossfades over whatever was just started.
    /// </summary>
    public void PlayIdle (float crossFadeTime = 0)
    {
        if (idle_State == idleState.idleStand) {
            PlayAnimation (idleStateName, crossFadeTime);
            if (!string.IsNullOrEmpty (idleGuestuerNames)) {
                InvokeRepeating ("PlayIdelGuesture", Random.Range (2, 4), Random.Range (10, 15));
            }
        } else if (idle_State == idleState.idleSit) {
            PlayAnimation (idleSitNames);
        }
        SetIdleStateItems (idleStateItems, idle_State);
    }

    public void SetIdleState (Transform finalPoint)
    {
        // A BesideSit marker puts the character into sit idle, offset by sitOffset; any other marker
        // uses its own idle state.
        if (finalPoint.GetComponent<BusStationPeoplePosition> () != null) {
            var sitPosition = finalPoint.GetComponent<BusStationPeoplePosition> ();
            if (sitPosition.state == BusStationPeoplePosition.PositionState.BesideSit) {
                idle_State = idleState.idleSit;
                transform.DOMove (finalPoint.position + sitOffset, 0.5f);
            } else {
                idle_State = sitPosition.idleState;
            }
        } else {
            idle_State = idleState.idleStand;
        }
        PlayIdle ();
    }

    /// <summary>
    /// Only stores the state; nothing plays until PlayIdle runs.
    /// </summary>
    public void SetIdleState (idleState _idleState = idleState.idleSit)
    {
        idle_State = _idleState;
    }

    /// <summary>
    /// Called by name through InvokeRepeating and CancelInvoke, so renaming the method breaks those
    /// calls. It turns by a random -20..19 degrees over 0.2 to 0.5 s.
    /// </summary>
    public void PlayIdelGuesture ()
    {
        var clipName = idleGuestuerNames;
        PlayAnimation (clipName, 0.1f);
        transform.DORotate (new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + Random.Range (-20, 20), transform.eulerAngles.z), Random.Range (0.2f, 0.5f));
    }

    public void PlaySeated (float crossFadeTime = 0)
    {
        // Stops the scheduled gestures so they don't interrupt the seated clip.
        CancelInvoke ("PlayIdelGuesture");
        PlayAnimation (seatIdleStateName, crossFadeTime);
    }

    public void PlayVechileHit (float crossFadeTime = 0)
    {
        PlayAnimation (idleVehicleHitStateName, crossFadeTime);
    }

    public void PlayWalk ()
    {
        // Hides the idle-state items and crossfades the literal "IdleWalk" state, not
        // idleWalkStateName.
        SetIdleStateItems (idleStateItems, idleState.None);
        CancelInvoke ("PlayIdelGuesture");
        danceAnimator.CrossFade ("IdleWalk", 0.1f);
    }

    /// <summary>
    /// A fade time of zero or less starts the state immediately; an exception is logged with the
    /// time and object and does not propagate.
    /// </summary>
    public void PlayAnimation (string stateName, float crossFadeTime = 0)
    {
        try {
            if (crossFadeTime <= 0) {
                danceAnimator.Play (stateName);
            } else {
                danceAnimator.CrossFade (stateName, crossFadeTime);
            }
        } catch (System.Exception e) {
            Debug.LogError ("PlayAnimation (" + stateName + ") Error " + e + " --> " + Time.time, gameObject);
        }
    }

    /// <summary>
    /// true boards (GetOn) and false leaves (GetOff); unlike the list overload, this one never
    /// delays.
    /// </summary>
    public void WalkToTarget (Transform[] points, bool getInFlag)
    {
        walkingState = getInFlag ? WalkingState.GetOn : WalkingState.GetOff;

        if (walkingState == WalkingState.GetOff) {
            int skipChance = 40;
            if (Random.Range (0, 100) < skipChance) {
            }
        }
        walkPoints = points;
        walkToTarget = true;
        PlayWalk ();

        // A positive local x relative to the last point starts the walk at the second-to-last
        // point; otherwise the character is placed at the first point, dropped onto whatever
        // the downward ray hits and walks from that point.
        if (walkPoints [walkPoints.Length - 1].InverseTransformPoint (transform.position).x > 0) {
            nowPoint = walkPoints.Length - 2;
        } else {
            nowPoint = 0;
            transform.position = new Vector3 (walkPoints [0].position.x, transform.position.y, walkPoints [0].position.z);
            RaycastHit hit;
            if (Physics.Raycast (transform.position, -transform.up, out hit)) {
                transform.position = hit.point;
            }
        }

    }

    /// <summary>
    /// Copies the array into a list, so the list overload removes skipped points without altering
    /// the caller's array.
    /// </summary>
    public void WalkToTarget (Transform[] points, WalkingState targetWalk, float targetDelayTime = 0, int skipPointCount = -1)
    {
        List<Transform> list = new List<Transform> ();
        list.AddRange (points);
        WalkToTarget (list, targetWalk, targetDelayTime, skipPointCount);
    }

    /// <summary>
    /// Walks to target.
    /// </summary>
    /// <param name="points">Points.</param>
    /// <param name="targetWalk">Target walk.</param>
    /// <param name="targetDelayTime">Target delay time.</param>
    /// <param name="skipPointCount">跳过起始前多少个路径点（1就是跳过最前面的一个路径点）.</param>
    public void WalkToTarget (List<Transform> points, WalkingState targetWalk, float targetDelayTime = 0, int skipPointCount = -1)
    {
        // Update restarts a delayed walk with the same state, so preWalkingState keeps the state
        // from before the walk began.
        if (walkingState != targetWalk) {
            preWalkingState = walkingState;
            walkingState = targetWalk;
        }

        delayTime = targetDelayTime;
        nowPoint = 0;

        // Example: skipPointCount 2 becomes index 1. The character is placed at points[1] with its
        // rotation, then points[0] is removed, so that point is reached at once. Values 0 and 1
        // both place the character at points[0] and remove nothing; a negative value moves
        // nothing. A list passed by the caller is shortened in place.
        if (skipPointCount >= 0) {
            skipPointCount = Mathf.Clamp (skipPointCount - 1, 0, points.Count - 1);
            transform.position = points [skipPointCount].position;
            transform.rotation = points [skipPointCount].rotation;
        }
        for (int i = 0; points.Count > 0 && i < skipPointCount; i++) {
            points.RemoveAt (0);
        }

        walkPoints = points.ToArray ();
        // With a delay, Update calls this method again with delay 0 once delayTime runs out, which
        // resets nowPoint and starts the walk animation.
        if (targetDelayTime <= 0) {
            walkToTarget = true;
            PlayWalk ();
        }

    }

    public void PlayByeAudio ()
    {
        if (Random.Range (0f, 1f) < playAudioRate && byeAudio != null && byeAudio.Length > 0) {
            var audio = byeAudio [Random.Range (0, byeAudio.Length)];
            MasterAudio.PlaySound (audio);
        }
    }

    public void PlayHelloWithRandom ()
    {
        if (Random.Range (0f, 1f) < playAudioRate && helloAudio != null && helloAudio.Length > 0) {
            var audio = helloAudio [Random.Range (0, helloAudio.Length)];
            MasterAudio.PlaySound (audio);
        }
    }

    /// <summary>
    /// The order is audio check, delay countdown, then either the forward walk, which returns
    /// early, or waypoint steering.
    /// </summary>
    void Update ()
    {
        CheckRandomPlayAudio ();

        if (walkingState != WalkingState.None && delayTime > 0) {
            delayTime -= Time.deltaTime * SpeedScale;
            if (delayTime <= 0) {
                WalkToTarget (walkPoints, walkingState, 0, -1);
            }
        }

        // Outside the dead band, y moves toward the ground at 4 * walkUpSpeed per second from the
        // current height instead of snapping; inside it, y takes the ground height directly.
        if (walkingState == WalkingState.WalkForward && delayTime <= 0) {
            Vector3 newPosition = transform.position + (transform.forward) * walkForwardSpeed * SpeedScale * Time.deltaTime;
            newPosition = GetGroundPosition (newPosition);

            if (transform.position.y > newPosition.y + walkUpSpeed * 0.05f) {
                newPosition.y = transform.position.y;
                newPosition.y += -4 * walkUpSpeed * Time.deltaTime;
            } else if (transform.position.y < newPosition.y - walkUpSpeed * 0.05f) {
                newPosition.y = transform.position.y;
                newPosition.y += 4 * walkUpSpeed * Time.deltaTime;
            }
            transform.position = newPosition;

            return;
        }

        if (walkingState == WalkingState.GetOn ||
            walkingState == WalkingState.GetOff ||
            walkingState == WalkingState.Patrol) {
            if (delayTime <= 0) {
                // Only yaw is kept. The heading is found by briefly pointing forward at the
                // waypoint, then the rotation is restored and turned toward that yaw by at most
                // 300 degrees per second.
                Quaternion oriRotation = transform.rotation;
                transform.forward = walkPoints [nowPoint].position - transform.position;

                Vector3 targetRotation = new Vector3 (0, transform.eulerAngles.y, 0);
                transform.rotation = oriRotation;

                transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.Euler (targetRotation), 300f * Time.deltaTime);

                // Moves along the current facing, so the character arcs while it is still turning.
                transform.Translate (0, 0, walkForwardSpeed * SpeedScale * Time.deltaTime);

                currentDistanceVector = transform.position - walkPoints [nowPoint].position;
                currentDistanceVector.y = 0;
                // Far from the waypoint, the higher of the ground under the character and the
                // ground ahead is used, so it starts climbing a step early; near the waypoint, the
                // ground under the waypoint is used.
                if (currentDistanceVector.magnitude > walkForwardSpeed * detectAdvanceTime) {
                    newTargetPosition = GetGroundPosition (transform.position);
                    forwardTargetPoisiton = GetGroundPosition (transform.position + transform.forward * walkForwardSpeed * detectAdvanceTime);

                    if (forwardTargetPoisiton.y > newTargetPosition.y) {
                        newTargetPosition.y = forwardTargetPoisiton.y;
                    }
                } else {
                    newTargetPosition = GetGroundPosition (walkPoints [nowPoint].position);
                }


                // Climbs or descends at 2 * walkUpSpeed per second while outside the dead band.
                if (transform.position.y > newTargetPosition.y + walkUpSpeed * 0.05f) {
                    transform.Translate (0, -2 * walkUpSpeed * Time.deltaTime, 0);
                } else if (transform.position.y < newTargetPosition.y - walkUpSpeed * 0.05f) {
                    transform.Translate (0, 2 * walkUpSpeed * Time.deltaTime, 0);
                }

                currentDistanceVector = transform.position - walkPoints [nowPoint].position;
                currentDistanceVector.y = 0;
                // Boarding also checks for an uphill marker before advancing. After the last
                // point, FinishWalk runs with the boarding time, or with the leaving time for both
                // GetOff and Patrol.
                if (currentDistanceVector.magnitude < thresholdValue) {
                    if (walkingState == WalkingState.GetOn) {
                        CheckUpHillWalkState (walkPoints [nowPoint]);
                        nowPoint++;
                        if (nowPoint == walkPoints.Length) {
                            FinishWalk (finishGetOnTweenTime);
                        }
                    } else {
                        nowPoint++;
                        if (nowPoint == walkPoints.Length) {
                            FinishWalk (finishGetOffTweenTime);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Last inBusSpace value that produced a sound; it changes only on the transitions that play
    /// audio.
    /// </summary>
    bool preInBusState = false;

    /// <summary>
    /// Hello plays at most once until a leaving walk sees the true-to-false change that resets
    /// preInBusState; a change back to false during boarding is not recorded.
    /// </summary>
    void CheckRandomPlayAudio ()
    {
        if (walkingState == WalkingState.GetOn) {
            if (inBusSpace != preInBusState && !preInBusState) {
                preInBusState = inBusSpace;
                PlayHelloWithRandom ();
            }
        } else if (walkingState == WalkingState.GetOff) {
            if (inBusSpace != preInBusState && preInBusState) {
                preInBusState = inBusSpace;
                PlayByeAudio ();
            }

        }
    }

    [ContextMenu ("SetToGroundPosition")]
    public void SetToGroundPosition ()
    {
        transform.position = GetGroundPosition (transform.position);

    }

    public Vector3 GetGroundPosition (Vector3 sourcePosition)
    {
        // Shares the ground probe with SetGroundPosition, using this character's offset and layer
        // mask.
        return SetGroundPosition.GetGroundPosition (sourcePosition, groundDetectOffset, groundLayer);
    }

    /// <summary>
    /// Always tries a hello sound when any are set, ignoring playAudioRate.
    /// </summary>
    public void HandUp ()
    {
        danceAnimator.CrossFade ("HandUp", 0.1f);
        if (helloAudio != null && helloAudio.Length > 0) {
            var audio = helloAudio [Random.Range (0, helloAudio.Length)];
            MasterAudio.PlaySound (audio);
        }
    }

    /// <summary>
    /// A forward walk has no end of its own; FinishWalk or RecoverWalkFinishAnimaition stops it,
    /// and a leftover delayTime still holds it until the countdown ends.
    /// </summary>
    public void WalkToForward ()
    {
        walkingState = WalkingState.WalkForward;
        PlayWalk ();
    }

    public idleState idle_State;

    /// <summary>
    /// Clears the walk without moving the character to any point.
    /// </summary>
    public void RecoverWalkFinishAnimaition ()
    {
        walkingState = WalkingState.None;
        PlayIdle ();
    }

    /// <summary>
    /// Returns early only when no target walk is flagged and the state is already None. Boarding
    /// with an empty seatIdleStateName deactivates the object, but the placement tweens are still
    /// created. Leaving and patrol play the standing idle at once; 0.5 s later they pick the idle
    /// from the final point's marker and drop a standing result to the ground. The tweens use
    /// scaled time, and walkingState becomes None at the end, which halts Update's movement.
    /// </summary>
    public void FinishWalk (float tweenTime = 0)
    {
        if (!walkToTarget && walkingState == WalkingState.None)
            return;

        walkToTarget = false;
        nowPoint = walkPoints.Length;

        if (walkingState != WalkingState.None)
            preWalkingState = walkingState;

        if (walkingState == WalkingState.GetOn) {

            if (string.IsNullOrEmpty (seatIdleStateName)) {
                gameObject.SetActive (false);
            } else {
                PlayAnimation (seatIdleStateName, tweenTime);
            }

            if (tweenTime <= 0) {
                transform.rotation = walkPoints [walkPoints.Length - 1].rotation;

                newTargetPosition = GetGroundPosition (walkPoints [walkPoints.Length - 1].position);
                transform.position = newTargetPosition;
            } else {
                transform.DORotate (walkPoints [walkPoints.Length - 1].rotation.eulerAngles, tweenTime).SetUpdate (false);

                newTargetPosition = GetGroundPosition (walkPoints [walkPoints.Length - 1].position);

                transform.DOMove (newTargetPosition, tweenTime).SetUpdate (false);
            }

        } else if (walkingState == WalkingState.GetOff || walkingState == WalkingState.Patrol) {
            if (tweenTime <= 0) {
                transform.rotation = walkPoints [walkPoints.Length - 1].rotation;
                newTargetPosition = GetGroundPosition (walkPoints [walkPoints.Length - 1].position);
                transform.position = newTargetPosition;
            } else {
                transform.DORotate (walkPoints [walkPoints.Length - 1].rotation.eulerAngles, tweenTime).SetUpdate (false);

                newTargetPosition = GetGroundPosition (walkPoints [walkPoints.Length - 1].position);

                transform.DOMove (newTargetPosition, tweenTime).SetUpdate (false);
            }

            PlayAnimation (idleStateName);

            DOVirtual.DelayedCall (0.5f, () => {
                SetIdleState (walkPoints [walkPoints.Length - 1].transform);
                if (idle_State == idleState.idleStand) {
                    transform.position = GetGroundPosition (transform.position);
                }
            });
        }
        // A forward walk may have no points to measure from.
        if (walkPoints.Length > 0) {
            currentDistanceVector = transform.position - walkPoints [walkPoints.Length - 1].position;
            currentDistanceVector.y = 0;
        }
        walkingState = WalkingState.None;

    }

    /// <summary>
    /// delayTime -1 cancels any pending countdown before FinishWalk places the character with a 0.5
    /// s tween.
    /// </summary>
    public void SkipWalk ()
    {
        delayTime = -1;
        FinishWalk (0.5f);
    }

    /// <summary>
    /// Path length divided by walkForwardSpeed, ignoring SpeedScale and any delay. The first leg,
    /// from startPosition, is horizontal only; later legs include height. Example: start 3 units
    /// from p0, p0 to p1 is 4 units, speed 2 gives 3.5 s. An empty path gives 0, and a zero speed
    /// gives Infinity or NaN instead of an exception.
    /// </summary>
    public float CaculateWalkTime (Transform[] points, Transform startPosition)
    {
        float result = 0;
        float totalDistance = 0;
        Vector3 midVector = Vector3.zero;

        for (int i = 0; i < points.Length; i++) {
            if (i == 0) {
                if (startPosition != null) {
                    midVector = startPosition.position - points [i].position;
                    midVector.y = 0;
                } else {
                    midVector = Vector3.zero;
                }
            } else {
                midVector = points [i].position - points [i - 1].position;
            }
            totalDistance += midVector.magnitude;
        }

        result = totalDistance / walkForwardSpeed;

        return result;
    }

    /// <summary>
    /// Signed path distance to target. If target is at or after nowPoint, it is the horizontal
    /// distance to walkPoints[nowPoint] plus each leg up to target; for example, nowPoint 1 and
    /// target 3 give the distance to p1 plus p1 to p2 plus p2 to p3. Otherwise the result is built
    /// only by subtraction, so it is zero or negative.
    /// </summary>
    public float GetDistanceOffset (Transform target)
    {
        targetDistance = 0;
        targetIndex = -1;
        Vector3 midVector = Vector3.zero;
        for (int i = 0; i < walkPoints.Length; i++) {
            if (walkPoints [i] == target) {
                targetIndex = i;
                break;
            }
        }

        if (nowPoint <= targetIndex) {
            midVector = transform.position - walkPoints [nowPoint].position;
            midVector.y = 0;
            targetDistance += midVector.magnitude;
            for (int i = nowPoint; i < walkPoints.Length && i <= targetIndex; i++) {
                if (i != nowPoint) {
                    midVector = walkPoints [i].position - walkPoints [i - 1].position;
                    midVector.y = 0;
                    targetDistance += midVector.magnitude;
                }
            }
        } else if (nowPoint > targetIndex) {
            for (int i = targetIndex; i < walkPoints.Length && i < nowPoint; i++) {
                if (i != nowPoint - 1) {
                    if (i - 1 >= 0) {
                        midVector = walkPoints [i].position - walkPoints [i - 1].position;
                    }
                    midVector.y = 0;
                    targetDistance -= midVector.magnitude;
                } else {
                    if (i >= 0) {
                        midVector = transform.position - walkPoints [i].position;
                    }
                    midVector.y = 0;
                    targetDistance -= midVector.magnitude;
                }
            }
        }
        return targetDistance;
    }

    public bool InActionState ()
    {
        // True during any walk, including a delayed one that hasn't started moving yet.
        return walkingState != WalkingState.None;
    }

    /// <summary>
    /// A random gesture on every read, or idleStateName when none are set, so PlayIdle's check and
    /// the gesture played are separate draws.
    /// </summary>
    public string idleGuestuerNames {
        get {
            if (idleGuestuerName.Length > 0) {
                return idleGuestuerName [Random.Range (0, idleGuestuerName.Length)];
            } else {
                return idleStateName;
            }
        }
    }

    /// <summary>
    /// A random sit clip on every read, falling back to idleStateName when none are set.
    /// </summary>
    public string idleSitNames {
        get {
            if (idleSitAnimName.Length > 0) {
                return idleSitAnimName [Random.Range (0, idleSitAnimName.Length)];
            } else {
                return idleStateName;
            }
        }
    }

    /// <summary>
    /// Called only while boarding. A waypoint whose GameObject name equals uphillWalkStateName
    /// switches to the uphill clip when reached; reaching any other point while that clip is
    /// current or next returns to the walk clip.
    /// </summary>
    public void CheckUpHillWalkState (Transform targetPoint)
    {
        var uhillFlag = false;
        if (targetPoint.name == uphillWalkStateName) {
            uhillFlag = true;
        }
        var hillFlag = CheckAnimatorState (uphillWalkStateName);
        if (uhillFlag && !hillFlag) {
            PlayAnimation (uphillWalkStateName, 0.5f);
        } else if (!uhillFlag) {
            if (hillFlag) {
                PlayWalk ();
            }
        }
    }

    /// <summary>
    /// Checks both the current and the next state on layer 0, so a crossfade in progress counts as
    /// already in the state.
    /// </summary>
    public bool CheckAnimatorState (string stateName)
    {
        bool flag = false;
        AnimatorStateInfo stateInfo = danceAnimator.GetCurrentAnimatorStateInfo (0);
        if (stateInfo.IsName (stateName)) {
            flag = true;
        }
        if (!flag) {
            AnimatorStateInfo nextStateInfo = danceAnimator.GetNextAnimatorStateInfo (0);
            if (nextStateInfo.IsName (stateName)) {
                flag = true;
            }
        }
        return flag;
    }

    /// <summary>
    /// PlayIdle has dedicated branches only for idleStand and idleSit; SetIdleStateItems uses every
    /// value to pick item groups.
    /// </summary>
    public enum idleState
    {
        idleStand,
        idleSit,
        StaticIdle,
        WorkWithPickaxe,
        WorkWithSeed,
        WorkWithCropDust,
        None
    }

    /// <summary>
    /// Negative values clamp to 0, which freezes walking, the delay countdown and the animator.
    /// Each set applies a new random 0.95 to 1.05 factor to the animator speed only.
    /// </summary>
    public float SpeedScale {
        get {
            return _speedScale;
        }
        set {
            if (value < 0) {
                value = 0;
            }
            _speedScale = value;
            danceAnimator.speed = _speedScale * Random.Range (0.95f, 1.05f);
        }
    }

    #endregion
}
