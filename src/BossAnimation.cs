/*
 * Plays a camera intro when an enemy is enabled. The coroutine takes over GameManager's camera and
 * flags GameManager.Animating so that only one intro runs at a time. Update moves the camera
 * toward the enemy or orbits it, according to flags the coroutine sets. With CanRotateAround the
 * intro lasts 0.5 + 1 + 3.5 = 5 s; without it, the camera turns to the player and the intro lasts
 * 0.5 + 2 + 1 + 1 = 4.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAnimation : MonoBehaviour {

    public string Dailogue;
    public bool CanRotateAround = true;
    float AnimateSpeed = 100f;
    float AnimatedTime = 3.5f;
    bool AnimateAround;
    bool Animate;
    bool AnimateTowards;
    EnemyAI AI;

    Animator anim;
    Transform Target;

    private void OnEnable()
    {
        AI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();

        // Skipped while another intro holds Animating, so that enemy appears with no intro.
        if(!GameManager.Instance.Animating)
            StartCoroutine(AnimateEffect());

       if(CanRotateAround)
            AnimateAround = false;
    }

    IEnumerator AnimateEffect(){

        GameManager.Instance.Cam.enabled = false;

        GameManager.Instance.Animating = true;
        Target = transform;
        Animate = true;
        AnimateTowards = true;

        // The non-short-circuit | gives the same result here as ||: bosses and non-humans shout.
        if (AI && (AI.Boss | !AI.isHuman ))  //IF is Boss || Alien
        {
            anim.Play("Shout");
        }

        yield return new WaitForSeconds(0.5f);

        if(!CanRotateAround){
            yield return new WaitForSeconds(2f);
            Target = GameManager.Instance.Player.transform;
            AnimatedTime = 1f;

        }

        yield return new WaitForSeconds(1);
        if(CanRotateAround)
            AnimateAround = true;
        
        AnimateTowards = false;

        if (AI)
        {
            // Patrolling is paused while the dialogue shows and restored before the camera is
            // released.
            AI.Patrolling = false;
        }

     
        UIManager.Instance.POP_Text2(Dailogue,transform, Color.white);

        yield return new WaitForSeconds(AnimatedTime);
        
        if(AI){
            AI.Patrolling = true;
        }
        GameManager.Instance.Cam.enabled = true;
        Animate = false;
        GameManager.Instance.Animating = false;
        GameManager.Instance.Cam.transform.LookAt(transform);

    }

    private void Update()
    {
        if(AnimateTowards)
        {
            // Each frame the camera closes deltaTime*5 of the gap to a point 2 units in front of
            // Target.
            GameManager.Instance.Cam.transform.position = Vector3.Lerp(GameManager.Instance.Cam.transform.position, Target.position + Target.transform.forward * 2 , Time.deltaTime * 5);

            GameManager.Instance.Cam.transform.LookAt(Target.position);
        }
        else if (Animate && AnimateAround && CanRotateAround)
        {
            


            // Orbits the enemy at 100 degrees per second until Animate is cleared.
            GameManager.Instance.Cam.transform.RotateAround(transform.position, Vector3.up, AnimateSpeed * Time.deltaTime);
            GameManager.Instance.Cam.transform.LookAt(transform.position, Vector3.up);

        }
    }

}
