/*
 * Public animation switches that drive three Animator bools. Each method writes all three, so at
 * most one of Walk, SprintJump and SprintSlide is true, and Idle clears them all. The Animator is
 * fetched again on every call, so these work even if invoked before Start runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ButtonFunction : MonoBehaviour
{
   public Animator animator;

   void Start()
   {
        animator = GetComponent<Animator>();
   }


   void Update()
   {
      
   }
    public void Idle()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", false);
        animator.SetBool("SprintJump", false);
        animator.SetBool("SprintSlide", false);
    }
    public void Walk()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", true);
        animator.SetBool("SprintJump", false);
        animator.SetBool("SprintSlide", false);

    }
    public void SprintJump()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", false);
        animator.SetBool("SprintJump", true);
        animator.SetBool("SprintSlide", false);
    }
    public void SprintSlide()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", false);
        animator.SetBool("SprintJump", false);
        animator.SetBool("SprintSlide", true);
    }
}
