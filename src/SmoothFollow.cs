using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Follow camera with named views. Every change of view calls OnChangeCamera with the target and
/// the new view; a name that no view has is ignored.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public delegate void ChangeCameraEvent(Transform target, SmoothFollowData nowFollowData);

	public Transform target;
	public SmoothFollowData[] followDatas = new SmoothFollowData[0];
	public SmoothFollowData nowFollowData = new SmoothFollowData();
	public ChangeCameraEvent OnChangeCamera;
	public Vector3 targetSpeed;
	// Extra turn around the target on top of the view's angle (set by CarBackCameraDeal).
	public float extraAngle;
	public Image fadeImage;
	public Camera followCamera;

	private Vector3 lastTargetPosition;
	private Transform lastTarget;
	private float currentAngle;

	void Awake()
	{
		if (followCamera == null)
		{
			followCamera = GetComponent<Camera>();
		}
		if (followDatas.Length > 0)
		{
			nowFollowData = followDatas[0];
		}
	}

	public SmoothFollowData GetFollowData(string viewName)
	{
		for (int i = 0; i < followDatas.Length; i++)
		{
			if (followDatas[i] != null && followDatas[i].name == viewName)
			{
				return followDatas[i];
			}
		}
		return null;
	}

	/// <summary>
	/// With atOnce the camera jumps to the new view in this frame; otherwise it eases into it.
	/// </summary>
	public void ChangeCameraByName(string viewName, bool atOnce)
	{
		SmoothFollowData data = GetFollowData(viewName);
		if (data == null)
		{
			return;
		}
		nowFollowData = data;
		if (followCamera != null)
		{
			followCamera.fieldOfView = data.fieldOfView;
		}
		if (atOnce)
		{
			Follow(true);
		}
		if (OnChangeCamera != null)
		{
			OnChangeCamera(target, nowFollowData);
		}
	}

	/// <summary>
	/// Fades fadeImage to black over fadeTime after delay, changes the view at black and fades
	/// back; without a fade image the view changes at once. Runs in unscaled time.
	/// </summary>
	public void ChangeCameraByNameWithFade(string viewName, float fadeTime, float delay)
	{
		if (fadeImage == null)
		{
			ChangeCameraByName(viewName, true);
			return;
		}
		DOTween.Kill(fadeImage);
		fadeImage.gameObject.SetActive(true);
		fadeImage.DOFade(1f, fadeTime).SetDelay(delay).SetUpdate(true).OnComplete(() =>
		{
			ChangeCameraByName(viewName, true);
			fadeImage.DOFade(0f, fadeTime).SetUpdate(true).OnComplete(() => { fadeImage.gameObject.SetActive(false); });
		});
	}

	void LateUpdate()
	{
		Follow(false);
	}

	void Follow(bool atOnce)
	{
		if (target == null || nowFollowData == null)
		{
			return;
		}
		if (target != lastTarget)
		{
			lastTarget = target;
			lastTargetPosition = target.position;
			atOnce = true;
		}
		if (Time.deltaTime > 0 && !atOnce)
		{
			targetSpeed = (target.position - lastTargetPosition) / Time.deltaTime;
		}
		lastTargetPosition = target.position;

		SmoothFollowData data = nowFollowData;
		float wantedAngle = target.eulerAngles.y + data.angle + extraAngle;
		float wantedHeight = target.position.y + data.height;
		float nowHeight = wantedHeight;
		if (atOnce)
		{
			currentAngle = wantedAngle;
		}
		else
		{
			currentAngle = Mathf.LerpAngle(currentAngle, wantedAngle, data.rotationDamping * Time.deltaTime);
			nowHeight = Mathf.Lerp(transform.position.y, wantedHeight, data.heightDamping * Time.deltaTime);
		}
		Vector3 position = target.position - Quaternion.Euler(0, currentAngle, 0) * Vector3.forward * data.distance;
		position.y = nowHeight;
		if (data.useShake)
		{
			position += Random.insideUnitSphere * data.shakeAmount * Mathf.Clamp01(targetSpeed.magnitude / 30f);
		}
		transform.position = position;
		transform.LookAt(target.TransformPoint(data.lookOffset));
	}
}
