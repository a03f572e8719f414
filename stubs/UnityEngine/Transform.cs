// Stand-in for the Unity 4 engine API (UnityEngine): Transform hierarchy with local and world
// position, rotation and scale. Setting parent keeps the world pose, as Unity does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		internal Transform() { }

		#region local
		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}
		#endregion

		#region world
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent == null ? local : mParent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.localToWorldMatrix.MultiplyPoint3x4(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		#endregion

		#region hierarchy
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == mParent) return;
			for (Transform t = newParent; t != null; t = t.mParent)
				if (t == this) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = mGameObject.activeInHierarchy;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = newParent;
			if (mParent != null) mParent.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = mParent == null ? Vector3.one : mParent.lossyScale;
				mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = mGameObject.activeInHierarchy;
			if (wasActive != nowActive) Engine.ActivationChanged(mGameObject, nowActive);
		}

		static float Div(float a, float b) { return Mathf.Abs(b) < 1E-12f ? a : a / b; }

		public Transform root
		{
			get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; }
		}

		public int childCount { get { return mChildren.Count; } }

		/// <summary>On a placeholder, asking past the last child makes blank children.</summary>
		public Transform GetChild(int index)
		{
			// Unity's GetChild throws for an index past the last child. Here a non-placeholder
			// object also throws, but from the list indexer.
			while (index >= mChildren.Count && mGameObject.mPlaceholder)
				Engine.MakePlaceholderChild(this, mChildren.Count.ToString());
			return mChildren[index];
		}

		/// <summary>
		/// A missing step of the path becomes a new placeholder child in this stub, but only under
		/// a placeholder object and only when that name is not in its list of removed children;
		/// Unity's Find returns null when a child is missing.
		/// </summary>
		public Transform Find(string name) { return FindOrMake(name, true); }

		public Transform FindChild(string name) { return Find(name); }

		internal Transform FindOrMake(string path, bool make)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.mChildren)
					if (c.mGameObject.mName == part) { next = c; break; }
				if (next == null)
				{
					if (!make || !t.mGameObject.mPlaceholder || t.mGameObject.mGoneChildren.Contains(part)) return null;
					next = Engine.MakePlaceholderChild(t, part);
				}
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.mParent)
				if (t == p) return true;
			return false;
		}

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
		#endregion

		internal override void OnCloned(Component src)
		{
			Transform s = (Transform)src;
			mLocalPosition = s.mLocalPosition;
			mLocalRotation = s.mLocalRotation;
			mLocalScale = s.mLocalScale;
		}
	}
}
