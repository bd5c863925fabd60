// Stand-in for the Unity engine: Unity messages found by name through reflection, private ones too.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
				if (list.Count > 0) break;
			}
			return cache[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the named method; returns its result, or null when there is none.</summary>
		public static object Call(object target, string name, object arg)
		{
			var methods = Find(target.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == (arg == null ? 0 : 1) && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? Array.Find(methods, x => x.GetParameters().Length == 0) ?? methods[0];
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		public static bool Send(MonoBehaviour target, string name, object arg)
		{
			if (Find(target.GetType(), name).Length == 0) return false;
			Call(target, name, arg);
			return true;
		}
	}
}
