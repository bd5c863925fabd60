// Stand-in for the Unity engine: rendering as data (cameras, lights, renderers, meshes with real arrays, materials
// keeping their properties, textures, sprites, particles). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, depth, aspect = 16f / 9f;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		/// <summary>What the camera showed last frame: the picture after its image effects.</summary>
		public RenderTexture image;
		public static Camera main { get { return EngineLoop.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		float Focal { get { return 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Focal / (l.z == 0f ? 1e-6f : l.z);
			return new Vector3((l.x * f / aspect + 1f) * 0.5f * Screen.width, (l.y * f + 1f) * 0.5f * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float x = 2f * s.x / Screen.width - 1f, y = 2f * s.y / Screen.height - 1f;
			return transform.position + transform.rotation * new Vector3(x * aspect * s.z / Focal, y * s.z / Focal, s.z);
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)) - transform.position); }
	}

	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public LightShadows shadows;
	}

	public class Projector : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool isVisible { get; internal set; }
		Material[] shared = new Material[0];
		bool owned;
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); owned = false; } }
		public Material material
		{
			get
			{
				if (shared.Length == 0) shared = new[] { new Material() };
				if (!owned && shared[0] != null) shared[0] = new Material(shared[0]) { name = shared[0].name + " (Instance)" };
				owned = true;
				return shared[0];
			}
			set { sharedMaterial = value; owned = true; }
		}
		public virtual Bounds bounds
		{
			get
			{
				var mf = GetComponent<MeshFilter>();
				Bounds b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				// This only scales the mesh box and ignores rotation, unlike Unity, whose
				// Renderer.bounds is the world box around the rotated mesh; without a mesh it is a
				// unit cube.
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unity gives a renderer its own copy of the shared mesh the first time mesh is read; this
		/// stub returns the shared mesh itself, so changes reach every user of it.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] u = new Vector2[0];
		Vector4[] t = new Vector4[0];
		int[] tris = new int[0];
		public Bounds bounds;
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])n.Clone(); } set { n = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])u.Clone(); } set { u = (Vector2[])value.Clone(); } }
		public Vector4[] tangents { get { return (Vector4[])t.Clone(); } set { t = (Vector4[])value.Clone(); } }
		/// <summary>
		/// Assigning triangles does not recalculate bounds here, as it does in Unity, so bounds
		/// stay stale until RecalculateBounds is called.
		/// </summary>
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public int vertexCount { get { return v.Length; } }
		public void Clear() { v = new Vector3[0]; n = new Vector3[0]; u = new Vector2[0]; t = new Vector4[0]; tris = new int[0]; }
		public void RecalculateBounds()
		{
			bounds = v.Length == 0 ? new Bounds() : new Bounds(v[0], Vector3.zero);
			foreach (var p in v) bounds.Encapsulate(p);
		}
		public void RecalculateNormals()
		{
			n = new Vector3[v.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(v[tris[i + 1]] - v[tris[i]], v[tris[i + 2]] - v[tris[i]]);
				for (int k = 0; k < 3; k++) n[tris[i + k]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader, unlike Unity, which returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		T Get<T>(string key, T fallback) { return props.TryGetValue(key, out var o) && o is T x ? x : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST"] = value; }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, new Vector4(0, 0, 0, 0)); }
		public override string ToString() { return (name == "" && shader != null ? shader.name : name) + " {" + string.Join(", ", props.Select(p => p.Key + "=" + p.Value)) + "}"; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>Set by Graphics.Blit: the picture drawn into this one and the material it passed through.</summary>
		public Texture source;
		public Material material;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
		/// <summary>
		/// Only records the source and material on dest; no pixels are copied as they are in Unity.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { if (dest != null) { dest.source = source; dest.material = mat; } }

		/// <summary>The render pass of a frame: renderers seen by an enabled camera become visible (OnBecameVisible/
		/// OnBecameInvisible), and each camera's picture passes through the OnRenderImage of its enabled scripts in order.</summary>
		internal static void Render()
		{
			var objects = EngineLoop.SceneObjects().Where(g => g.activeInHierarchy).ToArray();
			var cams = objects.SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToArray();
			foreach (var r in objects.SelectMany(g => g.components.OfType<Renderer>()).ToArray())
			{
				Vector3 c = r.bounds.center;
				// Only the bounds center is tested against each enabled camera's screen, with
				// cullingMask and any far plane ignored, where Unity tests the whole bounds
				// against each camera's view.
				bool seen = r.enabled && cams.Any(cam => { Vector3 s = cam.WorldToScreenPoint(c); return s.z > 0f && s.x >= 0f && s.x <= Screen.width && s.y >= 0f && s.y <= Screen.height; });
				if (seen == r.isVisible) continue;
				r.isVisible = seen;
				foreach (var b in r.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (b.isActiveAndEnabled) Messages.Call(b, seen ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
			var args = new[] { typeof(RenderTexture), typeof(RenderTexture) };
			foreach (var cam in cams)
			{
				var src = new RenderTexture(Screen.width, Screen.height, 24) { name = cam.name };
				foreach (var b in cam.gameObject.components.OfType<MonoBehaviour>().ToArray())
				{
					var m = b.GetType().GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, args, null);
					if (m == null || !b.isActiveAndEnabled) continue;
					var dst = new RenderTexture(src.width, src.height, 24) { name = cam.name + " " + b.GetType().Name };
					try { m.Invoke(b, new object[] { src, dst }); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
					src = dst;
				}
				cam.image = src;
			}
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>
	/// Does nothing, unlike Unity, which combines the meshes under root into static batches.
	/// </summary>
	public static class StaticBatchingUtility { public static void Combine(GameObject root) { } }
}
