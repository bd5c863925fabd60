using System;
using UnityEngine;

/// <summary>
/// Base of the fuel and lives meters, one persistent object each (GetSington). Below the top, one
/// unit comes back every addTime seconds of real time, the time the game was closed included; the
/// count-down is kept in PlayerPrefs under saveKey.
/// </summary>
public abstract class TimedAdder<T> : MonoBehaviour where T : TimedAdder<T>
{
	public float addTime = 600f;
	protected float remainTime;
	int savedSecond = -1;
	static T sington;

	public static T GetSington()
	{
		if (sington == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(go);
			sington = go.AddComponent<T>();
		}
		return sington;
	}

	public abstract int count { get; set; }
	protected abstract int maxCount { get; }
	protected abstract string saveKey { get; }

	protected virtual void Awake()
	{
		remainTime = PlayerPrefs.GetFloat(saveKey + "RemainTime", addTime);
		string saveTime = PlayerPrefs.GetString(saveKey + "SaveTime");
		Refill(saveTime == "" ? 0f : Mathf.Max(0f, (float)(DateTime.UtcNow - DateTime.FromBinary(long.Parse(saveTime))).TotalSeconds));
	}

	void Update()
	{
		Refill(Time.unscaledDeltaTime);
	}

	void Refill(float seconds)
	{
		remainTime -= seconds;
		while (remainTime <= 0f && count < maxCount)
		{
			count++;
			remainTime += addTime;
		}
		if (count >= maxCount)
			remainTime = addTime;
		// Saved once a second, so a restart loses less than a second of the count-down.
		if ((int)remainTime != savedSecond)
		{
			savedSecond = (int)remainTime;
			PlayerPrefs.SetFloat(saveKey + "RemainTime", remainTime);
			PlayerPrefs.SetString(saveKey + "SaveTime", DateTime.UtcNow.ToBinary().ToString());
		}
	}
}
