/*
 * When a particle hits this object and the scene allows effects, it spawns a small bubble burst at
 * the scene's last finger collider position and plays sound P002:011.
 */
using UnityEngine;

public class P002BubbleEffect : MonoBehaviour
{
	protected P002Scene mScene;

	private void OnParticleCollision(GameObject other)
	{
		if (!this.mScene.mCanPlayEffect)
		{
			return;
		}
		AutoDestructParticleSystem.Generate("Particles/BubbleSmall/BubbleSmall_03", this.mScene.mLastFingerColliderPos);
		Common.PlaySoundEffect("P002:011", 0f, false, 1f, false, null);
	}

	private void Awake()
	{
		GameObject gameObject = GameObject.Find("PBase");
		this.mScene = gameObject.GetComponent<P002Scene>();
	}
}
