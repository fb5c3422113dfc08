/*
 * Removes its own game object a set time after it starts.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

public class DecalDestroyer : MonoBehaviour
{
    /// <summary>
    /// Seconds before destruction.
    /// </summary>
    public float lifeTime=5;
    IEnumerator Start ()
    {
        yield return new WaitForSeconds (lifeTime); //Destroy decal after x seconds
        Destroy (gameObject);
    }

}
