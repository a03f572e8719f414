// Replacement of NGUI's UIRoot: scales the UI so that one NGUI unit is one pixel of a screen
// manualHeight pixels high (the UI camera is orthographic with size 1).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 768;

	public int activeHeight { get { return manualHeight; } }

	/// <summary>NGUI units per screen pixel.</summary>
	public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }

	void Awake() { UpdateScale(); }

	void Update() { UpdateScale(); }

	void UpdateScale()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}
