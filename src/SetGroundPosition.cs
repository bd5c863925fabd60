/*
 * Snaps this object onto the highest ground found below it, in Awake, in Start or after a delay,
 * and lifts it by upOffset.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 将objet移动到地面位置
/// </summary>
class SetGroundPosition : MonoBehaviour
{
    public LayerMask groundLayer; //检测地面所在的layer
    public int groundDetectOffset = 1; //检测地面
    public bool setTOGroundInAwake; //设置到地面上(awake中)
    public bool setTOGroundStart; //设置到地面上(Start中)
    public float delayTime; //延迟时间
    public float upOffset = 0.05f; //初始化后设置成离地面offset
    public Vector3 groundPosiiton = Vector3.zero;

    void Awake()
    {
        if (setTOGroundInAwake)
            SetTOGround();
    }

    void Start()
    {
        if (setTOGroundStart)
            SetTOGround();
    }

    [ContextMenu("SetTOGround")]
    public void SetTOGround()
    {
        // The delay applies only in play mode; run from the context menu in the editor, the move
        // happens at once.
        if (delayTime > 0 && Application.isPlaying)
            DOVirtual.DelayedCall(delayTime, () =>
            {
                SetToGroundPosiiton(this.gameObject, upOffset);
            });
        else
            SetToGroundPosiiton(this.gameObject, upOffset);
    }

    private void SetToGroundPosiiton(GameObject targetObject, float targetUpOffset)
    {
        // The object is inactive while it moves, and the placed position is kept in
        // groundPosiiton.
        targetObject.SetActive(false);
        groundPosiiton = GetGroundPosition(targetObject.transform.position) + targetUpOffset * Vector3.up;
        targetObject.transform.position = groundPosiiton;
        targetObject.SetActive(true);
    }

    public Vector3 GetGroundPosition(Vector3 sourcePosition)
    {
        return GetGroundPosition(sourcePosition, groundDetectOffset, (int)groundLayer);
    }

    public static Vector3 GetGroundPosition(Vector3 sourcePosition, float detectOffset, int layerMask)
    {
        // Example: a source at y 5 with offset 1 casts from y 6 down 2 units to y 4; with no hit
        // the result is y 4, otherwise the highest hit wins. Trigger colliders count only when
        // their name contains "Ground".
        Vector3 groundPosiiton = sourcePosition - Vector3.up * detectOffset;
        RaycastHit[] hitArr = Physics.RaycastAll(((sourcePosition + Vector3.up * detectOffset)), -Vector3.up, (detectOffset * 2), layerMask);
        for (int i = 0; i < hitArr.Length; i++)
        {
            if (hitArr[i].collider.isTrigger && !hitArr[i].collider.name.Contains("Ground"))
                continue;
            if (hitArr[i].point.y > groundPosiiton.y)
            {
                groundPosiiton = hitArr[i].point;
            }
        }
        return groundPosiiton;
    }
}
