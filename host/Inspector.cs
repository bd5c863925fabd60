// The editor's inspector, read-only: prints an object's active state, pose and its components' public values, since
// rendering is not drawn (lights, materials, particles, camera pictures are seen here).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Inspector
{
	static readonly string[] shownProperties = { "enabled", "isPlaying", "isVisible", "sharedMaterial" };

	/// <summary>"NAME: active, position (x, y, z), rotation (x, y, z)", then a line per component with its public fields.</summary>
	public static string Describe(GameObject go)
	{
		var sb = new StringBuilder();
		sb.AppendLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles);
		foreach (var c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.Name != "hideFlags" && f.Name != "useGUILayout").Select(f => f.Name + "=" + Format(f.GetValue(c)))
				.Concat(shownProperties.Select(n => c.GetType().GetProperty(n)).Where(p => p != null).Select(p => p.Name + "=" + Format(p.GetValue(c))));
			sb.AppendLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
		}
		return sb.ToString();
	}

	static string Format(object v)
	{
		switch (v)
		{
			case null: return "none";
			case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
			case string s: return "\"" + s + "\"";
			case GameObject g: return g ? g.name + (g.activeInHierarchy ? "" : " (inactive)") : "none";
			case RenderTexture rt: return rt.name + (rt.source == null ? "" : " <- " + Format(rt.material) + " <- " + Format(rt.source));
			case Material m: return m.ToString();
			case UnityEngine.Object o: return o ? o.name : "none";
			case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
		}
		var t = v.GetType();
		if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(ValueType))
			return "{" + string.Join(", ", t.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(v)))) + "}";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
