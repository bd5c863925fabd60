/*
 * Wraps one Item record of the game data as a serializable object whose properties write through
 * to per-field saved values. Each field is stored under the record key, an underscore and the
 * field name, so a record keyed "red" keeps its price under "red_money". LoadFromDict fills the
 * fields from the record's dictionary and then calls LoadFromSavedData, which passes each
 * dictionary value as the second argument of its saved-value lookup. The Reset methods restore a
 * field in GDEDataManager and then re-read it from the refreshed record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A paint, wheel or skin of a car (schema Item).
	/// </summary>
	[Serializable]
	public class GDEItemData : IGDEData, IGDEPropertyIcon, IGDEPropertyIsunlock
	{
		/// <summary>
		/// Leaves the key empty, so per-field saved names only line up once LoadFromDict or
		/// LoadFromSavedData assigns a key.
		/// </summary>
		public GDEItemData()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// Sets only the key; the fields keep their defaults until one of the load methods runs.
		/// </summary>
		public GDEItemData(string key)
		{
			_key = key;
		}

		static string isunlockKey = "isunlock";
		public bool isunlock
		{
			get { return _isunlock; }
			set
			{
				// Writing only on change avoids a save call when the same value is assigned again;
				// every setter in the class uses this guard.
				if (_isunlock != value)
				{
					_isunlock = value;
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
				}
			}
		}
		[SerializeField]
		private bool _isunlock;

		static string moneyKey = "money";
		public int money
		{
			get { return _money; }
			set
			{
				if (_money != value)
				{
					_money = value;
					GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
				}
			}
		}
		[SerializeField]
		private int _money;

		static string paintcolorKey = "paintcolor";
		public Color paintcolor
		{
			get { return _paintcolor; }
			set
			{
				if (_paintcolor != value)
				{
					_paintcolor = value;
					GDEDataManager.SetColor(_key + "_" + paintcolorKey, _paintcolor);
				}
			}
		}
		[SerializeField]
		private Color _paintcolor;

		static string resouceKey = "resouce";
		public string resouce
		{
			get { return _resouce; }
			set
			{
				if (_resouce != value)
				{
					_resouce = value;
					GDEDataManager.SetString(_key + "_" + resouceKey, _resouce);
				}
			}
		}
		[SerializeField]
		private string _resouce;

		static string iconKey = "icon";
		public string icon
		{
			get { return _icon; }
			set
			{
				if (_icon != value)
				{
					_icon = value;
					GDEDataManager.SetString(_key + "_" + iconKey, _icon);
				}
			}
		}
		[SerializeField]
		private string _icon;

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// The dictionary values are read first because the next call hands each of them to
			// GDEDataManager as the second argument of its lookup.
			dict.TryGetBool(isunlockKey, out _isunlock);
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetColor(paintcolorKey, out _paintcolor);
			dict.TryGetString(resouceKey, out _resouce);
			dict.TryGetString(iconKey, out _icon);
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_paintcolor = GDEDataManager.GetColor(_key + "_" + paintcolorKey, _paintcolor);
			_resouce = GDEDataManager.GetString(_key + "_" + resouceKey, _resouce);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
		}

		public void Reset_isunlock()
		{
			// After the manager restores the default, the record dictionary is fetched again so
			// this one field matches it without a full reload.
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlockKey, out _isunlock);
		}

		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}

		public void Reset_paintcolor()
		{
			GDEDataManager.ResetToDefault(_key, paintcolorKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetColor(paintcolorKey, out _paintcolor);
		}

		public void Reset_resouce()
		{
			GDEDataManager.ResetToDefault(_key, resouceKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(resouceKey, out _resouce);
		}

		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault(_key, iconKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(iconKey, out _icon);
		}

		public void ResetAll()
		{
			// Resets every field in the manager, then reloads through LoadFromDict, which also
			// runs LoadFromSavedData for the key.
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, paintcolorKey);
			GDEDataManager.ResetToDefault(_key, resouceKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
