// Stand-in for the Unity 4 engine API (UnityEngine): the base Object with Unity's null rules
// (a destroyed object equals null), Destroy/DestroyImmediate/Instantiate/DontDestroyOnLoad,
// and the small attributes and enums the scripts use.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId = 1;

		internal bool mDestroyed;
		/// <summary>A collider or rigidbody grown on a placeholder because the game asked for it: it
		/// answers as missing to null checks, as Unity does for a part a prefab lacks, yet works.</summary>
		internal bool mGhost;
		internal string mName = string.Empty;
		readonly int mInstanceId = sNextId++;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		public int GetInstanceID() { return mInstanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed || o.mGhost; }

		/// <summary>Not destroyed (a ghost part counts as there): the stand-in's own checks.</summary>
		internal static bool Exists(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && IsNull(this)); }
		public override int GetHashCode() { return mInstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Takes effect at the end of the frame (or after t seconds).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (!Exists(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!Exists(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>Keeps the root of the object's hierarchy across scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.mKeep = true;
		}

		/// <summary>Copies a GameObject with its children and components, or an asset.</summary>
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			if (original is GameObject) return Engine.CloneGameObject((GameObject)original);
			if (original is Component) return Engine.CloneGameObject(((Component)original).gameObject).GetComponent(original.GetType());
			return Engine.CloneAsset(original);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum SystemLanguage
	{
		Chinese, English
	}
}
