using DG.Tweening;
using UnityEngine;

/// <summary>
/// A reward icon that flies to target (the counter it adds to) and vanishes there. The flight is a
/// copy of this object, so the original may be hidden as soon as it starts.
/// </summary>
public class GetRewardAnim : MonoBehaviour
{
	public Transform target;
	public float flyTime = 1f;

	public void PlayAnim()
	{
		if (target == null)
			return;
		GameObject fly = Instantiate(gameObject, transform.parent);
		Destroy(fly.GetComponent<GetRewardAnim>());
		fly.transform.position = transform.position;
		fly.transform.DOMove(target.position, flyTime).SetUpdate(true).OnComplete(() => Destroy(fly));
	}
}
