// Stand-in for Unity Standard Assets cameras (UnityStandardAssets.Cameras.FreeLookCam): a rig that follows its target.
using UnityEngine;

// WaterHandler names FreeLookCam without the namespace's using directive, so the class stands in
// the global namespace, which GameManager's `using UnityStandardAssets.Cameras` also reaches; its
// base class keeps that namespace.
namespace UnityStandardAssets.Cameras
{
    public abstract class PivotBasedCameraRig : MonoBehaviour { }
}

public class FreeLookCam : UnityStandardAssets.Cameras.PivotBasedCameraRig
{
    [SerializeField] Transform m_Target;
    /// <summary>While true and focusTarget is set, the rig turns to face focusTarget.</summary>
    public bool focus;
    public Transform focusTarget;

    public void SetTarget(Transform newTransform)
    {
        m_Target = newTransform;
    }

    void LateUpdate()
    {
        if (m_Target != null) transform.position = m_Target.position;
        if (focus && focusTarget != null)
        {
            Vector3 direction = focusTarget.position - transform.position;
            direction.y = 0f;
            if (direction.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
