/*
 * Represents one LevelData record as a serializable object with eleven persisted fields: unlock
 * flag, stars, Time, g1st, g2st, g3st, three mission-completed flags, money and exmoney. Every
 * setter saves only when the value changes, under the record key joined to the field name by an
 * underscore, so record level1 keeps its stars under level1_nowStars. LoadFromDict reads the
 * record's dictionary values first, then LoadFromSavedData passes each of them to its saved-value
 * lookup. Each Reset method restores one field to its default in GDEDataManager and re-reads it,
 * and ResetAll does this for all fields before a full reload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// One level (schema LevelData, keys level1, level2, ...): unlock, stars, time limits and rewards.
	/// </summary>
	[Serializable]
	public class GDELevelDataData : IGDEData, IGDEPropertyIsunlock
	{
		/// <summary>
		/// Starts with an empty key, so setters used before a load method runs would save under
		/// names beginning with an underscore, such as _isunlock.
		/// </summary>
		public GDELevelDataData()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// Only stores the key; nothing is read, so every field stays at its default until
		/// LoadFromDict or LoadFromSavedData is called.
		/// </summary>
		public GDELevelDataData(string key)
		{
			_key = key;
		}

		static string isunlockKey = "isunlock";
		public bool isunlock
		{
			get { return _isunlock; }
			set
			{
				// The comparison keeps a repeated assignment of the same value from triggering
				// another save.
				if (_isunlock != value)
				{
					_isunlock = value;
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
				}
			}
		}
		[SerializeField]
		private bool _isunlock;

		static string nowStarsKey = "nowStars";
		public int nowStars
		{
			get { return _nowStars; }
			set
			{
				// No range check is made, so any int, including a negative one, is saved as given.
				if (_nowStars != value)
				{
					_nowStars = value;
					GDEDataManager.SetInt(_key + "_" + nowStarsKey, _nowStars);
				}
			}
		}
		[SerializeField]
		private int _nowStars;

		/// <summary>
		/// The field name is capitalized, so level1 stores this value under level1_Time; the saved
		/// name must match this string exactly.
		/// </summary>
		static string TimeKey = "Time";
		public float Time
		{
			get { return _Time; }
			set
			{
				// Floats are compared exactly, so even a tiny difference from the held value
				// causes a save.
				if (_Time != value)
				{
					_Time = value;
					GDEDataManager.SetFloat(_key + "_" + TimeKey, _Time);
				}
			}
		}
		[SerializeField]
		private float _Time;

		static string g1stKey = "g1st";
		public float g1st
		{
			get { return _g1st; }
			set
			{
				if (_g1st != value)
				{
					_g1st = value;
					GDEDataManager.SetFloat(_key + "_" + g1stKey, _g1st);
				}
			}
		}
		[SerializeField]
		private float _g1st;

		static string g2stKey = "g2st";
		public float g2st
		{
			get { return _g2st; }
			set
			{
				if (_g2st != value)
				{
					_g2st = value;
					GDEDataManager.SetFloat(_key + "_" + g2stKey, _g2st);
				}
			}
		}
		[SerializeField]
		private float _g2st;

		static string g3stKey = "g3st";
		public float g3st
		{
			get { return _g3st; }
			set
			{
				if (_g3st != value)
				{
					_g3st = value;
					GDEDataManager.SetFloat(_key + "_" + g3stKey, _g3st);
				}
			}
		}
		[SerializeField]
		private float _g3st;

		static string mission1CompletedKey = "mission1Completed";
		public bool mission1Completed
		{
			get { return _mission1Completed; }
			set
			{
				// The three mission flags are independent; setting one touches neither the others
				// nor the star count.
				if (_mission1Completed != value)
				{
					_mission1Completed = value;
					GDEDataManager.SetBool(_key + "_" + mission1CompletedKey, _mission1Completed);
				}
			}
		}
		[SerializeField]
		private bool _mission1Completed;

		static string mission2CompletedKey = "mission2Completed";
		public bool mission2Completed
		{
			get { return _mission2Completed; }
			set
			{
				if (_mission2Completed != value)
				{
					_mission2Completed = value;
					GDEDataManager.SetBool(_key + "_" + mission2CompletedKey, _mission2Completed);
				}
			}
		}
		[SerializeField]
		private bool _mission2Completed;

		static string mission3CompletedKey = "mission3Completed";
		public bool mission3Completed
		{
			get { return _mission3Completed; }
			set
			{
				if (_mission3Completed != value)
				{
					_mission3Completed = value;
					GDEDataManager.SetBool(_key + "_" + mission3CompletedKey, _mission3Completed);
				}
			}
		}
		[SerializeField]
		private bool _mission3Completed;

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

		static string exmoneyKey = "exmoney";
		public int exmoney
		{
			get { return _exmoney; }
			set
			{
				if (_exmoney != value)
				{
					_exmoney = value;
					GDEDataManager.SetInt(_key + "_" + exmoneyKey, _exmoney);
				}
			}
		}
		[SerializeField]
		private int _exmoney;

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// A null dictionary skips the record values, so LoadFromSavedData receives whatever
			// the fields already hold, which is the defaults on a fresh instance.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// All eleven fields are read from the record first, since the saved-data pass below
			// hands each of these values to GDEDataManager as the second argument.
			dict.TryGetBool(isunlockKey, out _isunlock);
			dict.TryGetInt(nowStarsKey, out _nowStars);
			dict.TryGetFloat(TimeKey, out _Time);
			dict.TryGetFloat(g1stKey, out _g1st);
			dict.TryGetFloat(g2stKey, out _g2st);
			dict.TryGetFloat(g3stKey, out _g3st);
			dict.TryGetBool(mission1CompletedKey, out _mission1Completed);
			dict.TryGetBool(mission2CompletedKey, out _mission2Completed);
			dict.TryGetBool(mission3CompletedKey, out _mission3Completed);
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetInt(exmoneyKey, out _exmoney);
			// Runs last so the saved-data lookups receive the record values just read.
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			// The key is set first because every lookup below builds its name from it.
			_key = dataKey;
			// For key level1 this looks up level1_isunlock, passing the current _isunlock as the
			// second argument.
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
			_nowStars = GDEDataManager.GetInt(_key + "_" + nowStarsKey, _nowStars);
			_Time = GDEDataManager.GetFloat(_key + "_" + TimeKey, _Time);
			_g1st = GDEDataManager.GetFloat(_key + "_" + g1stKey, _g1st);
			_g2st = GDEDataManager.GetFloat(_key + "_" + g2stKey, _g2st);
			_g3st = GDEDataManager.GetFloat(_key + "_" + g3stKey, _g3st);
			_mission1Completed = GDEDataManager.GetBool(_key + "_" + mission1CompletedKey, _mission1Completed);
			_mission2Completed = GDEDataManager.GetBool(_key + "_" + mission2CompletedKey, _mission2Completed);
			_mission3Completed = GDEDataManager.GetBool(_key + "_" + mission3CompletedKey, _mission3Completed);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_exmoney = GDEDataManager.GetInt(_key + "_" + exmoneyKey, _exmoney);
		}

		public void Reset_isunlock()
		{
			// Restores the default in the manager, then fetches the record dictionary and reads
			// the field from it so this object matches; the other Reset methods follow the same
			// three steps.
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlockKey, out _isunlock);
		}

		public void Reset_nowStars()
		{
			GDEDataManager.ResetToDefault(_key, nowStarsKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowStarsKey, out _nowStars);
		}

		public void Reset_Time()
		{
			GDEDataManager.ResetToDefault(_key, TimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(TimeKey, out _Time);
		}

		public void Reset_g1st()
		{
			GDEDataManager.ResetToDefault(_key, g1stKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(g1stKey, out _g1st);
		}

		public void Reset_g2st()
		{
			GDEDataManager.ResetToDefault(_key, g2stKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(g2stKey, out _g2st);
		}

		public void Reset_g3st()
		{
			GDEDataManager.ResetToDefault(_key, g3stKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(g3stKey, out _g3st);
		}

		public void Reset_mission1Completed()
		{
			GDEDataManager.ResetToDefault(_key, mission1CompletedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(mission1CompletedKey, out _mission1Completed);
		}

		public void Reset_mission2Completed()
		{
			GDEDataManager.ResetToDefault(_key, mission2CompletedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(mission2CompletedKey, out _mission2Completed);
		}

		public void Reset_mission3Completed()
		{
			GDEDataManager.ResetToDefault(_key, mission3CompletedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(mission3CompletedKey, out _mission3Completed);
		}

		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}

		public void Reset_exmoney()
		{
			GDEDataManager.ResetToDefault(_key, exmoneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(exmoneyKey, out _exmoney);
		}

		public void ResetAll()
		{
			// Every field is reset in the manager before the single reload, so LoadFromDict sees
			// all the defaults at once.
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			GDEDataManager.ResetToDefault(_key, nowStarsKey);
			GDEDataManager.ResetToDefault(_key, TimeKey);
			GDEDataManager.ResetToDefault(_key, g1stKey);
			GDEDataManager.ResetToDefault(_key, g2stKey);
			GDEDataManager.ResetToDefault(_key, g3stKey);
			GDEDataManager.ResetToDefault(_key, mission1CompletedKey);
			GDEDataManager.ResetToDefault(_key, mission2CompletedKey);
			GDEDataManager.ResetToDefault(_key, mission3CompletedKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, exmoneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Reloading through LoadFromDict also runs LoadFromSavedData, so each field is looked
			// up again under its saved name after the reset.
			LoadFromDict(_key, dict);
		}
	}
}
