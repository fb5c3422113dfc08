// Stand-in for Final IK (RootMotion.FinalIK): LookAtIK turns the head bone toward its target, plainly.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverLookAt
    {
        public class LookAtBone
        {
            public Transform transform;
        }

        public Transform target;
        public float IKPositionWeight = 1f;
        public Vector3 IKPosition;
        public LookAtBone head = new LookAtBone();
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();

        internal override void AfterClone()
        {
            IKSolverLookAt copy = new IKSolverLookAt();
            copy.target = solver.target;
            copy.IKPositionWeight = solver.IKPositionWeight;
            copy.IKPosition = solver.IKPosition;
            // The clone finds its own head bone again.
            solver = copy;
        }

        void LateUpdate()
        {
            if (solver.target != null) solver.IKPosition = solver.target.position;
            if (solver.target == null || solver.IKPositionWeight <= 0f) return;
            Transform head = solver.head.transform;
            if (head == null)
            {
                Animator animator = GetComponent<Animator>();
                if (animator == null) return;
                head = animator.GetBoneTransform(HumanBodyBones.Head);
                solver.head.transform = head;
            }
            if (head == null) return;
            Vector3 direction = solver.IKPosition - head.position;
            if (direction.sqrMagnitude < 0.0001f) return;
            Quaternion look = Quaternion.LookRotation(direction);
            head.rotation = Quaternion.Slerp(head.rotation, look, Mathf.Clamp01(solver.IKPositionWeight));
        }
    }
}
