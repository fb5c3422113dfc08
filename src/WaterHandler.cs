/*
 * When the player or a car enters this water trigger, it sets GameManager.Water, disables the
 * matching camera script and starts GameManager's restart coroutine. Other tags are ignored.
 */
using UnityEngine;

public class WaterHandler : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.Instance.Water = true;
            FindObjectOfType<FreeLookCam>().enabled = false;
            // The coroutine runs on this component, so it stops if this object is disabled or
            // destroyed.
            StartCoroutine(GameManager.Instance.RestartAuto());
        }
        else if(other.tag=="Car")
        {
            GameManager.Instance.Water = true;
            FindObjectOfType<RCC_Camera>().enabled = false;
            StartCoroutine(GameManager.Instance.RestartAuto());
        }
    }
}
