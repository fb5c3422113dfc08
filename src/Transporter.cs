/*
 * Moves the player into or out of a mission scene when something tagged Player enters this
 * trigger. The screen fades out, the scene is loaded additively or unloaded, the player is placed,
 * and the screen fades back in. The transporter then deactivates itself. That deactivation hides
 * its map marker and, for non-story mission transporters, asks GameManager to bring it back after
 * ReactiveTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Transporter : MonoBehaviour
 {
    public Vector3 PlayerPosition;
    public Vector3 TransportBackPosition;
    public string SceneName;
    public bool Mission=true, Story=true;
    public float ReactiveTime=60;
    private void OnTriggerEnter(Collider other)
    {
        // A coroutine starts for every collider that enters; the Player tag check happens inside
        // Transport.
        StartCoroutine(Transport(other));
    }
    private void OnDisable()
    {
        GetComponent<MapMarker>().NeedToHide();
        // Reactivation is scheduled only when Story is false and Mission is true; exit
        // transporters and story transporters stay off.
        if(!Story && Mission)
        GameManager.Instance.MissionReactiveFunc(ReactiveTime,gameObject);
    }
    IEnumerator Transport(Collider other)
    {
        if (other.tag == "Player") 
        {
            Fading.Instance.BeginFade(1);
            yield return new WaitForSeconds(2);
            if(Mission)
            {
                SceneManager.LoadScene(SceneName,LoadSceneMode.Additive);
                GameManager.Instance.Player.transform.position = PlayerPosition;
                GameManager.Instance.Transported = true;
            }
            else
            {
                // Lifted 10 units on Y above the return point, e.g. (5,0,5) places the player at
                // (5,10,5).
                GameManager.Instance.Player.transform.position = TransportBackPosition+new Vector3(0,10,0);
                GameManager.Instance.Transported = false;
            }
            yield return new WaitForSeconds(2);
            Fading.Instance.BeginFade(-1);
            if(!Mission)
            {
                SceneManager.UnloadSceneAsync(SceneName);
            }
            // Deactivating the object fires OnDisable above, which hides the marker and may
            // schedule reactivation.
            gameObject.SetActive(false);
        }
    }
 }
