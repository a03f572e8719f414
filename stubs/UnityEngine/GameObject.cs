// Stand-in for the Unity 4 engine API (UnityEngine): GameObject with its components, activation,
// lookups and messages. A scene's entry object, a loaded prefab and what is copied or grown from
// them are blank placeholders: a child or concrete component asked for there and not present is
// made on the spot (see DESIGN.md "Engine stand-in").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		/// <summary>Blank placeholder: missing children and concrete components are made when asked for.</summary>
		internal bool mPlaceholder;
		/// <summary>An asset (a loaded prefab): not in the world, gets no lifecycle calls.</summary>
		internal bool mAsset;
		/// <summary>Kept across scene loads (DontDestroyOnLoad).</summary>
		internal bool mKeep;
		/// <summary>Names of children the game destroyed: a placeholder does not grow them again.</summary>
		internal readonly HashSet<string> mGoneChildren = new HashSet<string>();

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, false) { }

		internal GameObject(string name, bool placeholder, bool asset)
		{
			mName = name ?? string.Empty;
			mPlaceholder = placeholder;
			mAsset = asset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (!asset) Engine.RegisterObject(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf) return false;
				return !mDestroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mDestroyed) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActivationChanged(this, now);
		}

		#region components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) { return Engine.AdoptGhost(this, type) ?? Engine.CreateComponent(this, type); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			if (mPlaceholder) return Engine.AddPlaceholderComponent(this, type);
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> res = new List<T>();
			foreach (Component c in mComponents)
				if (!c.mDestroyed && c is T) res.Add((T)c);
			return res.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			// On a placeholder only engine and NGUI parts grow: a prefab cannot hide the game's scripts.
			T found = FindInChildren<T>(this);
			if (ReferenceEquals(found, null) && mPlaceholder && typeof(T).Assembly == typeof(GameObject).Assembly)
				return (T)Engine.AddPlaceholderComponent(this, typeof(T));
			return found;
		}

		static T FindInChildren<T>(GameObject go) where T : Component
		{
			if (!go.activeInHierarchy) return null;
			foreach (Component c in go.mComponents)
				if (!c.mDestroyed && c is T) return (T)c;
			foreach (Transform child in go.mTransform.mChildren.ToArray())
			{
				T found = FindInChildren<T>(child.mGameObject);
				if (!ReferenceEquals(found, null)) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> res = new List<T>();
			CollectInChildren(this, includeInactive, res);
			return res.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> res) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents)
				if (!c.mDestroyed && c is T) res.Add((T)c);
			foreach (Transform child in go.mTransform.mChildren)
				CollectInChildren(child.mGameObject, includeInactive, res);
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
				foreach (Component c in t.mGameObject.mComponents)
					if (!c.mDestroyed && c is T) return (T)c;
			return null;
		}
		#endregion

		#region shortcuts (Unity 4)
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		#endregion

		#region messages
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		#endregion

		/// <summary>
		/// Finds an active object by name, or by a hierarchy path ("Art/FarCamera", "/Root/Child").
		/// In a loaded scene (all blank) a missing object is made as a placeholder.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			bool anyNamed = false;
			foreach (GameObject go in Engine.WorldObjects())
			{
				if (go.mName != parts[parts.Length - 1]) continue;
				if (!MatchesPath(go, parts, rooted)) continue;
				anyNamed = true;
				if (go.activeInHierarchy) return go;
			}
			if (anyNamed || !Engine.SceneIsBlank) return null;
			// Not there at all: grow the path from its first part where that exists, else from the
			// blank scene itself (its entry object).
			GameObject root = null;
			foreach (GameObject go in Engine.WorldObjects())
				if (go.mName == parts[0] && (!rooted || go.mTransform.mParent == null)) { root = go; break; }
			Transform t = root != null ? root.transform : null;
			if (root == null)
				t = Engine.sSceneRoot != null && !rooted ? Engine.sSceneRoot.mTransform.FindOrMake(parts[0], true) : new GameObject(parts[0], true, false).transform;
			for (int i = 1; i < parts.Length && t != null; i++) t = t.FindOrMake(parts[i], true);
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}

		static bool MatchesPath(GameObject go, string[] parts, bool rooted)
		{
			Transform t = go.mTransform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.mGameObject.mName != parts[i]) return false;
				t = t.mParent;
			}
			return !rooted || t == null;
		}

	}
}
