// Stand-in for the Game Data Editor runtime: GDEDataManager loads gde_data from Resources (records keyed by name,
// each naming its schema in "_gdeSchema"); changed values are kept in PlayerPrefs under "<key>_<field>".
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	public abstract class IGDEData
	{
		protected string _key;
		public string Key { get { return _key; } }
		public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
		public abstract void LoadFromSavedData(string dataKey);
	}

	public static class GDEDataManager
	{
		public static Dictionary<string, object> DataDictionary { get; private set; }

		public static bool Init(string dataFile)
		{
			var asset = Resources.Load<TextAsset>(dataFile);
			if (asset == null) { Debug.LogError("GDEDataManager: no data file " + dataFile); return false; }
			DataDictionary = (Dictionary<string, object>)Read(JsonDocument.Parse(asset.text).RootElement);
			return true;
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt32(out int i) ? (object)i : e.GetSingle();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
		{
			keys = DataDictionary == null ? new List<string>() : DataDictionary.Where(p => p.Value is Dictionary<string, object> d && d.TryGetValue("_gdeSchema", out var s) && (string)s == schema).Select(p => p.Key).ToList();
			return keys.Count > 0;
		}

		public static bool Get(string key, out Dictionary<string, object> data)
		{
			object o = null;
			data = key != null && DataDictionary != null && DataDictionary.TryGetValue(key, out o) ? o as Dictionary<string, object> : null;
			return data != null;
		}

		public static void ResetToDefault(string key, string field) { PlayerPrefs.DeleteKey(key + "_" + field); }

		public static bool GetBool(string key, bool defaultVal) { return PlayerPrefs.GetInt(key, defaultVal ? 1 : 0) == 1; }
		public static int GetInt(string key, int defaultVal) { return PlayerPrefs.GetInt(key, defaultVal); }
		public static float GetFloat(string key, float defaultVal) { return PlayerPrefs.GetFloat(key, defaultVal); }
		public static string GetString(string key, string defaultVal) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultVal; }
		public static Color GetColor(string key, Color defaultVal)
		{
			if (!PlayerPrefs.HasKey(key)) return defaultVal;
			float[] f = PlayerPrefs.GetString(key).Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Color(f[0], f[1], f[2], f[3]);
		}
		public static T GetCustom<T>(string key, T defaultVal) where T : IGDEData, new()
		{
			if (!PlayerPrefs.HasKey(key)) return defaultVal;
			T value;
			DataDictionary.TryGetCustom(PlayerPrefs.GetString(key), out value);
			return value;
		}
		public static List<T> GetCustomList<T>(string key, List<T> defaultVal) where T : IGDEData, new()
		{
			if (!PlayerPrefs.HasKey(key)) return defaultVal;
			var list = new List<T>();
			foreach (string k in PlayerPrefs.GetString(key).Split(',', System.StringSplitOptions.RemoveEmptyEntries))
			{
				T value;
				if (DataDictionary.TryGetCustom(k, out value)) list.Add(value);
			}
			return list;
		}

		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value ?? ""); }
		public static void SetColor(string key, Color c) { PlayerPrefs.SetString(key, string.Join(",", new[] { c.r, c.g, c.b, c.a }.Select(x => x.ToString(CultureInfo.InvariantCulture)))); }
		public static void SetCustom<T>(string key, T value) where T : IGDEData { PlayerPrefs.SetString(key, value == null ? "" : value.Key); }
		public static void SetCustomList<T>(string key, List<T> list) where T : IGDEData { PlayerPrefs.SetString(key, list == null ? "" : string.Join(",", list.Where(x => x != null).Select(x => x.Key))); }
	}
}
