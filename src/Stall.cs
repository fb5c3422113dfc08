/*
 * Shows the buy panel while the player stands in this trigger, counts each entry in PlayerPrefs
 * for the stall mission, and hides its map marker when disabled.
 */
using UnityEngine;

public class Stall : MonoBehaviour
{
    void OnDisable()
    {
        GetComponent<MapMarker>().NeedToHide();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            UIManager.Instance.BuyPanel.SetActive(true);
            PlayerPrefs.SetInt("Stall", PlayerPrefs.GetInt("Stall") + 1);
            MissionManager.Instance.StallMission();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            UIManager.Instance.BuyPanel.SetActive(false);
        }
    }

}
