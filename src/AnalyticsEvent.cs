/*
 * Static helpers send Google Analytics events, each with a fixed category plus an action and a
 * label. Every one of them goes through the private Log, and CheckLogEvent runs a supplied logging
 * callback only when analytics is enabled.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of the components that report under their analyticsKeyWord; each static Log call sends one
/// event to Google Analytics.
/// </summary>
public class AnalyticsEvent : MonoBehaviour
{
    public string analyticsKeyWord = string.Empty;

    /// <summary>
    /// Runs the callback only when both conditions hold, and a null callback is skipped without
    /// error.
    /// </summary>
    public static void CheckLogEvent(bool useAnalytics, Action log)
    {
        if (useAnalytics && log != null)
            log();
    }

    public static void LogItemShowMenuEvent(string menu)
    {
        Log("Show Menu", menu, string.Empty);
    }

    public static void LogItemClickEvent(string item)
    {
        Log("Item Click", item, string.Empty);
    }

    public static void LogItemSuccessEvent(string item, string way)
    {
        Log("Item Success", item, way);
    }

    public static void LogUnlockGameModeClick(string mode, string way)
    {
        Log("Unlock Mode Click", mode, way);
    }

    public static void LogUnlockGameModeSuccess(string mode, string way)
    {
        Log("Unlock Mode Success", mode, way);
    }

    /// <summary>
    /// keyWord and item are joined with no separator, so "Gun" and "3" report action "Gun3".
    /// </summary>
    public static void LogUnlockItemClickEvent(string keyWord, string item, string way)
    {
        Log("Unlock Item Click", keyWord + item, way);
    }

    public static void LogUnlockItemSuccessEvent(string keyWord, string item, string way)
    {
        Log("Unlock Item Success", keyWord + item, way);
    }

    /// <summary>
    /// The event value is always 0, and GoogleAnalyticsV4.instance is used without a null check.
    /// </summary>
    static void Log(string category, string action, string label)
    {
        GoogleAnalyticsV4.instance.LogEvent(category, action, label, 0);
    }
}
