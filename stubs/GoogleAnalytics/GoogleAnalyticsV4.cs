// Stand-in for Google Analytics (GoogleAnalyticsV4): nothing is sent; each event is logged.
using UnityEngine;

public class GoogleAnalyticsV4
{
	public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
	public static GoogleAnalyticsV4 getInstance() { return instance; }
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics event: " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
	}
}
