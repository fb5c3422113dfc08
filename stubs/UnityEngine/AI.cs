// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent moving straight toward its destination, no navmesh data
// (the colliders' tops stand for it).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // There is no navmesh data: the ground is the top of the colliders under the sample, found
        // by a downward ray from maxDistance above it; none within maxDistance fails.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            RaycastHit ground;
            bool found = Physics.Raycast(sourcePosition + Vector3.up * maxDistance, Vector3.down, out ground, 2 * maxDistance, ~0);
            hit = new NavMeshHit { position = found ? ground.point : sourcePosition };
            return found;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        const float Speed = 3.5f;
        public int areaMask = NavMesh.AllAreas;
        public bool isStopped;
        Vector3 dest;
        bool path;

        public bool SetDestination(Vector3 target)
        {
            dest = target;
            path = true;
            return true;
        }

        internal override void EngineUpdate(float dt)
        {
            if (!path || isStopped || dt <= 0) return;
            Vector3 d = dest - transform.position;
            d.y = 0;
            float left = d.magnitude;
            if (left <= 1e-4f) return;
            Vector3 dir = d / left;
            transform.position += dir * Mathf.Min(Speed * dt, left);
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
