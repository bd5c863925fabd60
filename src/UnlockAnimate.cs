using DG.Tweening;
using UnityEngine;

/// <summary>
/// Draws the eye to a map tile: shake wobbles it (the tile asks for a tap), shake1 pulses it once
/// (the tap is taken).
/// </summary>
public class UnlockAnimate : MonoBehaviour
{
	public float angle = 10f;
	public float scale = 1.2f;
	public float stepTime = 0.1f;

	public void shake()
	{
		DOTween.Kill(transform);
		transform.localRotation = Quaternion.identity;
		DOTween.Sequence()
			.Append(transform.DORotate(new Vector3(0, 0, angle), stepTime))
			.Append(transform.DORotate(new Vector3(0, 0, -angle), stepTime))
			.Append(transform.DORotate(Vector3.zero, stepTime));
	}

	public void shake1()
	{
		DOTween.Kill(transform);
		transform.localScale = Vector3.one;
		DOTween.Sequence()
			.Append(transform.DOScale(Vector3.one * scale, stepTime))
			.Append(transform.DOScale(Vector3.one, stepTime));
	}
}
