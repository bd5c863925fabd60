/*
 * Holds nothing but its key: both load paths end in LoadFromSavedData, which only records dataKey,
 * and ResetAll fetches the record's dictionary from GDEDataManager and passes it back through
 * LoadFromDict.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// An unlock route (schema UnlockType); the key names it.
	/// </summary>
	[Serializable]
	public class GDEUnlockTypeData : IGDEData
	{
		public GDEUnlockTypeData()
		{
			_key = string.Empty;
		}

		public GDEUnlockTypeData(string key)
		{
			_key = key;
		}

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// A null and a non-null dictionary take the same path, since the record has no fields
			// to read.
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
