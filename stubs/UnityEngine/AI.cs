// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent moving straight toward its destination, no navmesh data
// (the colliders' tops stand for it).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public Vector3 normal;
        public float distance;
        public int mask;
        public bool hit;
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
            hit = new NavMeshHit { position = found ? ground.point : sourcePosition, normal = Vector3.up, hit = found };
            return found;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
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
            float left = d.magnitude - stoppingDistance;
            if (left <= 1e-4f) return;
            float step = Mathf.Min(speed * dt, left);
            Vector3 dir = d / d.magnitude;
            if (updatePosition) transform.position += dir * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
