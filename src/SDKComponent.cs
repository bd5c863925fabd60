/*
 * Base class with empty virtual hooks that SDK components override to react to refresh, post,
 * purchase and reward events.
 */
using UnityEngine;

public class SDKComponent : MonoBehaviour {
	public SDKComponent () {}

	public virtual void FreashData() {}

	public virtual void TwPostSucceeded() {}
	public virtual void FBPostSucceeded() {}
	public virtual void BuySucceeded() {}
	public virtual void OnRewardAdCompleted(){}
}
