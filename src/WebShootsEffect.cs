/*
 * When a web projectile touches an enemy that is not yet webbed, it spawns a WebCage attached to
 * that enemy and disables the enemy's sight and box collider. It also marks the enemy as hit in
 * both EnemyAI and the Animator.
 */
using UnityEngine;

public class WebShootsEffect : MonoBehaviour 
{
    public GameObject WebCage;
    private void OnTriggerEnter(Collider other)
    {
        // The Animator's WebHit bool guards against caging the same enemy twice.
        if(other.tag =="Enemy" && !other.GetComponent<Animator>().GetBool("WebHit"))
        {
            var go = Instantiate(WebCage, other.transform.position, other.transform.rotation);
            go.transform.parent = other.transform;
            // Parented and zeroed, so the cage sits at the enemy's origin and moves with it.
            go.transform.localPosition = Vector3.zero;
            WebHitReaction(other,go);
        }
    }
    private void WebHitReaction(Collider other,GameObject cage)
    {
        other.GetComponent<FieldOfView>().enabled = false;
        other.GetComponent<BoxCollider>().enabled = false;
        other.GetComponent<EnemyAI>().WebHit = true;
        // Setting this bool is what makes later hits fail the check in OnTriggerEnter.
        other.GetComponent<Animator>().SetBool("WebHit", true);
        other.GetComponent<EnemyAI>().WebHitEffectFunc(cage);
    }
}
