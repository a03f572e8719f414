using UnityEngine;

namespace TALVAREN
{
	/// <summary>
	/// Cyclic coordinate descent: from the root to the bone next to the tail, each bone turns so
	/// that the tail points at the target; repeated iterationNum times. The last bone is the tail.
	/// </summary>
	public class IKSolverCCD : IKSolver
	{
		const float REACHED = 1E-6f;

		public override void Update(Bone[] bones, float weightScale, Vector3 target, int iterationNum)
		{
			int tail = bones.Length - 1;
			if (tail < 1 || weightScale <= 0f)
			{
				return;
			}
			Transform tailTrans = bones[tail].Trans;
			for (int it = 0; it < iterationNum; it++)
			{
				for (int i = 0; i < tail; i++)
				{
					Transform bone = bones[i].Trans;
					Vector3 toTail = tailTrans.position - bone.position;
					Vector3 toTarget = target - bone.position;
					if (toTail.sqrMagnitude < REACHED || toTarget.sqrMagnitude < REACHED)
					{
						continue;
					}
					Quaternion turn = Quaternion.FromToRotation(toTail, toTarget);
					bone.rotation = Quaternion.Slerp(Quaternion.identity, turn, weightScale) * bone.rotation;
				}
				if ((tailTrans.position - target).sqrMagnitude < REACHED)
				{
					return;
				}
			}
		}
	}
}
