/*
 * Spawns a bubble burst and plays a sound where a particle hits an object whose name contains
 * "100", such as the hand box P004Dog adds.
 */
using UnityEngine;

public class P004BubbleEffect : MonoBehaviour {
    protected P004Scene mScene;
    protected Transform mTarget;
    private ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[1];

    void OnParticleCollision(GameObject other) {
        // Whichever side owns the particle system supplies it, and the other side is queried as
        // the hit object.
        ParticleSystem ps = particleSystem != null ? particleSystem : other.particleSystem;
        int numCollisionEvents = ps.GetCollisionEvents(particleSystem != null ? other : gameObject, collisionEvents);
        if (numCollisionEvents > 0 && other.name.Contains("100"))
        {
            AutoDestructParticleSystem.Generate("Particles/BubbleSmall/BubbleSmall_03", collisionEvents[0].intersection);
            Common.PlaySoundEffect("P002:011", 0f, false, 1f, false, null);
        }
    }

    void Awake() {
        GameObject go = GameObject.Find("PBase");
        mScene = go.GetComponent<P004Scene>();
        mTarget = mScene.mDog.transform;
    }
}
