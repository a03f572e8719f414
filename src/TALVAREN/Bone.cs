using System;
using UnityEngine;

namespace TALVAREN
{
	/// <summary>
	/// One bone of an IK chain.
	/// </summary>
	[Serializable]
	public class Bone
	{
		public Transform Trans;

		public Bone(Transform trans)
		{
			Trans = trans;
		}
	}
}
