/*
 * On each enable, tweens the main camera's local position to targetPosition over 0.5 seconds; the
 * context menu captures the current one as target.
 */
using DG.Tweening;
using UnityEngine;

public class ShowCarCameraInfo : MonoBehaviour
{
    public Vector3 targetPosition;

    private void Start()
    {
    }

    private void OnEnable()
    {
        Camera.main.transform.DOLocalMove(targetPosition, 0.5f);
    }

    [ContextMenu("ReadTarget")]
    private void ReadTargetCamera()
    {
        targetPosition = Camera.main.transform.localPosition;
    }
}
