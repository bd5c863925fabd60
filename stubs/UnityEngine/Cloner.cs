// Stand-in for the Unity engine: Instantiate's copy of a hierarchy, with references inside it pointed at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = CloneTree(srcGo, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			clone.name = srcGo.name + "(Clone)";
			Transform t = clone.transform;
			if (parent != null) t.SetParent(parent, false);
			if (position.HasValue) t.position = position.Value;
			else if (parent != null && worldPositionStays) t.position = srcGo.transform.position;
			if (rotation.HasValue) t.rotation = rotation.Value;
			else if (parent != null && worldPositionStays) t.rotation = srcGo.transform.rotation;
			EngineLoop.Register(clone);
			if (clone.activeInHierarchy) EngineLoop.Activate(clone);
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelf;
			map[src] = go;
			if (src.transform.GetType() != typeof(Transform)) go.ReplaceTransform((Transform)Activator.CreateInstance(src.transform.GetType(), true));
			CopyFields(src.transform, go.transform, map);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform)
			{
				var cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (f.DeclaringType.Assembly == engine) return !(f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Transform));
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		public static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			// A public or [SerializeField] field of any struct type is copied here, even when the
			// struct lacks [Serializable]. Unity does not serialize such a field, so there the
			// clone keeps the default value.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array arr)
			{
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) nl.Add(CopyValue(item, map));
				return nl;
			}
			if (t.IsSerializable || t.Assembly == engine)
			{
				if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return v;
				var n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map);
				return n;
			}
			// A field holding a class that is neither [Serializable] nor from the engine assembly
			// gets the same reference in the original and the clone. Unity does not serialize such
			// a field, so there the clone keeps its own initial value.
			return v;
		}
	}
}
