using UnityEngine;

/// <summary>
/// A liquid surface: BaseHeight is its level, handed to its material's shader with the wave's time.
/// </summary>
public class LBFluidWave : MonoBehaviour
{
	public float WaveSpeed = 1f;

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

	void Update()
	{
		renderer.material.SetFloat("_WaveTime", Time.time * WaveSpeed);
	}
}
