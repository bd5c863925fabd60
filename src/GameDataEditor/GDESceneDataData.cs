/*
 * Represents one SceneData record with an unlock flag, three display strings and a nested
 * UnLockItem record. Setters save on change under the record key plus an underscore plus the field
 * name, and loading reads the record before the saved-value pass. The nested record is held in the
 * dictionary as another record's key and resolved through GDEDataManager.DataDictionary, while
 * saved data keeps it under key_unLockItem. Resetting the nested field also resets the nested
 * record itself, so ResetAll cascades into it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A city map (schema SceneData).
	/// </summary>
	[Serializable]
	public class GDESceneDataData : IGDEData, IGDEPropertyInfo, IGDEPropertyIsunlock, IGDEPropertyUnLockItem
	{
		/// <summary>
		/// Empty key until a load method assigns one, so setters used before then save under names
		/// that start with an underscore.
		/// </summary>
		public GDESceneDataData()
		{
			_key = string.Empty;
		}

		public GDESceneDataData(string key)
		{
			_key = key;
		}

		static string isunlockKey = "isunlock";
		public bool isunlock
		{
			get { return _isunlock; }
			set
			{
				if (_isunlock != value)
				{
					_isunlock = value;
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
				}
			}
		}
		[SerializeField]
		private bool _isunlock;

		static string sceneShowNameKey = "sceneShowName";
		public string sceneShowName
		{
			get { return _sceneShowName; }
			set
			{
				// Strings compare by content, so assigning an equal string built elsewhere does
				// not save again.
				if (_sceneShowName != value)
				{
					_sceneShowName = value;
					GDEDataManager.SetString(_key + "_" + sceneShowNameKey, _sceneShowName);
				}
			}
		}
		[SerializeField]
		private string _sceneShowName;

		static string viewImageKey = "viewImage";
		public string viewImage
		{
			get { return _viewImage; }
			set
			{
				if (_viewImage != value)
				{
					_viewImage = value;
					GDEDataManager.SetString(_key + "_" + viewImageKey, _viewImage);
				}
			}
		}
		[SerializeField]
		private string _viewImage;

		static string infoKey = "info";
		public string info
		{
			get { return _info; }
			set
			{
				if (_info != value)
				{
					_info = value;
					GDEDataManager.SetString(_key + "_" + infoKey, _info);
				}
			}
		}
		[SerializeField]
		private string _info;

		static string unLockItemKey = "unLockItem";
		public GDEUnLockItemData unLockItem
		{
			get { return _unLockItem; }
			set
			{
				// Edits to fields of the nested record go through that record's own setters and
				// key; this setter only runs when a new value is assigned here.
				if (_unLockItem != value)
				{
					_unLockItem = value;
					GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
				}
			}
		}
		[SerializeField]
		private GDEUnLockItemData _unLockItem;

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetBool(isunlockKey, out _isunlock);
			dict.TryGetString(sceneShowNameKey, out _sceneShowName);
			dict.TryGetString(viewImageKey, out _viewImage);
			dict.TryGetString(infoKey, out _info);
			// The dictionary holds only the nested record's key; TryGetCustom turns it into the
			// object from the shared data dictionary.
			string customKey;
			dict.TryGetString(unLockItemKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _unLockItem);
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
			_sceneShowName = GDEDataManager.GetString(_key + "_" + sceneShowNameKey, _sceneShowName);
			_viewImage = GDEDataManager.GetString(_key + "_" + viewImageKey, _viewImage);
			_info = GDEDataManager.GetString(_key + "_" + infoKey, _info);
			// The saved value for the nested record lives under this record's key, so a scene
			// keyed city1 looks it up under city1_unLockItem.
			_unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
		}

		public void Reset_isunlock()
		{
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlockKey, out _isunlock);
		}

		public void Reset_sceneShowName()
		{
			GDEDataManager.ResetToDefault(_key, sceneShowNameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(sceneShowNameKey, out _sceneShowName);
		}

		public void Reset_viewImage()
		{
			GDEDataManager.ResetToDefault(_key, viewImageKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(viewImageKey, out _viewImage);
		}

		public void Reset_info()
		{
			GDEDataManager.ResetToDefault(_key, infoKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(infoKey, out _info);
		}

		public void Reset_unLockItem()
		{
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string customKey;
			dict.TryGetString(unLockItemKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _unLockItem);
			// The property setter saves only when the saved lookup returns something other than
			// the record just resolved from the dictionary.
			unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
			// Cascades the reset into the nested record, which also resets its unlock type and
			// item type records.
			unLockItem.ResetAll();
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			GDEDataManager.ResetToDefault(_key, sceneShowNameKey);
			GDEDataManager.ResetToDefault(_key, viewImageKey);
			GDEDataManager.ResetToDefault(_key, infoKey);
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			// Resets the nested record too before the final reload picks up the defaults.
			Reset_unLockItem();
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
