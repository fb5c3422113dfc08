/*
 * Each physics step, gives a FinalIK LookAtIK solver a target. By default the target is a point
 * ahead of the main camera; after Focus it is the given transform, or the head bone for
 * HumanAI-tagged objects.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class IKHandler : MonoBehaviour
{
    [HideInInspector]
    public Transform LookAtTarget, PlayerHead;
    Animator anim;
    public float HeadVisionDistance, HeadVisionHeight;
    [HideInInspector]
    public bool EncounterObject;
    RootMotion.FinalIK.LookAtIK Look;
    // Start is called before the first frame update
    void Start()
    {
        // The camera's first child serves as the free-look target and is moved each step while
        // EncounterObject is false.
        LookAtTarget = Camera.main.transform.GetChild(0);
        anim = GetComponent<Animator>();
        PlayerHead = anim.GetBoneTransform(HumanBodyBones.Head);
        Look = GetComponent<LookAtIK>();
    }

    private void FixedUpdate()
    {
        if (!EncounterObject)
        {
            Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward + new Vector3(0, HeadVisionHeight, 0));
            Debug.DrawRay(Camera.main.transform.position, (Camera.main.transform.forward + new Vector3(0, HeadVisionHeight, 0)) * HeadVisionDistance);
            // Unity normalizes a Ray's direction, so the point lies exactly HeadVisionDistance
            // from the camera, along forward tilted by HeadVisionHeight.
            LookAtTarget.position = ray.GetPoint(HeadVisionDistance);
        }

        Look.solver.target = LookAtTarget.transform;
    }
    public void Focus(Transform target)
    {
        // Once this is set, FixedUpdate stops moving the target, so the look stays on the focused
        // transform.
        EncounterObject = true;
        LookAtTarget = target.transform;
        if (target.tag == "HumanAI")
        {
            LookAtTarget = target.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head);
        }
    }
}
