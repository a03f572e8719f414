// Stand-in for the Unity 4 engine itself: the world of objects, the script lifecycle called by
// name through reflection, Invoke and coroutines, Instantiate, the frame loop, and scene loading
// through a table the host fills. Not a Unity API: this is what the host example (host/) and the
// tests drive. See DESIGN.md "Engine stand-in".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>One entry of the scene table: the entry object's name and its script.</summary>
		public class SceneEntry
		{
			public string EntryName;
			public Type Script;
			public Action<Component> Setup;
		}

		class InvokeRecord
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
			public float Repeat;
		}

		class LoadRequest
		{
			public string Name;
			public bool Additive;
			public AsyncOperation Operation;
		}

		class PendingDestroy
		{
			public Object Target;
			public float Time;
		}

		public const float FixedStep = 0.02f;

		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<Component> sComponents = new List<Component>();
		static readonly List<MonoBehaviour> sPendingStart = new List<MonoBehaviour>();
		static readonly List<InvokeRecord> sInvokes = new List<InvokeRecord>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> sDestroys = new List<PendingDestroy>();
		static readonly List<LoadRequest> sLoads = new List<LoadRequest>();
		static readonly Dictionary<string, SceneEntry> sScenes = new Dictionary<string, SceneEntry>();
		static readonly Dictionary<int, string> sLayers = new Dictionary<int, string>();
		static float sFixedAccumulator;
		static int sFrameCount;
		static bool sInFixedStep;

		internal static float sTime;
		internal static float sDeltaTime;
		internal static string sLoadedLevelName = string.Empty;
		/// <summary>The loaded scene's entry object: it stands for the blank scene, whose missing objects grow under it.</summary>
		internal static GameObject sSceneRoot;
		internal static List<Touch> sTouches = new List<Touch>();

		static Engine() { ResetLayers(); }

		#region host-facing

		/// <summary>Raised when an AudioSource starts to play a clip.</summary>
		public static event Action<AudioClip> SoundStarted;

		/// <summary>Raised once a scene from the table has been made.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Debug output; standard output unless the host redirects it.</summary>
		public static System.IO.TextWriter Out = Console.Out;

		/// <summary>The live root objects of the world, in the order they were made.</summary>
		public static GameObject[] Roots()
		{
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject go in sObjects)
				if (!go.mDestroyed && go.mTransform.mParent == null) res.Add(go);
			return res.ToArray();
		}

		/// <summary>True once a scene of the table is loaded: its lookups make blank placeholders.</summary>
		public static bool SceneIsBlank { get { return sLoadedLevelName.Length > 0; } }

		public static void RegisterScene(string sceneName, string entryName, Type script, Action<Component> setup)
		{
			sScenes[sceneName] = new SceneEntry { EntryName = entryName, Script = script, Setup = setup };
		}

		public static void SetLayer(int layer, string name) { sLayers[layer] = name; }

		/// <summary>A blank placeholder root object, as the scene table gives a reference the scene file would set.</summary>
		public static GameObject MakePlaceholder(string name) { return new GameObject(name, true, false); }

		/// <summary>The current touches, as the host's input gives them for the next frame.</summary>
		public static void SetTouches(IEnumerable<Touch> touches) { sTouches = new List<Touch>(touches); }

		internal static void RaiseSound(AudioClip clip) { if (SoundStarted != null) SoundStarted(clip); }

		/// <summary>Destroys every object and forgets all state, for a fresh start; runs repeat (fixed random seed).</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in sObjects.ToArray())
				if (go.mTransform.mParent == null) DestroyNow(go);
			sObjects.Clear();
			sComponents.Clear();
			sPendingStart.Clear();
			sInvokes.Clear();
			sCoroutines.Clear();
			sDestroys.Clear();
			sLoads.Clear();
			Random.Reset();
			sTouches.Clear();
			sTime = 0f;
			sDeltaTime = 0f;
			sFixedAccumulator = 0f;
			sFrameCount = 0;
			sLoadedLevelName = string.Empty;
			sSceneRoot = null;
			Physics.Reset();
			Resources.Reset();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
		}

		static void ResetLayers()
		{
			sLayers.Clear();
			// Only layer 0 is named here and the host adds the rest through SetLayer, unlike
			// Unity, which always has its built-in layers such as "TransparentFX", "Ignore
			// Raycast" and "Water", so NameToLayer for those gives -1 until the host sets them.
			sLayers[0] = "Default";
		}

		internal static int NameToLayer(string name)
		{
			foreach (KeyValuePair<int, string> kv in sLayers)
				if (kv.Value == name) return kv.Key;
			return -1;
		}

		internal static string LayerToName(int layer)
		{
			string name;
			return sLayers.TryGetValue(layer, out name) ? name : string.Empty;
		}

		/// <summary>Runs frames of the given length for that many seconds.</summary>
		public static void Run(float seconds, float frame)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / frame));
			for (int i = 0; i < frames; i++) Step(frame);
		}

		/// <summary>
		/// One frame: Start calls, Update, engine components, coroutines and invokes, fixed steps
		/// with physics, LateUpdate, then destruction and any scene load asked for during the frame.
		/// </summary>
		public static void Step(float dt)
		{
			sFrameCount++;
			sTime += dt;
			sDeltaTime = dt;

			RunStarts();

			foreach (Component c in sComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mStarted && mb.IsLive) Call(mb, "Update");
			}
			foreach (Component c in sComponents.ToArray())
				if (!(c is MonoBehaviour) && c.IsLive) Guard(delegate { c.EngineUpdate(dt); });

			RunCoroutines();
			RunInvokes();

			// Fixed steps with FixedUpdate and physics run after Update, coroutines and invokes in
			// this loop, unlike Unity, which runs FixedUpdate and physics before Update in each
			// frame.
			sFixedAccumulator += dt;
			while (sFixedAccumulator >= FixedStep - 1E-5f)
			{
				sFixedAccumulator -= FixedStep;
				sInFixedStep = true;
				foreach (Component c in sComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.mStarted && mb.IsLive) Call(mb, "FixedUpdate");
				}
				Guard(delegate { Physics.Simulate(FixedStep); });
				sInFixedStep = false;
			}

			foreach (Component c in sComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mStarted && mb.IsLive) Call(mb, "LateUpdate");
			}

			EndOfFrame();
		}
		#endregion

		internal static float DeltaTime { get { return sInFixedStep ? FixedStep : sDeltaTime; } }

		#region world
		internal static void RegisterObject(GameObject go) { sObjects.Add(go); }

		/// <summary>Live world objects in hierarchy order: roots as made, each followed by its children.</summary>
		internal static List<GameObject> WorldObjects()
		{
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject go in sObjects)
				if (!go.mDestroyed && go.mTransform.mParent == null) AddTree(go, res);
			return res;
		}

		static void AddTree(GameObject go, List<GameObject> res)
		{
			res.Add(go);
			foreach (Transform c in go.mTransform.mChildren) AddTree(c.mGameObject, res);
		}

		internal static List<Component> LiveComponents()
		{
			List<Component> res = new List<Component>();
			foreach (Component c in sComponents)
				if (!c.mDestroyed) res.Add(c);
			return res;
		}

		internal static Transform MakePlaceholderChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name, true, parent.mGameObject.mAsset);
			go.layer = parent.mGameObject.layer;
			go.mTransform.mParent = parent;
			parent.mChildren.Add(go.mTransform);
			return go.mTransform;
		}
		#endregion

		#region components and lifecycle
		static readonly Dictionary<Type, Type> sConcreteFor = new Dictionary<Type, Type>
		{
			{ typeof(Collider), typeof(BoxCollider) },
			{ typeof(Renderer), typeof(MeshRenderer) },
			{ typeof(Behaviour), null },
			{ typeof(Component), null },
			{ typeof(MonoBehaviour), null },
		};

		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			Type concrete;
			if (sConcreteFor.TryGetValue(type, out concrete)) type = concrete;
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform))
				return null;
			Component c = CreateComponent(go, type);
			if (c is Collider || c is Rigidbody) c.mGhost = true;
			return c;
		}

		/// <summary>
		/// The game adds a part that a ghost stood for: a ghost of that type becomes the real one; a
		/// ghost collider of another shape goes.
		/// </summary>
		internal static Component AdoptGhost(GameObject go, Type type)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!c.mGhost || c.mDestroyed) continue;
				if (c.GetType() == type) { c.mGhost = false; return c; }
				if (c is Collider && typeof(Collider).IsAssignableFrom(type)) DestroyNow(c);
			}
			return null;
		}

		static Component CreateRaw(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (!go.mAsset)
			{
				sComponents.Add(c);
				if (c is MonoBehaviour) sPendingStart.Add((MonoBehaviour)c);
			}
			return c;
		}

		internal static Component CreateComponent(GameObject go, Type type)
		{
			if (go.mDestroyed) return null;
			Component c = CreateRaw(go, type);
			if (c is MonoBehaviour) ApplySerializationDefaults(c);
			if (go.mPlaceholder) FillPlaceholderReferences(c);
			if (c is MonoBehaviour && !go.mAsset && go.activeInHierarchy) AwakeAndEnable((MonoBehaviour)c);
			return c;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> InstanceFields(Type type, Type stopAt)
		{
			for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>As Unity's serializer leaves a new script: strings empty, arrays and lists empty, curves made.</summary>
		static void ApplySerializationDefaults(Component c)
		{
			foreach (FieldInfo f in InstanceFields(c.GetType(), typeof(MonoBehaviour)))
			{
				if (!IsSerialized(f) || f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, string.Empty);
				else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				else if (ft == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve());
			}
		}

		/// <summary>
		/// A component added to a placeholder gets its null public or [SerializeField] references to
		/// GameObjects and engine or NGUI components filled with placeholder children named after the
		/// field, as a prefab's saved references would be. The game's own script types are left null.
		/// </summary>
		static void FillPlaceholderReferences(Component c)
		{
			Assembly stubs = typeof(Engine).Assembly;
			foreach (FieldInfo f in InstanceFields(c.GetType(), typeof(Component)))
			{
				if (!IsSerialized(f)) continue;
				Type ft = f.FieldType;
				bool isGo = ft == typeof(GameObject);
				bool isStubComponent = typeof(Component).IsAssignableFrom(ft) && ft.Assembly == stubs;
				if (!isGo && !isStubComponent) continue;
				if (f.GetValue(c) as Object != null) continue;
				GameObject child = c.transform.FindOrMake(f.Name, true).gameObject;
				Component part = isGo ? null : child.GetComponent(ft);
				if (!ReferenceEquals(part, null)) part.mGhost = false;
				f.SetValue(c, isGo ? (object)child : part);
			}
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				Call(mb, "Awake");
			}
			if (mb.mEnabled && !mb.mOnEnableCalled && !mb.mDestroyed && mb.mGameObject.activeInHierarchy)
			{
				mb.mOnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.mOnEnableCalled) return;
			mb.mOnEnableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.mAsset) return;
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed) continue;
				if (nowActive) AwakeAndEnable(mb);
				else { Disable(mb); StopCoroutines(mb); }
			}
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				if (child.mGameObject.mActiveSelf) ActivationChanged(child.mGameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.mAwoken || mb.mDestroyed || !mb.mGameObject.activeInHierarchy) return;
			if (mb.mEnabled) AwakeAndEnable(mb);
			else Disable(mb);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8 && sPendingStart.Count > 0; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in sPendingStart.ToArray())
				{
					if (mb.mDestroyed) { sPendingStart.Remove(mb); continue; }
					if (!mb.mAwoken || !mb.IsLive) continue;
					sPendingStart.Remove(mb);
					mb.mStarted = true;
					any = true;
					object result = Call(mb, "Start");
					if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
				}
				if (!any) break;
			}
		}
		#endregion

		#region destruction
		internal static void ScheduleDestroy(Object obj, float t)
		{
			sDestroys.Add(new PendingDestroy { Target = obj, Time = sTime + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy && !go.mAsset) DisableTree(go);
				DestroyTree(go);
				Transform t = go.mTransform;
				if (t.mParent != null)
				{
					t.mParent.mChildren.Remove(t);
					// A placeholder does not grow again a child the game destroyed.
					if (t.mParent.mGameObject.mPlaceholder) t.mParent.mGameObject.mGoneChildren.Add(go.mName);
				}
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform) { DestroyNow(c.mGameObject); return; }
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Disable(mb);
					if (mb.mAwoken) Call(mb, "OnDestroy");
				}
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
				return;
			}
			obj.mDestroyed = true;
		}

		static void DisableTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
				if (c is MonoBehaviour) Disable((MonoBehaviour)c);
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				if (child.mGameObject.mActiveSelf) DisableTree(child.mGameObject);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mAwoken && !mb.mDestroyed) Call(mb, "OnDestroy");
			}
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				DestroyTree(child.mGameObject);
			foreach (Component c in go.mComponents) c.mDestroyed = true;
			go.mDestroyed = true;
		}

		static void EndOfFrame()
		{
			foreach (PendingDestroy d in sDestroys.ToArray())
			{
				if (d.Time > sTime + 1E-5f) continue;
				sDestroys.Remove(d);
				DestroyNow(d.Target);
			}
			while (sLoads.Count > 0)
			{
				LoadRequest req = sLoads[0];
				sLoads.RemoveAt(0);
				MakeScene(req);
			}
			sObjects.RemoveAll(go => go.mDestroyed);
			sComponents.RemoveAll(c => c.mDestroyed);
			AgeTouches();
		}

		/// <summary>A touch that began or moved rests in the next frame; an ended one is gone.</summary>
		static void AgeTouches()
		{
			List<Touch> next = new List<Touch>();
			foreach (Touch t in sTouches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				n.deltaPosition = Vector2.zero;
				next.Add(n);
			}
			sTouches = next;
		}
		#endregion

		#region scenes
		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			sLoads.Add(new LoadRequest { Name = name, Additive = additive, Operation = op });
			return op;
		}

		static void MakeScene(LoadRequest req)
		{
			SceneEntry entry;
			if (!sScenes.TryGetValue(req.Name, out entry))
			{
				Debug.LogError("Level '" + req.Name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!req.Additive)
			{
				foreach (GameObject go in sObjects.ToArray())
					if (!go.mDestroyed && go.mTransform.mParent == null && !go.mKeep) DestroyNow(go);
				sLoadedLevelName = req.Name;
			}
			// No scene file is read: a loaded scene holds only one new root object named by the
			// table entry, with its script added and the host's Setup run on it, unlike Unity,
			// which builds every object saved in the scene.
			GameObject root = new GameObject(entry.EntryName, true, false);
			if (!req.Additive) sSceneRoot = root;
			Component script = entry.Script != null ? root.AddComponent(entry.Script) : null;
			if (entry.Setup != null) Guard(delegate { entry.Setup(script); });
			req.Operation.mDone = true;
			if (SceneLoaded != null) SceneLoaded(req.Name);
		}
		#endregion

		#region Instantiate
		internal static GameObject CloneGameObject(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject copy = CloneTree(src, map, pairs);
			copy.mName = src.mName + "(Clone)";
			copy.mTransform.localPosition = src.mTransform.position;
			copy.mTransform.localRotation = src.mTransform.rotation;
			foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);
			if (copy.activeInHierarchy) AwakeTree(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(src.mName, src.mPlaceholder, false);
			go.mActiveSelf = src.mActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.mTransform] = go.mTransform;
			go.mTransform.OnCloned(src.mTransform);
			foreach (Component c in src.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component cc = CreateRaw(go, c.GetType());
				cc.mGhost = c.mGhost;
				map[c] = cc;
				pairs.Add(new Component[] { c, cc });
			}
			foreach (Transform child in src.mTransform.mChildren)
			{
				GameObject cg = CloneTree(child.mGameObject, map, pairs);
				cg.mTransform.mParent = go.mTransform;
				go.mTransform.mChildren.Add(cg.mTransform);
			}
			return go;
		}

		static void AwakeTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed) AwakeAndEnable((MonoBehaviour)c);
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				if (child.mGameObject.mActiveSelf) AwakeTree(child.mGameObject);
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
			if (src is Behaviour) ((Behaviour)dst).mEnabled = ((Behaviour)src).mEnabled;
			Type stopAt = src is MonoBehaviour ? typeof(MonoBehaviour) : (src is Behaviour ? typeof(Behaviour) : typeof(Component));
			foreach (FieldInfo f in InstanceFields(src.GetType(), stopAt))
			{
				if (!engineType && !IsSerialized(f)) continue;
				if (f.IsLiteral || f.IsStatic) continue;
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(dst, MapValue(f.GetValue(src), map));
			}
			dst.OnCloned(src);
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(arr.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			return value;
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (FieldInfo f in InstanceFields(original.GetType(), typeof(Object)))
				if (!f.IsStatic && !f.IsLiteral) f.SetValue(copy, f.GetValue(original));
			copy.mName = original.mName + "(Clone)";
			return copy;
		}
		#endregion

		#region messages
		static readonly Dictionary<string, MethodInfo[]> sMethodCache = new Dictionary<string, MethodInfo[]>();

		/// <summary>The methods of that name on the most derived class that declares one, any access.</summary>
		static MethodInfo[] FindMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "::" + name;
			MethodInfo[] found;
			if (sMethodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> here = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) here.Add(m);
				if (here.Count > 0) { found = here.ToArray(); break; }
			}
			sMethodCache[key] = found;
			return found;
		}

		/// <summary>Calls a parameterless message by name; exceptions are logged and kept.</summary>
		internal static object Call(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in FindMethods(mb.GetType(), name))
				if (m.GetParameters().Length == 0) return Invoke(mb, m, null);
			return null;
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			return null;
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { LogException(e); }
		}

		internal static void LogException(Exception e)
		{
			Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Unity's SendMessage: every script on the object with a method of that name (0 or 1 parameter).</summary>
		internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.mDestroyed) continue;
					foreach (MethodInfo m in FindMethods(mb.GetType(), name))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && (hasValue ? (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) : false))
						{ Invoke(mb, m, new object[] { value }); received = true; break; }
						if (ps.Length == 0) { Invoke(mb, m, null); received = true; break; }
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}
		#endregion

		#region Invoke
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			sInvokes.Add(new InvokeRecord { Owner = mb, Method = method, Time = sTime + time, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			sInvokes.RemoveAll(r => r.Owner == (object)mb && r.Method == method);
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return sInvokes.Exists(r => r.Owner == (object)mb && r.Method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeRecord r in sInvokes.ToArray())
			{
				if (!sInvokes.Contains(r)) continue;
				if (r.Owner.mDestroyed) { sInvokes.Remove(r); continue; }
				if (r.Time > sTime + 1E-5f) continue;
				if (r.Repeat >= 0f) r.Time += Math.Max(r.Repeat, 1E-4f);
				else sInvokes.Remove(r);
				MethodInfo[] ms = FindMethods(r.Owner.GetType(), r.Method);
				MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + r.Owner.GetType().Name + "." + r.Method + " couldn't be called.");
				else Invoke(r.Owner, m, null);
			}
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { mOwner = owner, mRoutine = routine };
			Advance(co);
			if (!co.mDone) sCoroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in sCoroutines)
				if (co.mOwner == (object)owner) co.mDone = true;
		}

		static void Advance(Coroutine co)
		{
			co.mWaitFor = null;
			co.mWaitUntil = -1f;
			co.mFrame = sFrameCount;
			bool more = false;
			try { more = co.mRoutine.MoveNext(); }
			catch (Exception e) { LogException(e); }
			if (!more) { co.mDone = true; return; }
			object y = co.mRoutine.Current;
			if (y is WaitForSeconds) co.mWaitUntil = sTime + ((WaitForSeconds)y).mSeconds;
			else if (y is AsyncOperation || y is Coroutine) co.mWaitFor = y;
			else if (y is IEnumerator) co.mWaitFor = StartCoroutine(co.mOwner, (IEnumerator)y);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone || co.mFrame == sFrameCount) continue;
				if (co.mOwner.mDestroyed || !co.mOwner.mGameObject.activeInHierarchy) { co.mDone = true; continue; }
				if (co.mWaitUntil >= 0f && sTime + 1E-5f < co.mWaitUntil) continue;
				AsyncOperation op = co.mWaitFor as AsyncOperation;
				if (op != null && !op.isDone) continue;
				Coroutine inner = co.mWaitFor as Coroutine;
				if (inner != null && !inner.mDone) continue;
				Advance(co);
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}
		#endregion
	}
}
