/*
 * Delivery point for HelpInjured missions. Its map marker is forced visible while it is enabled.
 * When a player carrying a civilian enters the trigger, it completes the mission: the civilian
 * goes back under the Injured mission object at CivilianPos, that mission is deactivated, the
 * reward is paid, and the shared carry, UI and map-focus state is reset. Civilian and Injured must
 * reference the carried civilian and its mission before delivery.
 */
using UnityEngine;

public class Hospital : MonoBehaviour
{
    public static Hospital Instance;
    public GameObject Civilian;
    public Vector3 CivilianPos;
    public HelpInjured Injured;
    void OnEnable()
    {
        GetComponent<MapMarker>().isActive = true;
        GetComponent<MapMarker>().AlwaysShow();
    }
    void OnDisable()
    {
        GetComponent<MapMarker>().NeedToHide();
    }
    void OnTriggerEnter(Collider other)
    {
        // The player collider must have a ThirdPersonCharacterController. Only a player with
        // CivilianPicked set completes delivery.
        if (other.tag == "Player" && other.GetComponent<ThirdPersonCharacterController>().CivilianPicked)
        {
            Instantiate(GameManager.Instance.SmallExplosion, transform.position, GameManager.Instance.SmallExplosion.transform.rotation);
            UIManager.Instance.MissionCompletePanel.SetActive(true);

            Civilian.transform.parent = Injured.transform;
            Civilian.transform.position = CivilianPos;
            // Injured.MissionStart is still true here, so HelpInjured.OnDisable schedules a
            // non-story mission for reactivation.
            Injured.gameObject.SetActive(false);
            UIManager.Instance.TimerPanel.SetActive(false);
            Civilian.AddComponent<Rigidbody>();
            Civilian.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;

            GetComponent<MapMarker>().NeedToHide();

            FindObjectOfType<ThirdPersonCharacterController>().CivilianPicked = false;

            // Story missions advance the story, while free missions only log analytics. Both pay
            // MissionRewardAmount.
            if (Injured.Story)
            {
                MissionManager.Instance.NextMission();
            }
            else
            {
                GameManager.Instance.GoogleAnalytic("Help Injured Civilian Mission Complete");
            }

            StatesManager.Instance.Money(Injured.MissionRewardAmount);
            UIManager.Instance.SuitToggleButton.interactable = true;
            GameManager.Instance.Helping = false;
            GameManager.Instance.HospitalsHandler(false, null);
            GameManager.Instance.MapFocus(null, false);
        }
    }



}
