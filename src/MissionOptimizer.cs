/*
 * Turns mission objects on and off by their distance from the player, once per Timer seconds. It
 * walks every grandchild of this object, meaning each child of each direct child, and compares its
 * distance to the player with OptimizerRadius. Objects carrying FireRescue, BombDefuse,
 * HelpInjured, ThugHunt or EnemyAI only get their Optimizer flag set. Each is then switched on or
 * off from that flag, unless a started mission or a set ReactiveTimer holds it as it is. Any other
 * grandchild is switched directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionOptimizer : MonoBehaviour
{
    /// <summary>
    /// Distance in world units from the player beyond which an object counts as far; the same value
    /// sizes the editor gizmo.
    /// </summary>
    public float OptimizerRadius = 150f;
    /// <summary>
    /// Seconds between passes; it is read once when the coroutine starts, so a change only applies
    /// after the next enable.
    /// </summary>
    public float Timer = 1f;
    private void OnEnable()
    {
        // Unity stops this coroutine when the object is deactivated, and each enable starts a
        // fresh one.
        StartCoroutine(Mission(Timer));
    }
    IEnumerator Mission(float delay)
    {
        while (true)
        {
            // Waiting first means the first pass runs one interval after enabling.
            yield return new WaitForSeconds(delay);
            // Only grandchildren are handled; direct children act as groups, and deeper
            // descendants are never checked.
            for (int i = 0; i < transform.childCount; i++)
            {
                for (int n = 0; n < transform.GetChild(i).transform.childCount; n++)
                {
                    // Distance is measured to the player's current position on each pass, e.g.
                    // with radius 150, an object 200 units away is far and one 120 away is near.
                    float dist = Vector3.Distance(transform.GetChild(i).transform.GetChild(n).transform.position, GameManager.Instance.Player.transform.position);
                    if (dist > OptimizerRadius)
                    {
                        // The checks run in a fixed order and stop at the first match, so an
                        // object holding several of these components only gets the flag of the
                        // first one listed.
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>().Optimizer = true;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>().Optimizer = true;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>().Optimizer = true;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>().Optimizer = true;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>().Optimizer = true;
                        }
                        else
                        {
                            // A grandchild with none of the five components has no flag, so it is
                            // switched off right here when far.
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>().Optimizer = false;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>().Optimizer = false;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>().Optimizer = false;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>().Optimizer = false;
                        }
                        else if (transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>())
                        {
                            transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>().Optimizer = false;
                        }
                        else
                        {
                            // Likewise, such a plain grandchild is switched back on here as soon
                            // as it is near again.
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(true);
                        }
                    }
                    // A started FireRescue, BombDefuse, HelpInjured or ThugHunt mission skips the
                    // toggle below, so the object stays in its current active state even when the
                    // player is far away.
                    if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>().MissionStart)
                        {
                            continue;
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>().MissionStart)
                        {
                            continue;
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>().MissionStart)
                        {
                            continue;
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>().MissionStart)
                        {
                            continue;
                        }
                    }
                    // A set ReactiveTimer also skips the toggle; otherwise the object is turned
                    // off when the Optimizer flag above was set and turned on when it was cleared.
                    if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>().ReactiveTimer)
                        {
                            continue;
                        }
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<FireRescue>().Optimizer)
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(false);
                        }

                        else
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(true);
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>().ReactiveTimer)
                        {
                            continue;
                        }

                        // Example: a BombDefuse 200 units away with radius 150, MissionStart false
                        // and ReactiveTimer false was given Optimizer true above, so it is
                        // deactivated here.
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<BombDefuse>().Optimizer)
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(false);
                        }

                        else
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(true);
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>().ReactiveTimer)
                        {
                            continue;
                        }

                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<HelpInjured>().Optimizer)
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(false);
                        }

                        else
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(true);
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>())
                    {
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>().ReactiveTimer)
                        {
                            continue;
                        }

                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<ThugHunt>().Optimizer)
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(false);
                        }

                        else
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(true);
                        }
                    }
                    else if (transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>())
                    {
                        // EnemyAI objects always reach this step whatever their mission state,
                        // since only the four mission types were tested for MissionStart.
                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>().ReactiveTimer)
                        {
                            continue;
                        }

                        if (transform.GetChild(i).transform.GetChild(n).GetComponent<EnemyAI>().Optimizer)
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(false);
                        }

                        else
                        {
                            transform.GetChild(i).transform.GetChild(n).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
    private void OnDrawGizmosSelected()
    {
        if (gameObject.activeInHierarchy)
        {
            //Radius
            Gizmos.color = Color.yellow;
            // The gizmo is centred on the object tagged Player, looked up by tag on each draw, not
            // on this object.
            Gizmos.DrawWireSphere(GameObject.FindGameObjectWithTag("Player").transform.position, OptimizerRadius);
        }
    }
}
