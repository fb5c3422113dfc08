/*
 * When the animator enters this state, it spawns the WebShoot prefab in front of the player and
 * pushes it along the animator's forward direction. The spawned object is destroyed after 5
 * seconds.
 */
using UnityEngine;

public class WebShoot : StateMachineBehaviour 
{
    public float WebShootPower = 3000f;
    override
    public void OnStateEnter (Animator animator,AnimatorStateInfo stateInfo,int layerIndex)
    {
        // Spawned 1 unit above and 1 unit ahead of the player so it clears the player's body.
        var go = Instantiate(GameManager.Instance.WebShoot, GameManager.Instance.Player.transform.position + new Vector3(0, 1, 0) + GameManager.Instance.Player.transform.forward, animator.transform.rotation);
        go.GetComponent<Rigidbody>().AddForce(animator.transform.forward*WebShootPower);
        Destroy(go.gameObject, 5);
    }
}
