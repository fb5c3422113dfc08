/*
 * On entering an attack state, deals normal or special damage once, drains stamina for the player
 * only, and blocks further damage until the state exits.
 */
using UnityEngine;

public class AttackDamage : StateMachineBehaviour
{
    public bool SpecialAttack;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Attack
        if (SpecialAttack)
        {
            animator.GetComponent<Attack>().SpecialAttackDamage();
        }
        else
        {
            animator.GetComponent<Attack>().AttackDamage();
        }
        if (animator.GetComponent<States>().Player)
        {
            animator.GetComponent<States>().StaminaDrain(animator.GetComponent<States>().AttackStaminaDrain);
        }

        // Until OnStateExit sets this back, any AttackDamage call from an animation event inside
        // this state deals no damage.
        animator.GetComponent<Attack>().Attacking = false;
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Attack>().Attacking = true;
    }
}
