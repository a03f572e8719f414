using UnityEngine;

/// <summary>
/// A liquid surface: BaseHeight is its level, handed to its material's shader.
/// </summary>
public class LBFluidWave : MonoBehaviour
{
	protected float mBaseHeight = 0f;

	public float BaseHeight
	{
		get { return mBaseHeight; }
		set
		{
			mBaseHeight = value;
			renderer.material.SetFloat("_BaseHeight", value);
		}
	}
}
