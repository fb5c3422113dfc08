// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent moving straight toward its destination, no navmesh data
// (the tops of the still scene's colliders stand for it, as a navmesh is baked from the still scene: colliders of
// objects that move, those with a NavMeshAgent or a Rigidbody on them or a parent, are passed over).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // There is no navmesh data: the ground is the top of the still colliders under the sample, found
        // by a downward ray from maxDistance above it; none within maxDistance fails.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            RaycastHit ground;
            bool found = Physics.Cast(sourcePosition + Vector3.up * maxDistance, Vector3.down, 2 * maxDistance, ~0, false,
                c => c.GetComponentInParent<NavMeshAgent>() != null || c.GetComponentInParent<Rigidbody>() != null, out ground);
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
