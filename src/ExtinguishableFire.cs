using UnityEngine;

/// <summary>
/// A fire of a FireRescue mission. It burns each time it is shown; the hose's particles put it out
/// through ParticleCollision.
/// </summary>
public class ExtinguishableFire : MonoBehaviour
{
    void OnEnable()
    {
        ParticleSystem[] flames = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].Play();
        }
        GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Stops the flames; the collider goes off so the hose passes on to the next fire.
    /// </summary>
    public void Extinguish()
    {
        ParticleSystem[] flames = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].Stop();
        }
        GetComponent<Collider>().enabled = false;
    }
}
