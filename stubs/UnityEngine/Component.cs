// Stand-in for the Unity 4 engine API (UnityEngine): Component and Behaviour with the Unity 4
// shortcut properties (.collider, .rigidbody, .animation ...).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.mTransform; } }

		public override string name
		{
			get { return mGameObject != null ? mGameObject.name : mName; }
			set { if (mGameObject != null) mGameObject.name = value; else mName = value; }
		}

		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

		public Animation animation { get { return mGameObject.animation; } }
		public Camera camera { get { return mGameObject.camera; } }
		public Collider collider { get { return mGameObject.collider; } }
		public ParticleSystem particleSystem { get { return mGameObject.particleSystem; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }

		/// <summary>Engine-side work once a frame (animation, audio, agents, particles).</summary>
		internal virtual void EngineUpdate(float dt) { }

		/// <summary>Called on a fresh copy made by Instantiate, after its fields were copied from src.</summary>
		internal virtual void OnCloned(Component src) { }

		/// <summary>True when the engine should tick this component (enabled and in the active world).</summary>
		internal virtual bool IsLive { get { return !mDestroyed && !mGameObject.mAsset && mGameObject.activeInHierarchy; } }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		internal override bool IsLive { get { return mEnabled && base.IsLive; } }
	}
}
