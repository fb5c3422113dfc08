/*
 * On each update of its animator state, pushes the object's Rigidbody forward by FrontForce while
 * Forward is non-negative and time scale is exactly 1.
 */
using UnityEngine;

public class JumpForce : StateMachineBehaviour
{
    public float FrontForce;
    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
            Rigidbody mRigidbody = animator.GetComponent<Rigidbody>();

        if (animator.GetFloat("Forward") >= 0 && Time.timeScale == 1)
            mRigidbody.AddForce(mRigidbody.transform.forward * FrontForce);
    }
}
