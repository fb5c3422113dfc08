using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Enemy movement: chases the target given by FieldOfView (or by whoever hit it) and attacks it in
/// range; with no target it patrols around PatrollingOrigin when Patrolling. Does nothing while dead
/// or caught in a web.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public bool ArenaFighter;
    public bool isHuman = true;
    public bool Boss;
    public bool Calm;
    public bool Patrolling;
    [HideInInspector] public bool Optimizer;
    [HideInInspector] public bool ReactiveTimer;
    [HideInInspector] public bool WebHit;
    public Vector3 PatrollingOrigin;
    public float RandomMoveRadius = 10f;
    public GameObject LockOn;
    [HideInInspector] public GameObject RoarEffect;

    NavMeshAgent agent;
    Animator anim;
    Attack attack;
    States states;
    Transform Target;
    Vector3 Destination;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        attack = GetComponent<Attack>();
        states = GetComponent<States>();
    }

    void Start()
    {
        // Counts as arrived where it stands, so a patrol picks its first point at once.
        Destination = transform.position;
    }

    void Update()
    {
        // Health reaches 0 before IsDead is set (2.5 s later), so health is what counts here.
        if (states.Health <= 0 || WebHit)
        {
            agent.isStopped = true;
            return;
        }
        if (Target)
        {
            if (Vector3.Distance(transform.position, Target.position) <= attack.AttackRadius)
            {
                agent.isStopped = true;
                Vector3 dir = Target.position - transform.position;
                dir.y = 0;
                if (dir != Vector3.zero)
                {
                    transform.rotation = Quaternion.LookRotation(dir);
                }
                // Knocked back by the special attack (Attack.Confused plays FlyingBack): no attack
                // until it ends.
                if (!Calm && !anim.GetCurrentAnimatorStateInfo(0).IsName("FlyingBack"))
                {
                    attack.Combat();
                }
            }
            else
            {
                MoveTo(Target.position);
            }
        }
        else if (Patrolling && Arrived())
        {
            NavMeshHit hit;
            Vector3 point = PatrollingOrigin + Random.insideUnitSphere * RandomMoveRadius;
            if (NavMesh.SamplePosition(point, out hit, RandomMoveRadius, agent.areaMask))
            {
                MoveTo(hit.position);
            }
        }
    }

    void MoveTo(Vector3 point)
    {
        Destination = point;
        agent.isStopped = false;
        agent.SetDestination(point);
    }

    /// <summary>
    /// Within 1 unit on the ground plane, so the agent's stoppingDistance must stay below that.
    /// </summary>
    bool Arrived()
    {
        Vector3 remaining = Destination - transform.position;
        remaining.y = 0;
        return remaining.magnitude < 1f;
    }

    /// <summary>
    /// Called every scan by FieldOfView while the target is seen, and by States when hit. Only a
    /// new target shows the detect effect.
    /// </summary>
    public void FollowPlayer(Transform target)
    {
        if (states.Health <= 0 || WebHit)
        {
            return;
        }
        if (target != Target)
        {
            // The LockOn marker sits on the enemy's own canvas.
            GameManager.Instance.DetectEffect(LockOn.transform.parent.gameObject, 2f);
        }
        Target = target;
    }

    public void Unfollow()
    {
        Target = null;
    }

    public void GoBack()
    {
        MoveTo(PatrollingOrigin);
    }

    /// <summary>
    /// Called by WebShootsEffect, which turned off FieldOfView and the BoxCollider and set WebHit.
    /// </summary>
    public void WebHitEffectFunc(GameObject cage)
    {
        StartCoroutine(WebHitEffect(cage));
    }

    IEnumerator WebHitEffect(GameObject cage)
    {
        // Caged for 5 s, then everything WebShootsEffect changed goes back.
        yield return new WaitForSeconds(5f);
        Destroy(cage);
        GetComponent<FieldOfView>().enabled = true;
        GetComponent<BoxCollider>().enabled = true;
        WebHit = false;
        anim.SetBool("WebHit", false);
    }
}
