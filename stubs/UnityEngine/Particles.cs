// Stand-in for the Unity 4 engine API (UnityEngine): particle systems without particles. A blank
// system plays for its duration (one second) unless it loops; while it plays, its emitter points
// along its forward axis and, once per fixed step, the first collider there gets
// OnParticleCollision (and the system's own object hears of that collider), as a system with
// collision would.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct CollisionEvent
		{
			internal Vector3 mIntersection;
			internal Collider mCollider;
			public Vector3 intersection { get { return mIntersection; } }
		}

		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public float time;
		public float playbackSpeed = 1f;

		bool mPlaying;
		bool mStarted;
		CollisionEvent? mLastHit;


		List<ParticleSystem> Family(bool withChildren)
		{
			List<ParticleSystem> res = new List<ParticleSystem>();
			if (withChildren) res.AddRange(gameObject.GetComponentsInChildren<ParticleSystem>(true));
			else res.Add(this);
			if (!res.Contains(this)) res.Add(this);
			return res;
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) { p.mStarted = true; p.mPlaying = true; if (p.time >= p.duration) p.time = 0f; }
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) { p.mStarted = true; p.mPlaying = false; p.time = 0f; p.mLastHit = null; }
		}

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren))
				if (p.mPlaying || (!p.mStarted && p.playOnAwake)) return true;
			return false;
		}

		/// <summary>Hits on the given object since the last fixed step (at most one, by the emitter's ray).</summary>
		public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents)
		{
			if (mLastHit == null || collisionEvents.Length == 0 || !Exists(mLastHit.Value.mCollider) || mLastHit.Value.mCollider.gameObject != go) return 0;
			collisionEvents[0] = mLastHit.Value;
			return 1;
		}

		internal override void EngineUpdate(float dt)
		{
			if (!mStarted) { mStarted = true; mPlaying = playOnAwake; }
			if (!mPlaying) return;
			time += dt * playbackSpeed;
			if (time < duration) return;
			if (loop) time -= duration;
			else { mPlaying = false; time = 0f; }
		}

		internal void SimulateCollision()
		{
			mLastHit = null;
			if (!mPlaying || !enableEmission) return;
			Ray ray = new Ray(transform.position, transform.forward);
			foreach (RaycastHit hit in Physics.RaycastAll(ray))
			{
				if (hit.collider.gameObject == gameObject) continue;
				mLastHit = new CollisionEvent { mIntersection = hit.point, mCollider = hit.collider };
				GameObject other = hit.collider.gameObject;
				gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
				if (other) other.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}

	/// <summary>Legacy particle emitter: only its emit switch.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
