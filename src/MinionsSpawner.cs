/*
 * Periodically spawns EnemyAI minions at random NavMesh points around this object, sets them to
 * patrol near it, and records them in Spawns so OnDestroy removes them with the spawner. The spawn
 * coroutine starts on each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MinionsSpawner : MonoBehaviour
{
    public float SpawnRadius;
    public EnemyAI SpawnAI;
    private NavMeshAgent agent;
    public float SpawnTime = 30f;
    public List<GameObject> Spawns;

    private void OnEnable() {
        agent = GetComponent<NavMeshAgent>();
        StartCoroutine(Spawner());
    }

    public void OnDestroy() {
        if (Spawns != null) {
            for (int i = 0; i < Spawns.Count; i++) {
                Destroy(Spawns[i].gameObject);
            }
        }
    }

    IEnumerator Spawner() {
        while (true) {
            yield return new WaitForSeconds(SpawnTime);
            // When no NavMesh point is found within the radius, RandomNavmeshLocation returns
            // Vector3.zero, so a minion can appear at the world origin.
            EnemyAI AI = Instantiate(SpawnAI, RandomNavmeshLocation(SpawnRadius), Quaternion.identity);
            // The agent stays off while patrol settings are applied and is re-enabled at the end
            // of the iteration.
            AI.GetComponent<NavMeshAgent>().enabled = false;
            AI.PatrollingOrigin = transform.position;
            AI.RandomMoveRadius = SpawnRadius + 10f;
            AI.Patrolling = true;
            Spawns.Add(AI.gameObject);

            // The integer overload excludes 11, so values run from 0 to 10. Three of these eleven
            // outcomes make the minion non-human and hide it for 0.2 seconds.
            int rand = Random.Range(0, 11);
            if (rand == 1 | rand == 5 | rand == 10) {
                AI.isHuman = false;
                AI.gameObject.SetActive(false);

                yield return new WaitForSeconds(.2f);
                AI.gameObject.SetActive(true);
            }

            AI.GetComponent<NavMeshAgent>().enabled = true;
        }
    }

    public Vector3 RandomNavmeshLocation(float radius) {
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += transform.position;
        NavMeshHit hit;
        Vector3 finalPosition = Vector3.zero;
        if (NavMesh.SamplePosition(randomDirection, out hit, radius, agent.areaMask)) {
            finalPosition = hit.position;
        }
        return finalPosition;
    }
    
    private void OnDrawGizmosSelected()
    {
        if (gameObject.activeInHierarchy)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawWireSphere(transform.position, SpawnRadius);
        }
    }
}
