/*
 * Draws a yellow sphere in the editor around this checkpoint, only while it is selected and
 * active.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

public class CheckPoints : MonoBehaviour
{
    /// <summary>
    /// Sphere radius in world units.
    /// </summary>
    public float Radius=30; //Checkpoints radius

     //draw checkpoints
    void OnDrawGizmosSelected() {
        if (gameObject.activeInHierarchy) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position,Radius);
        }
    }

}
