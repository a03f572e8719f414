using UnityEngine;

namespace TALVAREN
{
    /// <summary>
    /// Abstract IKSolver. 
    /// </summary>
	public abstract class IKSolver
	{
	    /// <summary>
	    /// Calcurate the movement of the body with Inverse Kinematic, and change it's pose.
	    /// </summary>
	    /// <param name="bones">Bone array. Some IK Solver(VMD[, etc...]) assume this array is representing specific "body parts" and "order". </param>
	    /// <param name="weightScale">Weight scale of IK</param>
	    /// <param name="target">IK target position</param>
	    /// <param name="iterationNum">How many iteration in one <see cref="Update"/> method</param>
	    public abstract void Update (Bone[] bones, float weightScale, Vector3 target, int iterationNum);
	}
}
