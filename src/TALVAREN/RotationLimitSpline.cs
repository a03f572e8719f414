using UnityEngine;

namespace TALVAREN
{
	/// <summary>
	/// RotationLimit based on a custom curve.
	/// </summary>
	public class RotationLimitSpline : RotationLimit
	{
		[HideInInspector]
		[SerializeField]
		public AnimationCurve spline;

		public float twistLimit = 180f;

		/// <summary>
		/// Sets curve with the specified keyframes.
		/// </summary>
		/// <param name="keyframes">Keyframes.</param>
		public void SetSpline(Keyframe[] keyframes)
		{
			spline.keys = keyframes;
		}

		/// <summary>
		/// Apply swing and twist limitation to rotation.
		/// </summary>
		/// <param name="rotation">Rotation to limit.</param>
		protected override Quaternion LimitRotation(Quaternion rotation)
		{
			var limitedRotation = LimitSwing(rotation);
			return LimitTwist(limitedRotation, axis, secondaryAxis, twistLimit);
		}

		/// <summary>
		/// Limits the shortest rotation around a relative axis using spline.
		/// </summary>
		/// <returns>The limited rotation.</returns>
		/// <param name="rotation">Rotation.</param>
		public Quaternion LimitSwing(Quaternion rotation)
		{
			if (axis == Vector3.zero) {
				return rotation;
			}
			// With no rotation there is no swing direction to measure.
			if (rotation == Quaternion.identity) {
				return rotation;
			}

			var swingPos = rotation * axis;
			var swingAngle = GetOrthogonalAngle(swingPos, secondaryAxis, axis);
			var sign = Vector3.Dot (swingPos, crossAxis);
			// Above 180 degrees the curve is read on the negative side of crossAxis, so the key
			// range 0 to 360 covers every swing direction; for example, 30 degrees on the negative
			// side reads the curve at 330.
			if (sign < 0f)
				swingAngle = 180f + (180f-swingAngle);
		
			var limit = spline.Evaluate(swingAngle);
			
			var swingPath = Quaternion.FromToRotation(axis, swingPos);
			// The curve value is the largest allowed swing in degrees for this direction.
			var swingLimited = Quaternion.RotateTowards(Quaternion.identity, swingPath, limit);
			var afterSwingPos = Quaternion.FromToRotation(swingPos, swingLimited * axis);

			// This rotates only the swung axis back inside the limit, leaving the twist for
			// LimitTwist.
			return afterSwingPos * rotation;
		}

	}
}
