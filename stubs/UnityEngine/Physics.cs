// Stand-in for the Unity engine: physics. Colliders are world-space boxes (the box around a rotated one) or spheres;
// the fixed step moves rigidbodies by their velocity and sends trigger and collision messages by Unity's rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal bool Live { get { return !destroyed && enabled && go.activeInHierarchy; } }
		public virtual Bounds bounds { get { return Box(Vector3.zero, Vector3.one); } }
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
			Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(transform.TransformPoint(center), ext * 2f);
		}
		internal virtual float Radius { get { return -1f; } }
		internal Vector3 Closest(Vector3 p) { float r = Radius; Vector3 c = bounds.center; return r < 0 ? bounds.ClosestPoint(p) : (p - c).sqrMagnitude <= r * r ? p : c + (p - c).normalized * r; }
		internal bool Overlaps(Collider o)
		{
			// Two boxes count as overlapping whenever their world axis-aligned bounds intersect,
			// so rotated boxes touch sooner here than in Unity, which tests the oriented shapes; a
			// sphere is tested against the other collider's axis-aligned box.
			if (!bounds.Intersects(o.bounds)) return false;
			if (Radius < 0 && o.Radius < 0) return true;
			Collider s = Radius >= 0 ? this : o, other = s == this ? o : this;
			Vector3 c = s.bounds.center;
			return (other.Closest(c) - c).sqrMagnitude <= s.Radius * s.Radius;
		}
		internal bool Cast(Ray ray, out float dist, out Vector3 normal)
		{
			Bounds b = bounds; float r = Radius; normal = -ray.direction; dist = 0f;
			if (r >= 0)
			{
				Vector3 oc = ray.origin - b.center;
				float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
				if (disc < 0f) return false;
				dist = -bq - Mathf.Sqrt(disc);
				// A ray that starts inside a sphere hits it at distance 0 in this stub, unlike
				// Unity, whose raycasts do not detect a collider that contains their origin.
				if (dist < 0f) { if (cq > 0f) return false; dist = 0f; return true; }
				normal = (ray.GetPoint(dist) - b.center).normalized;
				return true;
			}
			if (!b.IntersectRay(ray, out dist)) return false;
			if (dist > 0f)
			{
				Vector3 d = ray.GetPoint(dist) - b.center, e = b.extents;
				int axis = 0; float best = -1f;
				for (int i = 0; i < 3; i++) { float f = e[i] > 0 ? Mathf.Abs(d[i]) / e[i] : 1f; if (f > best) { best = f; axis = i; } }
				normal = Vector3.zero; normal[axis] = Mathf.Sign(d[axis]);
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Box(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { float r = Radius; return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f); } }
		internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// The wheel is a plain cube, twice its radius on each side, for overlaps and raycasts,
		/// unlike Unity's WheelCollider, which is a raycast suspension.
		/// </summary>
		public override Bounds bounds { get { return Box(Vector3.zero, Vector3.one * radius * 2f); } }
		/// <summary>
		/// Gives the transform's pose unchanged, with none of the suspension travel or wheel spin
		/// that Unity's pose includes.
		/// </summary>
		public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.position; quat = transform.rotation; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, useGravity = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
			// The velocity change takes effect at once, so reading velocity right after the call
			// already shows it; Unity applies added forces during the next physics step.
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
		/// <summary>
		/// Moves the transform at once, where Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }

		internal void Move(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			for (int i = 0; i < 3; i++)
			{
				if (((int)constraints & (2 << i)) != 0) velocity[i] = 0f;
				if (((int)constraints & (16 << i)) != 0) angularVelocity[i] = 0f;
			}
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public struct SoftJointLimit { public float limit; }
	public class Joint : Component { public Rigidbody connectedBody; }
	public class CharacterJoint : Joint { public SoftJointLimit lowTwistLimit, highTwistLimit; }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own (Ground, the designer's tools' ground layer)
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

		internal static void ResetPhysics() { contacts.Clear(); gravity = new Vector3(0f, -9.81f, 0f); queriesHitTriggers = true; }

		static List<Collider> Colliders() { return EngineLoop.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList(); }

		/// <summary>
		/// Contacts only send messages: velocities and positions are never corrected, so bodies
		/// pass through each other, unlike Unity, which resolves collisions.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (var g in EngineLoop.SceneObjects())
				if (g.activeInHierarchy) foreach (var r in g.GetComponents<Rigidbody>()) if (!r.isKinematic) r.Move(dt);
			var cols = Colliders();
			var bodies = cols.ToDictionary(c => c, c => c.attachedRigidbody);
			var boxes = cols.ToDictionary(c => c, c => c.bounds);
			cols.Sort((a, b) => boxes[a].min.x.CompareTo(boxes[b].min.x));
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count && boxes[cols[j]].min.x <= boxes[cols[i]].max.x; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[a], rb = bodies[b];
					if (ra != null && ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger ? ra == null && rb == null : !(ra != null && !ra.isKinematic || rb != null && !rb.isKinematic)) continue;
					if (!a.Overlaps(b)) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now[key] = trigger;
				}
			var before = contacts;
			contacts = now;
			foreach (var p in now) Send(p.Key.Item1, p.Key.Item2, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			foreach (var p in before)
				if (!now.ContainsKey(p.Key) && p.Key.Item1.Live && p.Key.Item2.Live) Send(p.Key.Item1, p.Key.Item2, p.Value, "Exit");
		}

		static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			SendTo(a, b, trigger, phase);
			SendTo(b, a, trigger, phase);
		}
		static void SendTo(Collider self, Collider other, bool trigger, string phase)
		{
			if (!self.Live || !other.Live) return;
			object arg = other;
			if (!trigger)
			{
				Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
				// Each Collision carries one approximate contact, the point of this collider
				// nearest the other's center, where Unity reports the real contact points.
				Vector3 c = other.bounds.center, p = self.Closest(c);
				arg = new Collision
				{
					collider = other,
					relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero),
					contacts = new[] { new ContactPoint { point = p, normal = (p - c).normalized, thisCollider = self, otherCollider = other } }
				};
			}
			string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var targets = self.gameObject.GetComponents<MonoBehaviour>().ToList();
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) targets.AddRange(body.gameObject.GetComponents<MonoBehaviour>());
			foreach (var m in targets) if (!m.destroyed) Messages.Call(m, name, arg);
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var ray = new Ray(origin, direction);
			bool triggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !triggers) continue;
				if (c.Cast(ray, out float d, out Vector3 n) && d <= maxDistance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
			}
			return hits;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			var hits = Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}
	}
}
