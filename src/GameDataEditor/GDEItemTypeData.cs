/*
 * Represents an ItemType record that carries no fields besides its key. Both load methods only
 * assign that key, and ResetAll merely fetches the record and reassigns the key through
 * LoadFromDict.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A kind of item (schema ItemType); the key names it.
	/// </summary>
	[Serializable]
	public class GDEItemTypeData : IGDEData
	{
		public GDEItemTypeData()
		{
			_key = string.Empty;
		}

		public GDEItemTypeData(string key)
		{
			_key = key;
		}

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
		}

		public void ResetAll()
		{
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
