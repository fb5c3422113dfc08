/*
 * Puts out fires struck by this object's particles: each particle collision reads the hit events
 * for the struck object and calls Extinguish on every hit collider that carries an
 * ExtinguishableFire.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Reused on every collision callback, since GetCollisionEvents refills it instead of
    /// allocating.
    /// </summary>
    protected List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent> ();

    void Start ()
    {
        m_ParticleSystem = this.GetComponent<ParticleSystem> ();
    }

    // When particle system  collide with Fire object , Extinguish Fire
    void OnParticleCollision (GameObject other)
    {
        // Returns how many events were written for this object.
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents (other, m_CollisionEvents);

        int i = 0;

        while (i < numCollisionEvents)
        {
            Component col = m_CollisionEvents [i].colliderComponent;

            ExtinguishableFire fire = col.GetComponent<ExtinguishableFire>();
            if (fire != null)
            {
                fire.Extinguish ();
            }
            i++;
        }
    }
}
