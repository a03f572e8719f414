using UnityEngine;

/// <summary>
/// Keeps its object turned the way the main camera looks, so it always faces the screen.
/// </summary>
public class BillBoard : MonoBehaviour
{
	void LateUpdate()
	{
		Camera cam = Camera.main;
		if (cam != null)
		{
			transform.rotation = cam.transform.rotation;
		}
	}
}
