// Stand-in for Unity's physics (UnityEngine): plain, with no collision response and no gravity. A Rigidbody
// of mass 1 moves by the forces and torques added to it; colliders are boxes around their transform; overlapping pairs
// get OnTriggerEnter once and then OnTriggerStay, as Unity's trigger rule allows; Raycast finds the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		Vector3 force, torque;
		public void AddForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }
		internal void Move(float dt)
		{
			velocity += force * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			// Constraints are never read, so a FreezeRotation body still turns under torque,
			// unlike Unity, which holds its rotation.
			if (angularVelocity.magnitude > 0) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		internal Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		internal Vector3 lo { get { return transform.position - Half; } }
		internal Vector3 hi { get { return transform.position + Half; } }
		/// <summary>
		/// Boxes stay axis-aligned and ignore the transform's rotation, unlike a Unity BoxCollider,
		/// which turns with its object.
		/// </summary>
		Vector3 Half { get { var s = transform.lossyScale; return new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2; } }
	}

	public class HingeJoint : Component { }

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default(RaycastHit);
			var d = direction.normalized;
			foreach (var c in Colliders())
			{
				Vector3 lo = c.lo, hi = c.hi;
				float near = 0, far = maxDistance;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					bool outside = origin[i] < lo[i] || origin[i] > hi[i];
					inside &= !outside;
					if (Math.Abs(d[i]) < 1e-9) { if (outside) far = -1; continue; }
					float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far && (hit.collider == null || near < hit.distance)) hit = new RaycastHit { collider = c, distance = near };
			}
			return hit.collider != null;
		}

		static List<Collider> Colliders() { return Engine.Live().SelectMany(g => g.components.OfType<Collider>()).ToList(); }

		internal static void Step(float dt)
		{
			foreach (var r in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) r.Move(dt);
			var cs = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (!(a.isTrigger || b.isTrigger) || ra == null && rb == null || ra == rb || ignored.Contains((a, b))) continue;
					bool overlap = true;
					for (int k = 0; k < 3; k++) overlap &= a.lo[k] <= b.hi[k] && b.lo[k] <= a.hi[k];
					if (!overlap) continue;
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
			// Pairs that stop overlapping are just dropped, with no OnTriggerExit, which Unity
			// sends.
			touching = now;
		}
	}
}
