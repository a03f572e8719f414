// Stand-in for the Unity 4 engine API (UnityEngine): plain physics. Colliders are their world
// bounds (box, sphere; a mesh by its mesh's bounds), raycasts test those bounds with layer masks,
// a non-kinematic Rigidbody falls under gravity and moves by its velocity and forces, and each
// fixed step the overlaps give OnTrigger*/OnCollision* messages by Unity's rules (one side has a
// Rigidbody; a collision needs a non-kinematic one). No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Collider : Component
	{
		internal bool mEnabled = true;
		public bool isTrigger;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

		/// <summary>World-space bounds; false when the collider has no extent (a blank mesh).</summary>
		internal virtual bool TryGetBounds(out Bounds b) { b = new Bounds(transform.position, Vector3.zero); return false; }

		public Bounds bounds { get { Bounds b; TryGetBounds(out b); return b; } }

		internal override bool IsLive { get { return mEnabled && base.IsLive; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Bounds b; float d;
			if (!IsLive || !TryGetBounds(out b) || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
			hitInfo = new RaycastHit(this, ray.GetPoint(d), d);
			return true;
		}

		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Matrix4x4 m = t.localToWorldMatrix;
			Vector3 h = size * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool TryGetBounds(out Bounds b) { b = BoxBounds(transform, center, size); return true; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool TryGetBounds(out Bounds b)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			b = new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override bool TryGetBounds(out Bounds b)
		{
			if (sharedMesh == null || sharedMesh.vertices.Length == 0) return base.TryGetBounds(out b);
			Bounds local = sharedMesh.bounds;
			b = BoxBounds(transform, local.center, local.size);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		Vector3 mForce = Vector3.zero;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += force / mass;
			else if (mode == ForceMode.VelocityChange) velocity += force;
			else if (mode == ForceMode.Acceleration) mForce += force * mass;
			else mForce += force;
		}

		/// <summary>
		/// The transform jumps at the call; Unity instead moves the body during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		internal void Integrate(float dt)
		{
			if (isKinematic) { mForce = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += mForce / mass * dt;
			mForce = Vector3.zero;
			velocity *= Mathf.Max(0f, 1f - drag * dt);
			// Only the position freeze bits 2, 4 and 8 act here. Rotation is never simulated, so
			// the rotation flags, angularDrag, interpolation and collisionDetectionMode change
			// nothing, unlike in Unity.
			int c = (int)constraints;
			if ((c & 2) != 0) velocity.x = 0f;
			if ((c & 4) != 0) velocity.y = 0f;
			if ((c & 8) != 0) velocity.z = 0f;
			transform.position = transform.position + velocity * dt;
		}
	}

	public class Collision
	{
		internal Collider mCollider;
		public Collider collider { get { return mCollider; } }
	}

	public struct RaycastHit
	{
		Collider mCollider;
		Vector3 mPoint;
		float mDistance;

		internal RaycastHit(Collider collider, Vector3 point, float distance) { mCollider = collider; mPoint = point; mDistance = distance; }

		public Collider collider { get { return mCollider; } }
		public Vector3 point { get { return mPoint; } }
		public float distance { get { return mDistance; } }
		/// <summary>
		/// This is always the collider's own transform; Unity gives the transform of the hit
		/// collider's rigidbody when it has one.
		/// </summary>
		public Transform transform { get { return Object.Exists(mCollider) ? mCollider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		class Contact { public bool Trigger; public bool Seen; }

		static readonly Dictionary<long, Contact> sContacts = new Dictionary<long, Contact>();

		internal static void Reset() { sContacts.Clear(); sPairs.Clear(); }

		static List<Collider> LiveColliders()
		{
			List<Collider> res = new List<Collider>();
			foreach (Component c in Engine.LiveComponents())
				if (c is Collider && c.IsLive) res.Add((Collider)c);
			return res;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }

		/// <summary>Every hit along the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		/// <summary>One fixed step: move the bodies, then tell overlaps and particle hits.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Component c in Engine.LiveComponents())
				if (c is Rigidbody && c.IsLive) ((Rigidbody)c).Integrate(dt);

			List<Collider> cols = LiveColliders();
			Bounds[] bounds = new Bounds[cols.Count];
			bool[] has = new bool[cols.Count];
			Rigidbody[] bodies = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				has[i] = cols[i].TryGetBounds(out bounds[i]);
				bodies[i] = cols[i].attachedRigidbody;
			}
			foreach (Contact k in sContacts.Values) k.Seen = false;
			List<KeyValuePair<Collider, Collider>> pairs = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (!has[i]) continue;
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!has[j]) continue;
					Rigidbody a = bodies[i], b = bodies[j];
					if (!Object.Exists(a) && !Object.Exists(b)) continue;
					if (Object.Exists(a) && ReferenceEquals(a, b)) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					if (!trigger && !((Object.Exists(a) && !a.isKinematic) || (Object.Exists(b) && !b.isKinematic))) continue;
					// Layers are not compared, so pairs that Unity's layer collision matrix keeps
					// apart still overlap here and get messages.
					if (!bounds[i].Intersects(bounds[j])) continue;
					pairs.Add(new KeyValuePair<Collider, Collider>(cols[i], cols[j]));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in pairs)
			{
				long key = PairKey(p.Key, p.Value);
				Contact contact;
				bool trigger = p.Key.isTrigger || p.Value.isTrigger;
				string kind = trigger ? "OnTrigger" : "OnCollision";
				if (sContacts.TryGetValue(key, out contact)) { contact.Seen = true; Tell(p.Key, p.Value, kind + "Stay", trigger); }
				else
				{
					sContacts[key] = new Contact { Trigger = trigger, Seen = true, };
					sPairs[key] = p;
					Tell(p.Key, p.Value, kind + "Enter", trigger);
				}
			}
			foreach (KeyValuePair<long, Contact> kv in new List<KeyValuePair<long, Contact>>(sContacts))
			{
				if (kv.Value.Seen) continue;
				sContacts.Remove(kv.Key);
				KeyValuePair<Collider, Collider> p = sPairs[kv.Key];
				sPairs.Remove(kv.Key);
				if (Object.Exists(p.Key) && Object.Exists(p.Value)) Tell(p.Key, p.Value, (kv.Value.Trigger ? "OnTrigger" : "OnCollision") + "Exit", kv.Value.Trigger);
			}

			foreach (Component c in Engine.LiveComponents())
				if (c is ParticleSystem && c.IsLive) ((ParticleSystem)c).SimulateCollision();
		}

		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> sPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static long PairKey(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

		static void Tell(Collider a, Collider b, string message, bool trigger)
		{
			TellOne(a, b, message, trigger);
			TellOne(b, a, message, trigger);
		}

		/// <summary>The collider's object hears it, and the body it is attached to when that sits elsewhere.</summary>
		static void TellOne(Collider self, Collider other, string message, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision { mCollider = other };
			if (!Object.Exists(self)) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (Object.Exists(body) && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
