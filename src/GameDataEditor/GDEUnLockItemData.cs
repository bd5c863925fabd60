/*
 * Represents one UnLockItem record: a coin price, a dollar price string, a purchase id, a goods
 * count, first-purchase unlock and icon strings, an info text, and references to an UnlockType and
 * an ItemType record. Scalar properties save on change under the record key joined to the field
 * name by an underscore. LoadFromDict reads the record dictionary, where the two references are
 * stored as keys and resolved through GDEDataManager.DataDictionary, then passes the record values
 * to the saved-value lookups. Resetting either reference also resets the referenced record, so a
 * ResetAll on a scene or offer reaches down to these records.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// How something is unlocked (schema UnLockItem): price in coins or dollars, the routes allowed, the quota left (-1 unlimited).
	/// </summary>
	[Serializable]
	public class GDEUnLockItemData : IGDEData, IGDEPropertyInfo
	{
		/// <summary>
		/// Empty key until a load method assigns one; setters used earlier save under names like
		/// _coin.
		/// </summary>
		public GDEUnLockItemData()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// Stores the key only; LoadFromDict or LoadFromSavedData fills the fields.
		/// </summary>
		public GDEUnLockItemData(string key)
		{
			_key = key;
		}

		static string coinKey = "coin";
		public int coin
		{
			get { return _coin; }
			set
			{
				if (_coin != value)
				{
					// An item keyed pack1 with coin set to 500 saves 500 under pack1_coin.
					_coin = value;
					GDEDataManager.SetInt(_key + "_" + coinKey, _coin);
				}
			}
		}
		[SerializeField]
		private int _coin;

		static string usdKey = "usd";
		/// <summary>
		/// The dollar price is kept as a string, so it is stored and compared as text, not as a
		/// number.
		/// </summary>
		public string usd
		{
			get { return _usd; }
			set
			{
				if (_usd != value)
				{
					_usd = value;
					GDEDataManager.SetString(_key + "_" + usdKey, _usd);
				}
			}
		}
		[SerializeField]
		private string _usd;

		static string purchaseIdKey = "purchaseId";
		public string purchaseId
		{
			get { return _purchaseId; }
			set
			{
				if (_purchaseId != value)
				{
					_purchaseId = value;
					GDEDataManager.SetString(_key + "_" + purchaseIdKey, _purchaseId);
				}
			}
		}
		[SerializeField]
		private string _purchaseId;

		static string goodCountKey = "goodCount";
		public int goodCount
		{
			get { return _goodCount; }
			set
			{
				// Any int, including -1, is saved as given; the setter does not check the range.
				if (_goodCount != value)
				{
					_goodCount = value;
					GDEDataManager.SetInt(_key + "_" + goodCountKey, _goodCount);
				}
			}
		}
		[SerializeField]
		private int _goodCount;

		static string firstPurchaseUnlockKey = "firstPurchaseUnlock";
		public string firstPurchaseUnlock
		{
			get { return _firstPurchaseUnlock; }
			set
			{
				if (_firstPurchaseUnlock != value)
				{
					_firstPurchaseUnlock = value;
					GDEDataManager.SetString(_key + "_" + firstPurchaseUnlockKey, _firstPurchaseUnlock);
				}
			}
		}
		[SerializeField]
		private string _firstPurchaseUnlock;

		static string firstPurchaseIconKey = "firstPurchaseIcon";
		public string firstPurchaseIcon
		{
			get { return _firstPurchaseIcon; }
			set
			{
				if (_firstPurchaseIcon != value)
				{
					_firstPurchaseIcon = value;
					GDEDataManager.SetString(_key + "_" + firstPurchaseIconKey, _firstPurchaseIcon);
				}
			}
		}
		[SerializeField]
		private string _firstPurchaseIcon;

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

		static string unlockTypeKey = "unlockType";
		public GDEUnlockTypeData unlockType
		{
			get { return _unlockType; }
			set
			{
				// Assigning another UnlockType record saves it under key_unlockType; changing
				// fields of the current one goes through that record's own setters instead.
				if (_unlockType != value)
				{
					_unlockType = value;
					GDEDataManager.SetCustom<GDEUnlockTypeData>(_key + "_" + unlockTypeKey, _unlockType);
				}
			}
		}
		[SerializeField]
		private GDEUnlockTypeData _unlockType;

		static string itemTypeKey = "itemType";
		public GDEItemTypeData itemType
		{
			get { return _itemType; }
			set
			{
				if (_itemType != value)
				{
					_itemType = value;
					GDEDataManager.SetCustom<GDEItemTypeData>(_key + "_" + itemTypeKey, _itemType);
				}
			}
		}
		[SerializeField]
		private GDEItemTypeData _itemType;

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// Reading the record first matters: LoadFromSavedData below hands each of these values
			// to its lookup as the second argument.
			dict.TryGetInt(coinKey, out _coin);
			dict.TryGetString(usdKey, out _usd);
			dict.TryGetString(purchaseIdKey, out _purchaseId);
			dict.TryGetInt(goodCountKey, out _goodCount);
			dict.TryGetString(firstPurchaseUnlockKey, out _firstPurchaseUnlock);
			dict.TryGetString(firstPurchaseIconKey, out _firstPurchaseIcon);
			dict.TryGetString(infoKey, out _info);
			// One local holds the unlockType key and is then reused for the itemType key; each
			// lookup runs right after its read, so the two reads do not interfere.
			string customKey;
			dict.TryGetString(unlockTypeKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _unlockType);
			dict.TryGetString(itemTypeKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _itemType);
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_coin = GDEDataManager.GetInt(_key + "_" + coinKey, _coin);
			_usd = GDEDataManager.GetString(_key + "_" + usdKey, _usd);
			_purchaseId = GDEDataManager.GetString(_key + "_" + purchaseIdKey, _purchaseId);
			_goodCount = GDEDataManager.GetInt(_key + "_" + goodCountKey, _goodCount);
			_firstPurchaseUnlock = GDEDataManager.GetString(_key + "_" + firstPurchaseUnlockKey, _firstPurchaseUnlock);
			_firstPurchaseIcon = GDEDataManager.GetString(_key + "_" + firstPurchaseIconKey, _firstPurchaseIcon);
			_info = GDEDataManager.GetString(_key + "_" + infoKey, _info);
			// Custom values are looked up under this record's key, for example pack1_unlockType,
			// with the reference resolved from the dictionary passed as the second argument.
			_unlockType = GDEDataManager.GetCustom<GDEUnlockTypeData>(_key + "_" + unlockTypeKey, _unlockType);
			_itemType = GDEDataManager.GetCustom<GDEItemTypeData>(_key + "_" + itemTypeKey, _itemType);
		}

		public void Reset_coin()
		{
			GDEDataManager.ResetToDefault(_key, coinKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(coinKey, out _coin);
		}

		public void Reset_usd()
		{
			GDEDataManager.ResetToDefault(_key, usdKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(usdKey, out _usd);
		}

		public void Reset_purchaseId()
		{
			GDEDataManager.ResetToDefault(_key, purchaseIdKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(purchaseIdKey, out _purchaseId);
		}

		public void Reset_goodCount()
		{
			GDEDataManager.ResetToDefault(_key, goodCountKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(goodCountKey, out _goodCount);
		}

		public void Reset_firstPurchaseUnlock()
		{
			GDEDataManager.ResetToDefault(_key, firstPurchaseUnlockKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(firstPurchaseUnlockKey, out _firstPurchaseUnlock);
		}

		public void Reset_firstPurchaseIcon()
		{
			GDEDataManager.ResetToDefault(_key, firstPurchaseIconKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(firstPurchaseIconKey, out _firstPurchaseIcon);
		}

		public void Reset_info()
		{
			GDEDataManager.ResetToDefault(_key, infoKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(infoKey, out _info);
		}

		public void Reset_unlockType()
		{
			GDEDataManager.ResetToDefault(_key, unlockTypeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string customKey;
			dict.TryGetString(unlockTypeKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _unlockType);
			// Assigning through the property saves only when the saved lookup returns something
			// other than the record just resolved.
			unlockType = GDEDataManager.GetCustom<GDEUnlockTypeData>(_key + "_" + unlockTypeKey, _unlockType);
			// Resets the UnlockType record that is now referenced, not just the reference.
			unlockType.ResetAll();
		}

		public void Reset_itemType()
		{
			GDEDataManager.ResetToDefault(_key, itemTypeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string customKey;
			dict.TryGetString(itemTypeKey, out customKey);
			GDEDataManager.DataDictionary.TryGetCustom(customKey, out _itemType);
			itemType = GDEDataManager.GetCustom<GDEItemTypeData>(_key + "_" + itemTypeKey, _itemType);
			// Resets the referenced ItemType record, which only reassigns its key.
			itemType.ResetAll();
		}

		public void ResetAll()
		{
			// Resets all nine fields in the manager before the two reference resets below cascade
			// into their records.
			GDEDataManager.ResetToDefault(_key, coinKey);
			GDEDataManager.ResetToDefault(_key, usdKey);
			GDEDataManager.ResetToDefault(_key, purchaseIdKey);
			GDEDataManager.ResetToDefault(_key, goodCountKey);
			GDEDataManager.ResetToDefault(_key, firstPurchaseUnlockKey);
			GDEDataManager.ResetToDefault(_key, firstPurchaseIconKey);
			GDEDataManager.ResetToDefault(_key, infoKey);
			GDEDataManager.ResetToDefault(_key, unlockTypeKey);
			GDEDataManager.ResetToDefault(_key, itemTypeKey);
			Reset_unlockType();
			Reset_itemType();
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// The final reload re-reads all fields, so values set by the cascaded resets are
			// picked up through the saved-data lookups.
			LoadFromDict(_key, dict);
		}
	}
}
