// Stand-in for the Game Data Editor runtime: its dictionary extensions. A custom field holds the key of another
// record of GDEDataManager.DataDictionary; TryGetCustom builds that record's data object.
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public static class GDEExtensionMethods
{
	static bool TryGet<T>(Dictionary<string, object> dict, string key, out T value, System.Func<object, T> convert)
	{
		object o = null;
		bool ok = dict != null && key != null && dict.TryGetValue(key, out o) && o != null;
		value = ok ? convert(o) : default(T);
		return ok;
	}
	public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value) { return TryGet(dict, key, out value, System.Convert.ToBoolean); }
	public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value) { return TryGet(dict, key, out value, System.Convert.ToInt32); }
	public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value) { return TryGet(dict, key, out value, System.Convert.ToSingle); }
	public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value) { return TryGet(dict, key, out value, o => o.ToString()); }
	public static bool TryGetColor(this Dictionary<string, object> dict, string key, out Color value)
	{
		return TryGet(dict, key, out value, o =>
		{
			var c = (Dictionary<string, object>)o;
			float f(string n) { object v; return c.TryGetValue(n, out v) ? System.Convert.ToSingle(v) : 1f; }
			return new Color(f("r"), f("g"), f("b"), f("a"));
		});
	}

	public static bool TryGetCustom<TKey, TValue, T>(this Dictionary<TKey, TValue> dict, TKey key, out T data) where T : IGDEData, new()
	{
		TValue record = default(TValue);
		var fields = key != null && dict != null && dict.TryGetValue(key, out record) ? record as Dictionary<string, object> : null;
		data = null;
		if (fields == null) return false;
		data = new T();
		data.LoadFromDict(key.ToString(), fields);
		return true;
	}

	public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string key, out List<T> list) where T : IGDEData, new()
	{
		list = new List<T>();
		List<object> keys;
		if (!TryGet(dict, key, out keys, o => o as List<object>) || keys == null) return false;
		foreach (object k in keys)
		{
			T data;
			if (GDEDataManager.DataDictionary.TryGetCustom(k as string, out data)) list.Add(data);
		}
		return true;
	}
}
