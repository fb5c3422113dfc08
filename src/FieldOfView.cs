/*
 * Scans a sphere on a timer for targets inside a view cone with no obstacle between, acting for
 * either an enemy or the player. Enemy objects poll every 0.8 s and make EnemyAI follow each
 * target they see. After a scan that sees nothing, they schedule Lost to send the AI back 30 s
 * later unless a later sighting cancels it. The player polls every 0.1 s and, while grounded,
 * locks the GameManager camera and a lock-on marker onto a living target. The role comes from the
 * Player tag on each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public bool isPlayer;
    private EnemyAI AI;
    public float viewRadius;
    [Range(0, 360)]
    public float viewAngle;
    public LayerMask targetMask;
    public LayerMask obstacleMask;
    [HideInInspector]
    public bool focus;
    States states;
    States PlayerStates;
    public float RayCastOffSet = 2f;
    public List<Transform> visibleTargets = new List<Transform>();
    ThirdPersonCharacterController Controller;

    #region Awake

    private void Start()
    {
        if (isPlayer)
        {
            Controller = GetComponent<ThirdPersonCharacterController>();
        }
        if (!PlayerStates)
        {
            PlayerStates = GameManager.Instance.Player.GetComponent<States>();
        }
    }
    private void OnEnable()
    {
        // Decided on every enable, so a tag change only takes effect the next time the object is
        // enabled.
        if (gameObject.tag == "Player")
        {
            isPlayer = true;
        }
        else
        {
            isPlayer = false;
        }
        if (!isPlayer)
        {
            AI = GetComponent<EnemyAI>();
        }
        states = GetComponent<States>();
        if (!isPlayer)
        {
            StartCoroutine(FindTargetsWithDelay(.8f));
        }
        else
        {
            StartCoroutine(FindTargetsWithDelayPlayer(.1f));
        }
        focus = false;
    }
    private void OnDisable()
    {
        // Drops any pending Lost call so it can't send the AI back while this component is
        // disabled.
        CancelInvoke("Lost");
    }
    #endregion
    #region EnemyView

    IEnumerator FindTargetsWithDelay(float delay)
    {
        while (true)
        {
            // Fetched here before the first wait because this coroutine starts from OnEnable,
            // which runs before Start has set it.
            if (!PlayerStates)
            {
                PlayerStates = GameManager.Instance.Player.GetComponent<States>();
            }
            yield return new WaitForSeconds(delay);
            FindVisibleTargetsAI();
        }
    }
    void FindVisibleTargetsAI()
    {
        visibleTargets.Clear();
        Collider[] targetscheck = Physics.OverlapSphere(transform.position, viewRadius, targetMask);

        for (int i = 0; i < targetscheck.Length; i++)
        {
            Transform target = targetscheck[i].transform;
            Vector3 dirToTarget = (target.position - transform.position).normalized;
            // The cone spans half the view angle on each side of forward: with viewAngle 90, a
            // target 40° off forward passes and one 50° off does not.
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position);

                // The ray starts RayCastOffSet units above this object's origin and runs the full
                // distance to the target; any hit on obstacleMask hides the target.
                if (!Physics.Raycast(transform.position + new Vector3(0, RayCastOffSet, 0), dirToTarget, dstToTarget, obstacleMask))
                {
                    // Nothing is followed while this enemy or the player is dead.
                    if (!states.IsDead && !PlayerStates.IsDead)
                    {
                        visibleTargets.Add(target);
                        AI.FollowPlayer(target);
                        // A sighting cancels every pending Lost call, so the 30 s wait restarts
                        // from the next empty scan.
                        CancelInvoke("Lost");
                    }
                }
            }
        }
        if (visibleTargets.Count == 0)
        {
            // Only scans that find nothing schedule Lost.
            Invoke("Lost", 30f);
        }
    }
    void Lost()
    {
        AI.Unfollow();
        AI.GoBack();
    }
    #endregion
    #region Player

    IEnumerator FindTargetsWithDelayPlayer(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            FindVisibleTargetsPlayer();
        }
    }
    void FindVisibleTargetsPlayer()
    {
        visibleTargets.Clear();
        Collider[] targetscheck = Physics.OverlapSphere(transform.position, viewRadius, targetMask);

        for (int i = 0; i < targetscheck.Length; i++)
        {
            Transform target = targetscheck[i].transform;
            Vector3 dirToTarget = (target.position - transform.position).normalized;
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position);

                if (!Physics.Raycast(transform.position + new Vector3(0, RayCastOffSet, 0), dirToTarget, dstToTarget, obstacleMask))
                {
                    // A dead player sees nothing, so the focus is left as it was.
                    if (!PlayerStates.IsDead)
                    {
                        visibleTargets.Add(target);
                        // Lock-on needs the target alive and the player grounded; focus keeps the
                        // first qualifying target and ignores others until something clears it.
                        if (!target.GetComponent<States>().IsDead && Controller.m_IsGrounded)
                        {
                            if (!focus)
                            {
                                GameManager.Instance.focusTarget = target;
                                GameManager.Instance.Cam.focus = true;
                                GameManager.Instance.Cam.focusTarget = target.transform;
                                focus = true;
                                target.GetComponent<EnemyAI>().LockOn.SetActive(true);
                            }
                        }
                        else
                        {
                            // A dead target or an airborne player clears the camera focus and
                            // hides this target's lock-on marker; the target must carry EnemyAI.
                            focus = false;
                            GameManager.Instance.focusTarget = null;
                            GameManager.Instance.Cam.focus = false;
                            GameManager.Instance.Cam.focusTarget = null;
                            target.GetComponent<EnemyAI>().LockOn.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region Ref

    /// <summary>
    /// Turns an angle into a flat direction in the XZ plane, measured clockwise from +Z seen from
    /// above. When the angle is not global, the object's Y rotation is added first. For example, 0°
    /// gives (0, 0, 1) and 90° gives (1, 0, 0).
    /// </summary>
    public Vector3 DirFromAngel(float angleInDegrees, bool angleIsGlobal)
    {
        if (!angleIsGlobal)
        {
            angleInDegrees += transform.eulerAngles.y;
        }
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }
    #endregion
}
