using UnityEngine;

/// <summary>
/// Keeps a shadow projector straight above its object, looking down, whatever way the object turns.
/// </summary>
public class GoodsProjector : MonoBehaviour
{
	public float Height = 1f;

	void LateUpdate()
	{
		Transform target = transform.parent;
		if (target == null)
			return;
		transform.position = target.position + Vector3.up * Height;
		transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
	}
}
