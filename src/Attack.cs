/*
 * Drives melee hits for a character. Combat fires the Attack animator trigger, and animation
 * states then call AttackDamage or SpecialAttackDamage. These find non-trigger colliders on
 * CombatLayer in a sphere around the chest bone and pass damage to their States. The Attacking
 * flag, toggled by the AttackDamage state behaviour, limits each attack state to one damage pass,
 * while SepcialAttackReady records a landed normal hit so AttackCalm can show the special attack
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
    public float AttackRadius;
    public float SpecialAttackRadius = 50f;
    public int AttackValue = 5;
    public LayerMask CombatLayer;
    public float ResetAttackTimer = 1f;
    [HideInInspector] public bool Attacking;

    Rigidbody rb;
    Animator anim;
    Transform Torso;
    States states;
    public bool SepcialAttackReady;

    void Start()
    {
        states = GetComponent<States>();
        anim = GetComponent<Animator>();
        Torso = anim.GetBoneTransform(HumanBodyBones.Chest);
        rb = GetComponent<Rigidbody>();
        // Starts true so the first attack state can deal damage; the AttackDamage state behaviour
        // clears it on enter and sets it again on exit.
        Attacking = true;
        if (states.Player)
        {
            // Reads Strength with a default of 10 and writes it back, so a first run stores 10 and
            // later runs keep the saved value.
            int attack = PlayerPrefs.GetInt("Strength", 10);
            PlayerPrefs.SetInt("Strength", attack);
            AttackValue = PlayerPrefs.GetInt("Strength");
        }
    }

    public void Combat()
    {
        if (!states.IsDead)
        {
            anim.SetTrigger("Attack");
        }

    }
    public void Calm()
    {
        anim.ResetTrigger("Attack");
    }
    /// <summary>
    /// Called by Animation Event
    /// </summary>
    public void AttackDamage()
    {
        if (Attacking)
        {
            // Damage goes to every non-trigger collider found, and each one needs a States
            // component, since GetComponent returning null would make the Damage call throw.
            Collider[] coliders = Physics.OverlapSphere(Torso.transform.position, AttackRadius, CombatLayer);
            foreach (var col in coliders)
            {
                if (!col.isTrigger)
                {
                    col.GetComponent<States>().Damage(AttackValue, transform);
                    // Any single landed hit is enough; AttackCalm reads and clears this when the
                    // attack state ends.
                    SepcialAttackReady = true;
                }
            }
        }

    }
    public void SpecialAttackDamage()
    {
        if (Attacking)
        {
            // The reach is AttackRadius plus SpecialAttackRadius, e.g. 2 + 50 = 52, and the damage
            // is AttackValue plus 40, e.g. 10 + 40 = 50.
            Collider[] coliders = Physics.OverlapSphere(Torso.transform.position, AttackRadius + SpecialAttackRadius, CombatLayer);
            foreach (var col in coliders)
            {
                if (!col.isTrigger)
                {
                    col.GetComponent<States>().Damage(AttackValue + 40, transform);
                    StartCoroutine(Confused(col));
                }
            }
        }

    }
    IEnumerator Confused(Collider col)
    {
        // After one second, a target that is still alive is forced into the FlyingBack state and
        // has its pending Hit and Attack triggers cleared so they don't fire afterwards.
        yield return new WaitForSeconds(1f);
        if(!col.GetComponent<States>().IsDead)
        {
            col.GetComponent<Animator>().Play("FlyingBack");
            col.GetComponent<Animator>().ResetTrigger("Hit");
            col.GetComponent<Animator>().ResetTrigger("Attack");
        }
    }
    private void OnDrawGizmosSelected()
    {
        if (gameObject.activeInHierarchy)
        {
            //Radius
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Chest).position, AttackRadius);
        }
    }
}
