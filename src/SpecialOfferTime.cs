using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Writes a count-down in seconds as mm:ss, or hh:mm:ss from an hour up; time below zero shows 00:00.
/// </summary>
public static class SpecialOfferTime
{
	public static void SetTime(List<Text> texts, float time)
	{
		for (int i = 0; i < texts.Count; i++)
			SetTime(texts[i], time);
	}

	public static void SetTime(Text text, float time)
	{
		if (text == null)
			return;
		TimeSpan ts = TimeSpan.FromSeconds(Math.Max(0, (int)time));
		text.text = ts.TotalHours < 1 ? string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds)
			: string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
	}
}
