using UnityEngine;

/// <summary>
/// Receives the animation events of a procedure animation (P004) and passes them on: Finish raises
/// OnFinish, EffectStop raises OnEffectStop for BehaviourTarget (the dog).
/// </summary>
public class AniEventReceiver : MonoBehaviour
{
	public static event ED_Void OnFinish;
	public static event ED_Void_Go OnEffectStop;

	/// <summary>The object the events drive.</summary>
	public GameObject BehaviourTarget;

	public void Finish()
	{
		if (OnFinish != null)
		{
			OnFinish();
		}
	}

	public void EffectStop()
	{
		if (OnEffectStop != null)
		{
			OnEffectStop(BehaviourTarget);
		}
	}
}
