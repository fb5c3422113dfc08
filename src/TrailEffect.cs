/*
 * Attaches PunchEffect copies to an animated character's limbs during an animator state. On
 * entering, it spawns one copy for each enabled hand or foot and parents it to that humanoid bone
 * at zero local offset, recording each in Trail. On leaving, it destroys every recorded copy and
 * empties the list. Both steps depend on UseTrailEffect, and the exit cleanup relies on Trail
 * holding only what the entry created.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrailEffect : StateMachineBehaviour
{

    public bool UseTrailEffect;
    public bool RightHand;
    public bool LeftHand;
    public bool RightLeg;
    public bool LeftLeg;
    /// <summary>
    /// Effects spawned on the last state entry, kept so OnStateExit can destroy them.
    /// </summary>
    public List<GameObject> Trail;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // One state entry with all four limb flags set adds four effects to Trail.
        if (UseTrailEffect)
        {
            TrailEffectFunc(animator);
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (UseTrailEffect)
        {
            for (int i = 0; i < Trail.Count; i++)
            {
                Destroy(Trail[i].gameObject);
            }
            // Clearing the list after destroying means the next exit never touches objects that
            // were already destroyed.
            Trail.Clear();
        }
    }

    // OnStateMove is called before OnStateMove is called on any state inside this state machine
    public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    void TrailEffectFunc(Animator anim)
    {
        if (RightHand)
        {
            GameObject TempTrail = Instantiate(GameManager.Instance.PunchEffect);
            // Parenting with a zero local position and rotation places the effect exactly on the
            // bone, so it follows the limb through the motion.
            TempTrail.transform.parent = anim.GetBoneTransform(HumanBodyBones.RightHand);
            TempTrail.transform.localPosition = Vector3.zero;
            TempTrail.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Trail.Add(TempTrail);
        }
        if (LeftHand)
        {
            GameObject TempTrail = Instantiate(GameManager.Instance.PunchEffect);
            TempTrail.transform.parent = anim.GetBoneTransform(HumanBodyBones.LeftHand);
            TempTrail.transform.localPosition = Vector3.zero;
            TempTrail.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Trail.Add(TempTrail);
        }
        if (RightLeg)
        {
            GameObject TempTrail = Instantiate(GameManager.Instance.PunchEffect);
            TempTrail.transform.parent = anim.GetBoneTransform(HumanBodyBones.RightFoot);
            TempTrail.transform.localPosition = Vector3.zero;
            TempTrail.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Trail.Add(TempTrail);
        }
        if (LeftLeg)
        {
            GameObject TempTrail = Instantiate(GameManager.Instance.PunchEffect);
            TempTrail.transform.parent = anim.GetBoneTransform(HumanBodyBones.LeftFoot);
            TempTrail.transform.localPosition = Vector3.zero;
            TempTrail.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Trail.Add(TempTrail);
        }
    }







}
