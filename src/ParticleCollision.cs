/*
 * Passes the first collision event of each particle hit to OnCollision, whether this script sits
 * on the particle system or on the struck object.
 */
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    public delegate void EventOnParticleCollision(ParticleSystem.CollisionEvent info);
    public EventOnParticleCollision OnCollision;
    /// <summary>
    /// With one slot, only the first event is read.
    /// </summary>
    private ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[1];
    void OnParticleCollision(GameObject other) {
        ParticleSystem ps = particleSystem != null ? particleSystem : other.particleSystem;
        ps.GetCollisionEvents(particleSystem != null ? other : gameObject, collisionEvents);
        if (OnCollision != null)
        {
            OnCollision(collisionEvents[0]);
        }
    }
}
