using System.Collections; using System.Collections.Generic; using UnityEngine;

public class CollisionHandler : MonoBehaviour
{
    Rigidbody rg;

    // Use this for initialization
    void Start ()
    {
        rg = GetComponent<Rigidbody> ();
    }

    void OnCollisionEnter (Collision other)
    {
        // cars up in the air due to collision
        rg.velocity = new Vector3 (rg.velocity.x, 1, rg.velocity.z);
    }

}
