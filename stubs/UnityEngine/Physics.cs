// Part of the plain stand-in for the Unity 4 engine: plain physics (box colliders, Rigidbody, ConstantForce, contacts, Raycast, OverlapSphere).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	// A collider is a box: BoxCollider's center and size, a plain Collider the unit box of its transform.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.par) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		protected virtual Vector3 BoxCenter { get { return Vector3.zero; } }
		protected virtual Vector3 BoxSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 c = BoxCenter, h = BoxSize * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				return b;
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		protected override Vector3 BoxCenter { get { return center; } }
		protected override Vector3 BoxSize { get { return size; } }
	}
	// No wheel simulation: the host sets rpm; wheels take no part in contacts or rays.
	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm, radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Adds f / mass to velocity in every mode, even on a kinematic body; in Unity a kinematic
		/// body takes no forces.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { velocity += f / mass; }
		/// <summary>
		/// Sets the rotation at once; Unity applies MoveRotation during the next physics step.
		/// </summary>
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force, relativeForce;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static HashSet<long> ignored = new HashSet<long>();
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
		static long Key(Collider a, Collider b) { int i = a.id, j = b.id; return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i; }
		internal static void Clear() { ignored.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b)); }
		// As in Unity, a collider's ignore pairs are lost when its object is deactivated.
		internal static void Forget(GameObject go) { foreach (Collider c in go.GetComponentsInChildren<Collider>(true)) ignored.RemoveWhere(k => (int)(k >> 32) == c.id || (int)k == c.id); }

		static List<Collider> Colliders()
		{
			List<Collider> l = new List<Collider>();
			foreach (GameObject go in Host.Scene())
				if (go.activeInHierarchy)
					foreach (Component c in go.comps) { Collider k = c as Collider; if (k != null && k.enabled && !(k is WheelCollider)) l.Add(k); }
			return l;
		}

		// One fixed step: move the bodies, then send contact messages.
		internal static void Step(float dt)
		{
			foreach (GameObject go in Host.Scene())
			{
				Rigidbody rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (rb == null) continue;
				if (!rb.isKinematic && rb.constraints != RigidbodyConstraints.FreezeAll)
				{
					ConstantForce cf = go.GetComponent<ConstantForce>();
					// Velocity changes only through a ConstantForce here, with no gravity and no
					// drag; in Unity a non-kinematic body falls under gravity by default.
					if (cf != null && cf.enabled) rb.velocity += (cf.force + go.transform.rotation * cf.relativeForce) / rb.mass * dt;
					go.transform.position += rb.velocity * dt;
					float w = rb.angularVelocity.magnitude;
					if (w > 0)
						go.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * go.transform.rotation;
				}
			}

			List<Collider> cols = Colliders();
			// Contacts are tested on world-axis bounds, not on the rotated boxes, and bodies are
			// never pushed apart, so overlapping bodies pass through each other and only receive
			// messages; Unity resolves the collision.
			Bounds[] bs = cols.ConvertAll(c => c.bounds).ToArray();
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!bs[i].Intersects(bs[j]) || a.go == b.go || ignored.Contains(Key(a, b))) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra != null && ra == rb) continue;
					bool ok = a.isTrigger || b.isTrigger ? ra != null || rb != null : (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					if (ok) now[Key(a, b)] = new[] { a, b };
				}
			foreach (KeyValuePair<long, Collider[]> p in now)
			{
				Collider a = p.Value[0], b = p.Value[1];
				// Unity also sends OnTriggerEnter on the first step of an overlap, as well as
				// OnCollisionStay and OnCollisionExit; this stub sends none of those.
				if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerStay", b); Tell(b, "OnTriggerStay", a); }
				else if (!touching.ContainsKey(p.Key)) { Tell(a, "OnCollisionEnter", Hit(a, b)); Tell(b, "OnCollisionEnter", Hit(b, a)); }
			}
			foreach (KeyValuePair<long, Collider[]> p in touching)
			{
				Collider a = p.Value[0], b = p.Value[1];
				if (now.ContainsKey(p.Key) || !cols.Contains(a) || !cols.Contains(b) || a.destroyed || b.destroyed) continue;
				if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); }
			}
			touching = now;
		}
		static void Tell(Collider c, string message, object arg)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			Host.Send(c.go, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.go != c.go && rb.go.activeInHierarchy) Host.Send(rb.go, message, arg);
		}
		// The collision as 'self' sees it: the contact normal points from the other collider toward self.
		static Collision Hit(Collider self, Collider other)
		{
			Bounds s = self.bounds, o = other.bounds;
			Vector3 lo = Vector3.Max(s.min, o.min), hi = Vector3.Min(s.max, o.max), d = s.center - o.center;
			Vector3 pen = hi - lo, n;
			if (pen.x <= pen.y && pen.x <= pen.z) n = new Vector3(d.x >= 0 ? 1 : -1, 0, 0);
			else if (pen.y <= pen.z) n = new Vector3(0, d.y >= 0 ? 1 : -1, 0);
			else n = new Vector3(0, 0, d.z >= 0 ? 1 : -1);
			return new Collision
			{
				collider = other,
				contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = n } }
			};
		}

		// Nearest box hit (slab test); boxes around the origin are not hit, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				// The ray is tested against the world-axis bounds, so a rotated box is hit on its
				// larger bounding box rather than on its faces as in Unity.
				Bounds b = c.bounds;
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = 0;
				for (int i = 0; i < 3 && tmin <= tmax; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) tmin = float.PositiveInfinity; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
				}
				if (tmin > tmax || tmin < 0 || tmin > best || dir == Vector3.zero) continue;
				float[] n = new float[3];
				n[axis] = d[axis] > 0 ? -1 : 1;
				best = tmin;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * tmin, normal = new Vector3(n[0], n[1], n[2]), distance = tmin, collider = c };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}
}
