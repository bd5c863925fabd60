/*
 * Represents one SpecialOffer record: an availability flag, an icon, three timing floats, one
 * nested UnLockItem record and a list of them. Scalar and nested properties save on change under
 * the record key plus an underscore plus the field name, while the list is a public field that is
 * saved only when Set_items is called. Loading reads the record dictionary, resolving the nested
 * record through GDEDataManager.DataDictionary and the list through TryGetCustomList, then runs
 * the saved-value pass. Resets restore defaults in the manager and re-read them, and for the
 * nested record and the list they also reset each contained UnLockItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A timed special offer (schema SpecialOffer): the items it grants and its timings.
	/// </summary>
	[Serializable]
	public class GDESpecialOfferData : IGDEData, IGDEPropertyIcon, IGDEPropertyUnLockItem
	{
		/// <summary>
		/// Empty key until loaded; a Set_items call before then would save under _items.
		/// </summary>
		public GDESpecialOfferData()
		{
			_key = string.Empty;
		}

		public GDESpecialOfferData(string key)
		{
			_key = key;
		}

		static string availableKey = "available";
		public bool available
		{
			get { return _available; }
			set
			{
				if (_available != value)
				{
					_available = value;
					GDEDataManager.SetBool(_key + "_" + availableKey, _available);
				}
			}
		}
		[SerializeField]
		private bool _available;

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

		static string showDurationKey = "showDuration";
		public float showDuration
		{
			get { return _showDuration; }
			set
			{
				if (_showDuration != value)
				{
					// Like the other timing floats, the value is saved exactly as given; the
					// setter applies no range check.
					_showDuration = value;
					GDEDataManager.SetFloat(_key + "_" + showDurationKey, _showDuration);
				}
			}
		}
		[SerializeField]
		private float _showDuration;

		static string normalWaitTimeKey = "normalWaitTime";
		public float normalWaitTime
		{
			get { return _normalWaitTime; }
			set
			{
				if (_normalWaitTime != value)
				{
					_normalWaitTime = value;
					GDEDataManager.SetFloat(_key + "_" + normalWaitTimeKey, _normalWaitTime);
				}
			}
		}
		[SerializeField]
		private float _normalWaitTime;

		static string purchaseWaitTimeKey = "purchaseWaitTime";
		public float purchaseWaitTime
		{
			get { return _purchaseWaitTime; }
			set
			{
				if (_purchaseWaitTime != value)
				{
					_purchaseWaitTime = value;
					GDEDataManager.SetFloat(_key + "_" + purchaseWaitTimeKey, _purchaseWaitTime);
				}
			}
		}
		[SerializeField]
		private float _purchaseWaitTime;

		static string unLockItemKey = "unLockItem";
		public GDEUnLockItemData unLockItem
		{
			get { return _unLockItem; }
			set
			{
				if (_unLockItem != value)
				{
					_unLockItem = value;
					GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
				}
			}
		}
		[SerializeField]
		private GDEUnLockItemData _unLockItem;

		static string itemsKey = "items";
		/// <summary>
		/// Has no change-tracking setter: adding, removing or replacing entries changes only this
		/// object until Set_items writes the list.
		/// </summary>
		public List<GDEUnLockItemData> items;
		public void Set_items()
		{
			// Saves the whole current list, so it must be called after edits; for an offer keyed
			// offer1 the list goes under offer1_items.
			GDEDataManager.SetCustomList<GDEUnLockItemData>(_key + "_" + itemsKey, items);
		}

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetBool(availableKey, out _available);
			dict.TryGetString(iconKey, out _icon);
			dict.TryGetFloat(showDurationKey, out _showDuration);
			dict.TryGetFloat(normalWaitTimeKey, out _normalWaitTime);
			dict.TryGetFloat(purchaseWaitTimeKey, out _purchaseWaitTime);
			string customKey;
			dict.TryGetString(unLockItemKey, out customKey);
			// The record stores the nested item only as a key, which is looked up in the shared
			// data dictionary.
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _unLockItem);
			// The list is read straight from the record dictionary, with no separate
			// DataDictionary call as used for the single nested item.
			dict.TryGetCustomList<GDEUnLockItemData>(itemsKey, out items);
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_available = GDEDataManager.GetBool(_key + "_" + availableKey, _available);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
			_showDuration = GDEDataManager.GetFloat(_key + "_" + showDurationKey, _showDuration);
			_normalWaitTime = GDEDataManager.GetFloat(_key + "_" + normalWaitTimeKey, _normalWaitTime);
			_purchaseWaitTime = GDEDataManager.GetFloat(_key + "_" + purchaseWaitTimeKey, _purchaseWaitTime);
			_unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
			// Assigned to the public field directly, so loading does not trigger a save.
			items = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key + "_" + itemsKey, items);
		}

		public void Reset_available()
		{
			GDEDataManager.ResetToDefault(_key, availableKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(availableKey, out _available);
		}

		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault(_key, iconKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(iconKey, out _icon);
		}

		public void Reset_showDuration()
		{
			GDEDataManager.ResetToDefault(_key, showDurationKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(showDurationKey, out _showDuration);
		}

		public void Reset_normalWaitTime()
		{
			GDEDataManager.ResetToDefault(_key, normalWaitTimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(normalWaitTimeKey, out _normalWaitTime);
		}

		public void Reset_purchaseWaitTime()
		{
			GDEDataManager.ResetToDefault(_key, purchaseWaitTimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(purchaseWaitTimeKey, out _purchaseWaitTime);
		}

		public void Reset_unLockItem()
		{
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string customKey;
			dict.TryGetString(unLockItemKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _unLockItem);
			// Saves through the property setter only when the saved lookup differs from the record
			// just resolved.
			unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
			unLockItem.ResetAll();
		}

		public void Reset_items()
		{
			GDEDataManager.ResetToDefault(_key, itemsKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// The record's default list is read first and then passed to the saved-data lookup,
			// the same two-step order the load methods use.
			dict.TryGetCustomList<GDEUnLockItemData>(itemsKey, out items);
			items = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key + "_" + itemsKey, items);
			// Resets every UnLockItem in the list, which in turn resets their unlock type and item
			// type records.
			items.ForEach(x => x.ResetAll());
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, availableKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			GDEDataManager.ResetToDefault(_key, showDurationKey);
			GDEDataManager.ResetToDefault(_key, normalWaitTimeKey);
			GDEDataManager.ResetToDefault(_key, purchaseWaitTimeKey);
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			GDEDataManager.ResetToDefault(_key, itemsKey);
			// These two calls reset the unLockItem and items fields again and add the cascade into
			// the nested records before the final reload.
			Reset_unLockItem();
			Reset_items();
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
