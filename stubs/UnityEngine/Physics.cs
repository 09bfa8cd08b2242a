// Stand-in for Unity's physics (Unity is not rebuilt): plain physics only. Rigidbodies move by
// their velocity and gravity at each fixed step; OverlapSphere and Raycast look at the enabled
// colliders present; contacts are delivered by the host, and a moving body stops at a fixed collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		[NonSerialized] Vector3 pending;
		// Where a contact with a fixed collider stopped it: gravity doesn't pull it on until it moves.
		[NonSerialized] internal Vector3? restingAt;

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: pending += force / mass; break;
				case ForceMode.Acceleration: pending += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
		public void AddExplosionForce(float force, Vector3 position, float radius) => AddExplosionForce(force, position, radius, 0f);
		// Pushes away from the blast point, weaker with distance, nothing beyond the radius.
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 from = position - new Vector3(0, upwardsModifier, 0);
			Vector3 away = transform.position - from;
			float distance = (transform.position - position).magnitude;
			if (radius > 0 && distance > radius) return;
			float falloff = radius > 0 ? 1f - distance / radius : 1f;
			AddForce(away.normalized * force * falloff);
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) { pending = Vector3.zero; return; }
			velocity += pending * dt;
			if (useGravity && transform.position != restingAt) velocity += Physics.gravity * dt;
			pending = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal abstract Vector3 Extent { get; }

		// The collider's box in its object's local space: centre plus or minus the extent.
		internal bool Contains(Vector3 local) =>
			Math.Abs(local.x - center.x) <= Extent.x && Math.Abs(local.y - center.y) <= Extent.y && Math.Abs(local.z - center.z) <= Extent.z;

		internal Vector3 Closest(Vector3 local) => new Vector3(
			Mathf.Clamp(local.x, center.x - Extent.x, center.x + Extent.x),
			Mathf.Clamp(local.y, center.y - Extent.y, center.y + Extent.y),
			Mathf.Clamp(local.z, center.z - Extent.z, center.z + Extent.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extent => size / 2f;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extent => new Vector3(radius, radius, radius);
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collision
	{
		// Made by the host, which delivers a contact of self with other: a body meeting a collider
		// that has no body stops there, as a collision would stop it.
		public Collision(GameObject self, GameObject other)
		{
			gameObject = other;
			if (self.rigidbody == null || other.rigidbody != null || other.collider == null) return;
			self.rigidbody.velocity = Vector3.zero;
			self.rigidbody.restingAt = self.transform.position;
		}
		public GameObject gameObject { get; }
		public Collider collider => gameObject.collider;
		public Transform transform => gameObject.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Colliders() =>
			Engine.ActiveObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Colliders().Where(c =>
			{
				Vector3 local = c.transform.InverseTransformPoint(position);
				return (c.transform.TransformPoint(c.Closest(local)) - position).magnitude <= radius;
			}).ToArray();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 a = c.transform.InverseTransformPoint(origin), b = c.transform.InverseTransformPoint(origin + dir);
				if (c.Contains(a)) continue;
				float? t = Enter(a, b - a, c.center - c.Extent, c.center + c.Extent);
				if (t == null) continue;
				Vector3 point = c.transform.TransformPoint(a + (b - a) * t.Value);
				float d = (point - origin).magnitude;
				if (d <= distance && d < hitInfo.distance) hitInfo = new RaycastHit { point = point, distance = d, collider = c };
			}
			return hitInfo.collider != null;
		}

		// Where a ray from p along v first enters the box [min, max], in units of v; null if it misses.
		static float? Enter(Vector3 p, Vector3 v, Vector3 min, Vector3 max)
		{
			float near = 0, far = float.MaxValue;
			float[] ps = { p.x, p.y, p.z }, vs = { v.x, v.y, v.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(vs[i]) < 1e-8f)
				{
					if (ps[i] < mins[i] || ps[i] > maxs[i]) return null;
					continue;
				}
				float t1 = (mins[i] - ps[i]) / vs[i], t2 = (maxs[i] - ps[i]) / vs[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : (float?)null;
		}
	}
}
