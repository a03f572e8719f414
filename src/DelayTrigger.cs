using UnityEngine;

/// <summary>
/// Turns its object's collider into a trigger after Delay seconds (a dropped pickup lands first,
/// then only reports what touches it).
/// </summary>
public class DelayTrigger : MonoBehaviour
{
	public float Delay = 0.5f;

	void Start()
	{
		Invoke("BecomeTrigger", Delay);
	}

	void BecomeTrigger()
	{
		if (collider != null)
			collider.isTrigger = true;
	}
}
