// Stand-in for the Unity engine (UnityEngine): rigidbodies, colliders, joints, collisions and Physics. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public static class Physics {
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		// The enabled colliders whose centre lies within the radius (plus a sphere or capsule's own radius).
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) {
			var hits = new List<Collider>();
			foreach (GameObject g in Host.objects)
				if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
					hits.AddRange(g.comps.OfType<Collider>().Where(c => c.enabled && (c.Centre - position).magnitude <= radius + c.Reach));
			return hits.ToArray();
		}

		// The enabled colliders whose centre lies within the radius (plus a sphere or capsule's own
		// radius) of the ray, in front of its origin; distance is along the ray to that centre.
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance = Mathf.Infinity) {
			var hits = new List<RaycastHit>();
			foreach (Collider c in OverlapAll()) {
				float along = Vector3.Dot(c.Centre - ray.origin, ray.direction);
				if (along >= 0 && along <= distance && (c.Centre - ray.GetPoint(along)).magnitude <= radius + c.Reach)
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(along), distance = along });
			}
			return hits.ToArray();
		}

		static IEnumerable<Collider> OverlapAll() {
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled);
		}

		/// <summary>
		/// Bodies are only integrated and joints checked; no contacts are detected or resolved, so
		/// colliders never block one another and no OnCollision or OnTrigger messages are sent,
		/// unlike Unity.
		/// </summary>
		internal static void Step(float dt) {
			foreach (GameObject g in Host.objects.ToList()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.comps.ToList()) {
					if (c is Rigidbody r) r.Step(dt);
					else if (c is Joint j && !j.destroyed && (j.breakForce <= 0 || j.breakTorque <= 0)) {
						g.Send("OnJointBreak", j.breakForce, SendMessageOptions.DontRequireReceiver);
						Object.DestroyImmediate(j);
					}
				}
			}
		}
	}

	public class Rigidbody : Component {
		[NonSerialized] Vector3 force, push, torque, spin;
		Vector3 v, w;
		RigidbodyConstraints frozen;

		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get { return frozen; } set { frozen = value; Constrain(); } }
		public bool freezeRotation {
			get { return (frozen & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? frozen | RigidbodyConstraints.FreezeRotation : frozen & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 velocity { get { return v; } set { v = value; } }
		// radians per second
		public Vector3 angularVelocity { get { return w; } set { w = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// Force and Impulse divide by the mass at the time of the call; torque takes the mass as the inertia.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force) this.force += force / mass;
			else if (mode == ForceMode.Acceleration) this.force += force;
			else if (mode == ForceMode.Impulse) push += force / mass;
			else push += force;
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force) this.torque += torque / mass;
			else if (mode == ForceMode.Acceleration) this.torque += torque;
			else if (mode == ForceMode.Impulse) spin += torque / mass;
			else spin += torque;
		}
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }

		// Pushes away from the explosion (lowered by upwardsModifier), falling off linearly to 0 at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force) {
			float d = Vector3.Distance(position, explosionPosition);
			if (explosionRadius > 0 && d > explosionRadius) return;
			Vector3 dir = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(dir * explosionForce * (explosionRadius > 0 ? 1 - d / explosionRadius : 1), mode);
		}

		internal void Step(float dt) {
			Vector3 f = force, p = push, t = torque, s = spin;
			force = push = torque = spin = Vector3.zero;
			if (isKinematic) return;
			v = (v + (f + (useGravity ? Physics.gravity : Vector3.zero)) * dt + p) * Mathf.Max(0, 1 - drag * dt);
			w = (w + t * dt + s) * Mathf.Max(0, 1 - angularDrag * dt);
			Constrain();
			transform.position += v * dt;
			float turn = w.magnitude;
			if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn * dt * Mathf.Rad2Deg, w / turn) * transform.rotation;
		}

		void Constrain() {
			if ((frozen & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((frozen & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((frozen & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			if ((frozen & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
			if ((frozen & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
			if ((frozen & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit {
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parentT) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		internal virtual Vector3 Centre { get { return transform.position; } }
		internal virtual float Reach { get { return 0; } }
		internal float Scaled(float r) { Vector3 s = transform.lossyScale; return r * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
	}

	/// <summary>
	/// The size is never read, so a box counts only as its centre point, with a reach of 0, in
	/// overlap and sphere-cast tests; Unity tests against the full box.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
		internal override float Reach { get { return Scaled(radius); } }
	}

	/// <summary>
	/// The height is ignored, so the capsule is tested as a sphere of its radius around its centre;
	/// Unity uses the capsule's full length.
	/// </summary>
	public class CapsuleCollider : Collider {
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		public Vector3 center { get; set; }
		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
		internal override float Reach { get { return Scaled(radius); } }
	}

	public class Joint : Component {
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = Mathf.Infinity;
		public float breakTorque { get; set; } = Mathf.Infinity;
	}
	public class FixedJoint : Joint { }
	public class SpringJoint : Joint { }

	public struct ContactPoint {
		internal ContactPoint(Vector3 point, Collider thisCollider, Collider otherCollider) {
			this.point = point;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}
		public Vector3 point { get; }
		public Collider thisCollider { get; }
		public Collider otherCollider { get; }
	}

	public class Collision {
		internal Collision(GameObject other, Collider collider, Vector3 relativeVelocity, ContactPoint contact) {
			gameObject = other;
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			contacts = new[] { contact };
		}
		public GameObject gameObject { get; }
		public Collider collider { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : gameObject.rigidbody; } }
	}
}
