/*
 * Drives a panel that unlocks a game mode for real money or a watched ad. The price string is
 * shown after a dollar sign, and purchases go through the SDK manager using key. Success by either
 * route invokes rewardEvent and, when useAnalytics is set, logs an analytics event.
 */
using UnityEngine;

public class UnlockModePanel : SDKComponent
{
	public string analyticsKey;
	public bool useAnalytics;

	public string moenyNum;
	public string key;
	public UnityEngine.UI.Text moneyText;
	public UnityEngine.Events.UnityEvent rewardEvent;
	void Start () {
		moneyText.text = "$"+moenyNum;
	}
	public void OnrealMoneyBuy()
	{
		SDKManager.Instance().BillItem(this,key);	
		// The click is logged as soon as the purchase starts, before its outcome is known.
		AnalyticsEvent.CheckLogEvent(useAnalytics,()=>{AnalyticsEvent.LogUnlockGameModeClick(analyticsKey,"ByDollar");});
	}
	public override void BuySucceeded ()
	{
		if(rewardEvent != null)
		{
			rewardEvent.Invoke();
			AnalyticsEvent.CheckLogEvent(useAnalytics,()=>{AnalyticsEvent.LogUnlockGameModeSuccess(analyticsKey,"ByDollar");});
		}		
		else
		{
			Debug.LogError("not buy succeed action");
		}
	}
	/// <summary>
	/// Performs only the reward step for the ad route, labelling the analytics event "ByWatch Ad".
	/// </summary>
	public void WatchAdSuccess()
	{
		if(rewardEvent != null)
		{
			rewardEvent.Invoke();
			AnalyticsEvent.CheckLogEvent(useAnalytics,()=>{AnalyticsEvent.LogUnlockGameModeSuccess(analyticsKey,"ByWatch Ad");});
		}
		else
		{
			Debug.LogError("not buy succeed action");
		}
	}
}
