/*
 * Keeps seven player fields (money, nowScene, nowcar, nowlevel, gamePP, maxPP, MaxOil), each
 * mirrored in saved data under the record key, an underscore and the field name; with record key
 * "u", money lives under "u_money". Each setter writes through GDEDataManager only when the new
 * value differs. LoadFromDict reads the dictionary values first, then LoadFromSavedData reads
 * every field under its combined key, passing the dictionary value as the second argument and
 * overwriting the field with the result. Each Reset_ method calls ResetToDefault for one field and
 * re-reads only that field from the record's dictionary; ResetAll does all seven and reloads
 * fully.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// The player's record (schema UserData): coins, chosen map, car and level, fuel.
	/// </summary>
	[Serializable]
	public class GDEUserDataData : IGDEData
	{
		public GDEUserDataData()
		{
			_key = string.Empty;
		}

		public GDEUserDataData(string key)
		{
			_key = key;
		}

		/// <summary>
		/// Each static name serves twice: as the field's entry in the record dictionary and as the
		/// suffix of its saved-data key.
		/// </summary>
		static string moneyKey = "money";
		public int money
		{
			get { return _money; }
			set
			{
				// Setting a field to the value it already holds writes nothing to saved data.
				if (_money != value)
				{
					_money = value;
					GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
				}
			}
		}
		/// <summary>
		/// SerializeField lets Unity serialize the private backing field; the loaders fill these
		/// fields directly, bypassing the setters, so loading never writes saved data.
		/// </summary>
		[SerializeField]
		private int _money;

		static string nowSceneKey = "nowScene";
		public string nowScene
		{
			get { return _nowScene; }
			set
			{
				// Strings compare by value here, so assigning an equal string skips the save,
				// while changing between null and a non-null value does save.
				if (_nowScene != value)
				{
					_nowScene = value;
					GDEDataManager.SetString(_key + "_" + nowSceneKey, _nowScene);
				}
			}
		}
		[SerializeField]
		private string _nowScene;

		static string nowcarKey = "nowcar";
		public string nowcar
		{
			get { return _nowcar; }
			set
			{
				if (_nowcar != value)
				{
					_nowcar = value;
					GDEDataManager.SetString(_key + "_" + nowcarKey, _nowcar);
				}
			}
		}
		[SerializeField]
		private string _nowcar;

		static string nowlevelKey = "nowlevel";
		public int nowlevel
		{
			get { return _nowlevel; }
			set
			{
				if (_nowlevel != value)
				{
					_nowlevel = value;
					GDEDataManager.SetInt(_key + "_" + nowlevelKey, _nowlevel);
				}
			}
		}
		[SerializeField]
		private int _nowlevel;

		static string gamePPKey = "gamePP";
		public int gamePP
		{
			get { return _gamePP; }
			set
			{
				if (_gamePP != value)
				{
					_gamePP = value;
					GDEDataManager.SetInt(_key + "_" + gamePPKey, _gamePP);
				}
			}
		}
		[SerializeField]
		private int _gamePP;

		static string maxPPKey = "maxPP";
		public int maxPP
		{
			get { return _maxPP; }
			set
			{
				if (_maxPP != value)
				{
					_maxPP = value;
					GDEDataManager.SetInt(_key + "_" + maxPPKey, _maxPP);
				}
			}
		}
		[SerializeField]
		private int _maxPP;

		static string MaxOilKey = "MaxOil";
		public int MaxOil
		{
			get { return _MaxOil; }
			set
			{
				if (_MaxOil != value)
				{
					_MaxOil = value;
					GDEDataManager.SetInt(_key + "_" + MaxOilKey, _MaxOil);
				}
			}
		}
		[SerializeField]
		private int _MaxOil;

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// With no dictionary the fields keep whatever they held, and those values are what get
			// passed to the saved-data read.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetString(nowSceneKey, out _nowScene);
			dict.TryGetString(nowcarKey, out _nowcar);
			dict.TryGetInt(nowlevelKey, out _nowlevel);
			dict.TryGetInt(gamePPKey, out _gamePP);
			dict.TryGetInt(maxPPKey, out _maxPP);
			dict.TryGetInt(MaxOilKey, out _MaxOil);
			// This runs after the dictionary reads, so its results replace them.
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			// The key is built exactly as in the setter, so a value saved there is read back here.
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_nowScene = GDEDataManager.GetString(_key + "_" + nowSceneKey, _nowScene);
			_nowcar = GDEDataManager.GetString(_key + "_" + nowcarKey, _nowcar);
			_nowlevel = GDEDataManager.GetInt(_key + "_" + nowlevelKey, _nowlevel);
			_gamePP = GDEDataManager.GetInt(_key + "_" + gamePPKey, _gamePP);
			_maxPP = GDEDataManager.GetInt(_key + "_" + maxPPKey, _maxPP);
			_MaxOil = GDEDataManager.GetInt(_key + "_" + MaxOilKey, _MaxOil);
		}

		public void Reset_money()
		{
			// Only this field is re-read from the dictionary; LoadFromSavedData is not called,
			// unlike in ResetAll.
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}

		public void Reset_nowScene()
		{
			GDEDataManager.ResetToDefault(_key, nowSceneKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(nowSceneKey, out _nowScene);
		}

		public void Reset_nowcar()
		{
			GDEDataManager.ResetToDefault(_key, nowcarKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(nowcarKey, out _nowcar);
		}

		public void Reset_nowlevel()
		{
			GDEDataManager.ResetToDefault(_key, nowlevelKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowlevelKey, out _nowlevel);
		}

		public void Reset_gamePP()
		{
			GDEDataManager.ResetToDefault(_key, gamePPKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(gamePPKey, out _gamePP);
		}

		public void Reset_maxPP()
		{
			GDEDataManager.ResetToDefault(_key, maxPPKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(maxPPKey, out _maxPP);
		}

		public void Reset_MaxOil()
		{
			GDEDataManager.ResetToDefault(_key, MaxOilKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(MaxOilKey, out _MaxOil);
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, nowSceneKey);
			GDEDataManager.ResetToDefault(_key, nowcarKey);
			GDEDataManager.ResetToDefault(_key, nowlevelKey);
			GDEDataManager.ResetToDefault(_key, gamePPKey);
			GDEDataManager.ResetToDefault(_key, maxPPKey);
			GDEDataManager.ResetToDefault(_key, MaxOilKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// LoadFromDict also runs LoadFromSavedData, so each field ends with the value
			// GDEDataManager returns for its combined key.
			LoadFromDict(_key, dict);
		}
	}
}
