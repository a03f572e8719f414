using UnityEngine;

namespace TALVAREN
{
	/// <summary>
	/// An IK chain (a dog's paw): while playing, each frame after the animation its bones turn so
	/// that the tail reaches IKTailPos; Stop eases them back to their rest pose. Without bones set,
	/// the chain is this object and the first child of each bone down to the last.
	/// </summary>
	public class IKAnim : MonoBehaviour
	{
		public Bone[] Bones;
		public int IterationNum = 8;
		public IKProcessor.IKTailType TargetType = IKProcessor.IKTailType.Position;
		public float Weight = 1f;

		protected IKSolver mSolver = new IKSolverCCD();
		protected Quaternion[] mDefaultLocalRotations;
		protected bool mPlaying = false;
		protected float mFadeLeft = 0f;

		public Vector3 IKTailPos { get; set; }

		void Awake()
		{
			if (Bones == null || Bones.Length == 0)
			{
				System.Collections.Generic.List<Bone> chain = new System.Collections.Generic.List<Bone>();
				for (Transform t = transform; t != null; t = t.childCount > 0 ? t.GetChild(0) : null)
				{
					chain.Add(new Bone(t));
				}
				Bones = chain.ToArray();
			}
			KeepRestPose();
			IKTailPos = Bones[Bones.Length - 1].Trans.position;
		}

		/// <summary>Takes the bones' current local rotations as their rest pose.</summary>
		protected void KeepRestPose()
		{
			mDefaultLocalRotations = new Quaternion[Bones.Length];
			for (int i = 0; i < Bones.Length; i++)
			{
				mDefaultLocalRotations[i] = Bones[i].Trans.localRotation;
			}
		}

		public void Play()
		{
			if (mDefaultLocalRotations.Length != Bones.Length)
			{
				KeepRestPose();
			}
			mPlaying = true;
			mFadeLeft = 0f;
		}

		/// <summary>Stops leading the tail and blends the bones back to rest over fadeTime seconds.</summary>
		public void Stop(float fadeTime)
		{
			mPlaying = false;
			mFadeLeft = fadeTime;
			if (fadeTime <= 0f)
			{
				ResetBonesDefaultLocalRotation();
			}
		}

		public void ResetBonesDefaultLocalRotation()
		{
			for (int i = 0; i < Bones.Length; i++)
			{
				Bones[i].Trans.localRotation = mDefaultLocalRotations[i];
			}
		}

		void LateUpdate()
		{
			if (mPlaying)
			{
				mSolver.Update(Bones, Weight, IKTailPos, IterationNum);
				return;
			}
			if (mFadeLeft <= 0f)
			{
				return;
			}
			float t = Mathf.Clamp01(Time.deltaTime / mFadeLeft);
			mFadeLeft -= Time.deltaTime;
			for (int i = 0; i < Bones.Length; i++)
			{
				Bones[i].Trans.localRotation = Quaternion.Slerp(Bones[i].Trans.localRotation, mDefaultLocalRotations[i], mFadeLeft <= 0f ? 1f : t);
			}
		}
	}
}
