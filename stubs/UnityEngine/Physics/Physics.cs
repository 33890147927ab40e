// Stand-in for the Unity engine: plain physics (rigidbodies integrated each fixed step, colliders as world boxes, triggers, casts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate }
	public enum QueryTriggerInteraction { UseGlobal, Ignore }

	[Flags]
	public enum RigidbodyConstraints { FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Never read: unlike in Unity, Interpolate does not smooth the transform between steps.
		/// </summary>
		public RigidbodyInterpolation interpolation;
		public Vector3 inertiaTensor = Vector3.one;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		Vector3 force, torque;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			force += PerInertia(f, mode, new Vector3(mass, mass, mass));
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			// Divided by inertiaTensor on world axes; inertiaTensorRotation and the body's
			// rotation are never used, unlike in Unity.
			torque += PerInertia(new Vector3(x, y, z), mode, inertiaTensor);
		}

		// Both wait for the step: a force divided by the inertia, an acceleration as it is.
		static Vector3 PerInertia(Vector3 v, ForceMode mode, Vector3 inertia)
		{
			return mode == ForceMode.Force ? Vector3.Divide(v, inertia) : v;
		}

		/// <summary>
		/// There is no collision response: Unity resolves contacts, but here bodies pass through
		/// solid colliders.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic)
			{
				force = torque = Vector3.zero;
				return;
			}
			velocity += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			velocity *= Mathf.Max(0f, 1f - drag * dt);
			angularVelocity *= Mathf.Max(0f, 1f - angularDrag * dt);
			velocity = Freeze(velocity, (int)constraints >> 1);
			angularVelocity = Freeze(angularVelocity, (int)constraints >> 4);
			transform.position += velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f)
				transform.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * transform.rotation;
		}

		static Vector3 Freeze(Vector3 v, int axes)
		{
			return new Vector3((axes & 1) != 0 ? 0f : v.x, (axes & 2) != 0 ? 0f : v.y, (axes & 4) != 0 ? 0f : v.z);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~4;
		static readonly HashSet<long> touching = new HashSet<long>();

		static Collider[] Colliders()
		{
			return Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);
		}

		// One fixed step: move the rigidbodies, then report triggers whose world boxes began to overlap.
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.Step(dt);
			Collider[] all = Colliders();
			var now = new HashSet<long>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Overlap uses world bounding boxes, not exact shapes, and only entry is
					// reported; Unity also sends OnTriggerStay and OnTriggerExit.
					if (!a.isTrigger && !b.isTrigger || ra == null && rb == null || ra == rb || !a.bounds.Intersects(b.bounds))
						continue;
					long pair = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					now.Add(pair);
					if (!touching.Contains(pair))
					{
						Report(a, b);
						Report(b, a);
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Report(Collider self, Collider other)
		{
			if (!self || !other)
				return;
			Rigidbody body = self.attachedRigidbody;
			self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}

		static bool Accept(Collider c, int layerMask, QueryTriggerInteraction q)
		{
			// UseGlobal always lets triggers through here, while Unity follows
			// Physics.queriesHitTriggers.
			return (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore);
		}

		// Every collider the ray (thickened by radius) passes within maxDistance, nearest first; as in Unity, not those it starts in.
		static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if (!Accept(c, layerMask, q))
					continue;
				// Hits are taken on this box grown by radius, so point and distance differ from
				// Unity's hits on the real shape.
				Bounds b = c.bounds;
				b.extents += new Vector3(radius, radius, radius);
				if (b.Contains(origin))
					continue;
				float tMin = 0f, tMax = maxDistance;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					if (Mathf.Abs(dir[k]) < 1e-8f)
					{
						miss = origin[k] < b.min[k] || origin[k] > b.max[k];
						continue;
					}
					float t1 = (b.min[k] - origin[k]) / dir[k], t2 = (b.max[k] - origin[k]) / dir[k];
					if (t1 > t2)
					{
						float s = t1;
						t1 = t2;
						t2 = s;
					}
					tMin = Mathf.Max(tMin, t1);
					tMax = Mathf.Min(tMax, t2);
					miss = tMin > tMax;
				}
				if (miss)
					continue;
				hits.Add(new RaycastHit { collider = c, distance = tMin, point = origin + dir * tMin });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		static int Fill(List<RaycastHit> found, RaycastHit[] results)
		{
			int n = Math.Min(found.Count, results.Length);
			found.CopyTo(0, results, 0, n);
			return n;
		}

		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Fill(Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction), results);
		}

		public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Fill(Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction), results);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> found = Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = found.Count > 0 ? found[0] : default(RaycastHit);
			return found.Count > 0;
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = ~0, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			int n = 0;
			foreach (Collider c in Colliders())
			{
				if (n == results.Length || !Accept(c, layerMask, queryTriggerInteraction))
					continue;
				Bounds b = c.bounds;
				Vector3 nearest = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((nearest - position).sqrMagnitude <= radius * radius)
					results[n++] = c;
			}
			return n;
		}
	}
}
