/*
 * When a particle hits this bubble, it turns off its collider so later hits are ignored. It then
 * shrinks to nothing over a random 2 to 5.25 seconds, calls OnCollision and destroys itself.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class P002Bubble : MonoBehaviour
{
	public delegate void EventOnCollision();

	public P002Bubble.EventOnCollision OnCollision;

	private void OnParticleCollision(GameObject other)
	{
		base.GetComponent<Collider>().enabled = false;
		TweenParms tweenParms = new TweenParms();
        tweenParms.Prop("localScale", Vector3.zero);
		tweenParms.OnComplete(delegate
		{
			if (this.OnCollision != null)
			{
                this.OnCollision();
			}
			UnityEngine.Object.Destroy(this.gameObject);
		});
		HOTween.To(base.transform, UnityEngine.Random.Range(2f, 5.25f), tweenParms);
	}
}
