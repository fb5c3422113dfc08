// Stand-in for Unity Standard Assets utility (UnityStandardAssets.Utility.SmoothFollow): keeps above and behind its target.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        /// <summary>Distance behind the target on the ground plane.</summary>
        public float distance = 0f;
        /// <summary>Height above the target.</summary>
        public float height = 20f;

        void LateUpdate()
        {
            if (target == null) return;
            Vector3 back = target.forward;
            back.y = 0f;
            back = back.sqrMagnitude > 0f ? back.normalized : Vector3.forward;
            transform.position = target.position - back * distance + Vector3.up * height;
            if (distance > 0.01f) transform.LookAt(target.position);
            else transform.rotation = Quaternion.Euler(90f, target.eulerAngles.y, 0f);
        }
    }
}
