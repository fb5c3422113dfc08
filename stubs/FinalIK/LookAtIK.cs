// Stand-in for Final IK (RootMotion.FinalIK): LookAtIK turns the head bone toward its target, plainly.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverLookAt
    {
        public Transform target;
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
        Transform head;

        internal override void AfterClone()
        {
            solver = new IKSolverLookAt { target = solver.target };
            // The clone finds its own head bone again.
            head = null;
        }

        void LateUpdate()
        {
            if (solver.target == null) return;
            if (head == null)
            {
                Animator animator = GetComponent<Animator>();
                if (animator == null) return;
                head = animator.GetBoneTransform(HumanBodyBones.Head);
            }
            Vector3 direction = solver.target.position - head.position;
            if (direction.sqrMagnitude < 0.0001f) return;
            head.rotation = Quaternion.LookRotation(direction);
        }
    }
}
