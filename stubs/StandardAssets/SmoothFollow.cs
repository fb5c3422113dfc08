// Stand-in for Unity Standard Assets utility (UnityStandardAssets.Utility.SmoothFollow): keeps above its target, looking down.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        const float Height = 20f;

        void LateUpdate()
        {
            if (target == null) return;
            transform.position = target.position + Vector3.up * Height;
            transform.rotation = Quaternion.Euler(90f, target.eulerAngles.y, 0f);
        }
    }
}
