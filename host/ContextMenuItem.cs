// The editor's inspector: runs a component's [ContextMenu("ITEM")] method on an object, as a designer would.
using System.Reflection;
using UnityEngine;

public static class ContextMenuItem
{
	/// <summary>Runs the method named ITEM in a [ContextMenu] on a component of go, then a frame; false when there is none.</summary>
	public static bool Run(GameObject go, string item)
	{
		if (go == null) return false;
		foreach (var c in go.GetComponents<MonoBehaviour>())
			for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					foreach (ContextMenu a in m.GetCustomAttributes(typeof(ContextMenu), false))
						if (a.menuItem == item && m.GetParameters().Length == 0)
						{
							Vector3 before = go.transform.position;
							try { m.Invoke(m.IsStatic ? null : c, null); } catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
							EngineLoop.Frame();
							var mesh = go.GetComponent<MeshFilter>() ? go.GetComponent<MeshFilter>().sharedMesh : null;
							Debug.Log(go.name + " " + item + ": position " + before + " -> " + go.transform.position
								+ (mesh ? ", mesh " + mesh.vertexCount + " vertices, " + mesh.triangles.Length / 3 + " triangles" : ""));
							return true;
						}
		return false;
	}
}
