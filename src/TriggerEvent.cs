/*
 * Relays this object's trigger and collision callbacks to C# events, so other scripts can handle
 * them without a MonoBehaviour on the collider. Trigger enter raises two events: the plain one
 * first, then one that also passes this object, so a shared handler knows which relay fired.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour {
    public delegate void ColEvent(Collider other);
    public delegate void ColEventOther(GameObject col, Collider other);
    public delegate void CollisionEvent(Collision other);
    public event ColEvent OnEventTriggerEnter;
    public event ColEvent OnEventTriggerStay;
    public event ColEvent OnEventTriggerExit;

    public event ColEventOther OnEventTriggerEnterOther;

    public event CollisionEvent OnEventCollisionEnter;
    public event CollisionEvent OnEventCollisionStay;
    public event CollisionEvent OnEventCollisionExit;

    void OnTriggerEnter(Collider other) {
        // Raising an event with no subscribers throws, which is why each one is null-checked.
        if(OnEventTriggerEnter != null)
        {
            OnEventTriggerEnter(other);
        }

        if (OnEventTriggerEnterOther != null)
        {
            OnEventTriggerEnterOther(this.gameObject, other);
        }
    }

    void OnTriggerStay(Collider other) {
        if(OnEventTriggerStay != null)
        {
            OnEventTriggerStay(other);
        }
    }

    void OnTriggerExit(Collider other) {
        if(OnEventTriggerExit != null)
        {
            OnEventTriggerExit(other);
        }
    }

    /// <summary>
    /// Unity sends collision callbacks only when neither collider is a trigger and a rigidbody is
    /// involved.
    /// </summary>
    void OnCollisionEnter(Collision other) {
        if(OnEventCollisionEnter != null)
        {
            OnEventCollisionEnter(other);
        }
    }

    void OnCollisionStay(Collision other) {
        if(OnEventCollisionStay != null)
        {
            OnEventCollisionStay(other);
        }
    }

    void OnCollisionExit(Collision other) {
        if(OnEventCollisionExit != null)
        {
            OnEventCollisionExit(other);
        }
    }
}
