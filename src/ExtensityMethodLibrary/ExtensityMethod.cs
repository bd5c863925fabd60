using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ExtensityMethodLibrary
{
	/// <summary>
	/// Helpers the scripts share: list clean-up, components looked up by type name, layers.
	/// </summary>
	public static class ExtensityMethod
	{
		//  去掉空项 (destroyed objects too)
		public static void ClearNullItem<T>(ref List<T> list) where T : Object
		{
			list.RemoveAll(item => item == null);
		}

		//  加入列表中还没有的项
		public static void AddRangeToListWithUniqueCheck<T>(ref List<T> list, IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				if (!list.Contains(item))
					list.Add(item);
			}
		}

		/// <summary>
		/// Components on the object and its children whose type, or a base type, has that name, so
		/// "Renderer" finds every kind of renderer.
		/// </summary>
		public static List<Component> GetComponentsInChildren(this GameObject go, string typeName, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in go.GetComponentsInChildren<Component>(includeInactive))
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == typeName)
					{
						list.Add(c);
						break;
					}
				}
			}
			return list;
		}

		public static Component GetComponentInChildren(this GameObject go, string typeName, bool includeInactive)
		{
			List<Component> list = go.GetComponentsInChildren(typeName, includeInactive);
			return list.Count > 0 ? list[0] : null;
		}

		public static void SetGameObjectLayer(this GameObject go, int layer, bool includeChildren)
		{
			go.layer = layer;
			if (includeChildren)
			{
				foreach (Transform child in go.transform)
					child.gameObject.SetGameObjectLayer(layer, true);
			}
		}
	}
}
