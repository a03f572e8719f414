using UnityEngine;

namespace TALVAREN
{
	/// <summary>
	/// Base of a bone's rotation limit, measured around its main axis: subclasses limit the swing
	/// of the axis (LimitRotation); LimitTwist limits the turn around it.
	/// </summary>
	public abstract class RotationLimit : MonoBehaviour
	{
		/// <summary>The main axis, in the bone's local space.</summary>
		public Vector3 axis = Vector3.forward;

		/// <summary>A direction at right angles to the axis, from which swing angles are measured.</summary>
		public Vector3 secondaryAxis
		{
			get
			{
				Vector3 reference = Mathf.Abs(Vector3.Dot(axis.normalized, Vector3.up)) < 0.99f ? Vector3.up : Vector3.right;
				return Vector3.Cross(Vector3.Cross(axis, reference), axis).normalized;
			}
		}

		/// <summary>At right angles to both the axis and the secondary axis.</summary>
		public Vector3 crossAxis
		{
			get { return Vector3.Cross(axis, secondaryAxis).normalized; }
		}

		protected abstract Quaternion LimitRotation(Quaternion rotation);

		/// <summary>Angle between v1 and v2 seen along normal (both projected onto its plane).</summary>
		protected static float GetOrthogonalAngle(Vector3 v1, Vector3 v2, Vector3 normal)
		{
			Vector3 n = normal.normalized;
			Vector3 a = v1 - n * Vector3.Dot(v1, n);
			Vector3 b = v2 - n * Vector3.Dot(v2, n);
			return Vector3.Angle(a, b);
		}

		/// <summary>
		/// Keeps the swing of rotation (where it takes axis) and clamps its turn around that axis,
		/// measured on orthoAxis, to twistLimit degrees either way.
		/// </summary>
		protected static Quaternion LimitTwist(Quaternion rotation, Vector3 axis, Vector3 orthoAxis, float twistLimit)
		{
			if (twistLimit >= 180f)
			{
				return rotation;
			}
			Vector3 normal = (rotation * axis).normalized;
			Quaternion swing = Quaternion.FromToRotation(axis, normal);
			Vector3 swung = Flatten(swing * orthoAxis, normal);
			Vector3 turned = Flatten(rotation * orthoAxis, normal);
			float twist = Vector3.Angle(swung, turned);
			if (Vector3.Dot(Vector3.Cross(swung, turned), normal) < 0f)
			{
				twist = -twist;
			}
			return Quaternion.AngleAxis(Mathf.Clamp(twist, -twistLimit, twistLimit), normal) * swing;
		}

		static Vector3 Flatten(Vector3 v, Vector3 normal)
		{
			return (v - normal * Vector3.Dot(v, normal)).normalized;
		}
	}
}
