/*
 * When an attack state ends, clears the Attack trigger, shows the special attack button if a
 * normal hit landed, then resets that flag for the next attack.
 */
using UnityEngine;

public class AttackCalm : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Attack>().Calm();
        if (animator.GetComponent<Attack>().SepcialAttackReady)
        {
            UIManager.Instance.SpecialAttackButton.SetActive(true);
        }
        animator.GetComponent<Attack>().SepcialAttackReady = false;
        
    }
}
