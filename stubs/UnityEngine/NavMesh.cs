// Stand-in for the Unity 4 engine API (UnityEngine): navigation without a baked mesh. The whole
// world is walkable: an agent walks straight to its destination at its speed, turning toward
// where it goes; obstacles keep their values; a navmesh raycast is never blocked.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position;
		public float distance;
		public int mask;
		public bool hit;
	}

	public static class NavMesh
	{

		/// <summary>Nothing blocks the way: answers false and the walkable area at the target.</summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
		{
			hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
			return false;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public float radius = 0.5f;
		public float baseOffset;
		public int avoidancePriority = 50;
		public bool updatePosition = true;
		public bool updateRotation = true;

		Vector3 mDestination;
		Vector3 mNextPosition;
		Vector3 mVelocity = Vector3.zero;
		bool mHasPath;
		bool mStopped;
		bool mSynced;

		public bool hasPath { get { return mHasPath; } }
		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; } }

		public float remainingDistance
		{
			get { Sync(); return mHasPath ? Vector3.Distance(mNextPosition, mDestination) : 0f; }
		}

		void Sync()
		{
			if (updatePosition || !mSynced) { mNextPosition = transform.position; mSynced = true; }
		}

		public bool SetDestination(Vector3 target)
		{
			Sync();
			mDestination = target;
			mHasPath = true;
			mStopped = false;
			return true;
		}

		public void Stop() { Stop(false); }
		/// <summary>
		/// stopUpdates is ignored here, whereas in Unity 4 passing true also stops the agent from
		/// updating its transform's position and rotation.
		/// </summary>
		public void Stop(bool stopUpdates) { mStopped = true; mVelocity = Vector3.zero; }

		internal override void EngineUpdate(float dt)
		{
			Sync();
			if (!mHasPath || mStopped) { mVelocity = Vector3.zero; return; }
			Vector3 to = mDestination - mNextPosition;
			float dist = to.magnitude;
			float step = speed * dt;
			if (dist <= Mathf.Max(stoppingDistance, 1E-4f) || (stoppingDistance <= 0f && dist <= step))
			{
				if (stoppingDistance <= 0f) mNextPosition = mDestination;
				mVelocity = Vector3.zero;
				mHasPath = false;
			}
			else
			{
				Vector3 dir = to / dist;
				// The agent reaches full speed at once, and acceleration, radius and
				// avoidancePriority are never read; Unity's agent speeds up by acceleration and
				// steers around other agents.
				mVelocity = dir * speed;
				mNextPosition += dir * Mathf.Min(step, dist - stoppingDistance > 0f ? dist - stoppingDistance : dist);
				if (updateRotation)
				{
					Vector3 flat = new Vector3(dir.x, 0f, dir.z);
					if (flat.sqrMagnitude > 1E-6f)
						transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
				}
			}
			if (updatePosition) transform.position = mNextPosition;
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public bool carving;
		public float carvingMoveThreshold = 0.1f;
		public float height = 1f;
		public float radius = 0.5f;
	}
}
