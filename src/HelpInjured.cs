/*
 * Runs a timed rescue mission for one civilian. When the suited player enters the trigger, the
 * mission panel's start button is wired to MissionStartFunc, which makes the civilian a child of
 * the player's pick-up point, turns off the trigger and marker, and starts a countdown. Update
 * counts down for non-story missions only, and at zero drops the civilian at the hospital's
 * CivilianPos and resets the shared carry state. Hospital handles a successful delivery, and both
 * paths deactivate this object. OnDisable then asks GameManager to reactivate a non-story mission
 * that was started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class HelpInjured : MonoBehaviour
{
    public GameObject Civilian;
    public string MissionInfo;
    public bool Story;
    public int MissionRewardAmount = 500;
    public bool Optimizer = true;
    public float TimeCount = 60;
    public float ReactiveTime = 60;

    private MapMarker Map;
    [HideInInspector] public bool MissionStart;

    public bool ReactiveTimer;
    private float Timer;
    private void Start()
    {
        if(!Civilian)
        {
            // With no civilian assigned in the inspector, the first child is used, so the prefab
            // must keep the civilian at child index 0.
            Civilian = transform.GetChild(0).gameObject;
        }
        Map = GetComponent<MapMarker>();
    }
    void OnEnable()
    {
        // Turns the trigger and map marker back on, since MissionStartFunc switched them off, so a
        // reactivated mission can be started again.
        ReactiveTimer = false;
        GetComponent<BoxCollider>().enabled = true;
        GetComponent<MapMarker>().isActive = true;
    }
    void OnDisable()
    {
        GetComponent<MapMarker>().NeedToHide();

        // Clearing MissionStart means a later disable of an unstarted mission schedules nothing.
        if (!Story && MissionStart)
        {
            ReactiveTimer = true;
            MissionStart = false;
            GameManager.Instance.MissionReactiveFunc(ReactiveTime, gameObject);
        }
    }
    void MissionStartFunc()
    {
        UIManager.Instance.MissionPanel.SetActive(false);
        GetComponent<ParticleSystem>().Stop();
        GetComponent<BoxCollider>().enabled = false;

        Map.NeedToHide();
        Map.isActive = false;

        Timer = TimeCount;
        MissionStart = true;

        GameManager.Instance.Helping = true;
        Civilian.GetComponent<Animator>().SetBool("Picked", true);
        // Removing the Rigidbody keeps physics from moving the civilian away from the pick-up
        // point while it is carried. Time-up and hospital delivery each add a new Rigidbody with
        // frozen rotation.
        Destroy(Civilian.GetComponent<Rigidbody>());

        GameManager.Instance.MapFocus(GetComponent<MapMarker>(), true);
        GameManager.Instance.HospitalsHandler(true, this);

        // Reparenting keeps the world pose, so the local position and rotation are zeroed to snap
        // the civilian onto the pick-up point.
        Civilian.transform.parent = GameManager.Instance.PickUpPoint.transform;
        Civilian.transform.localPosition = new Vector3(0, 0, 0);
        Civilian.transform.localRotation = Quaternion.Euler(0, 0, 0);
        FindObjectOfType<ThirdPersonCharacterController>().CivilianPicked = true;
        // PickUp snaps the local pose to zero again after half a second.
        StartCoroutine(PickUp());

        UIManager.Instance.SuitToggleButton.interactable = false;
        // Clears the button so the next trigger entry's AddListener starts from an empty list and
        // this method cannot run twice.
        UIManager.Instance.MissionStartButton.onClick.RemoveAllListeners();

        if(!Story)
        {
            GameManager.Instance.GoogleAnalytic("Help Injured Civilian Mission Started");
        }
    }
    void Update()
    {
        if (MissionStart && !Story)
        {
            Timer -= Time.deltaTime;

            // Rounds first, then splits into minutes and seconds without zero padding. For
            // example, a Timer of 125.4 rounds to 125, which gives minutes 2 and seconds "5",
            // shown as "2:5".
            string minutes = ((int)Mathf.Round(Timer) / 60).ToString();
            string seconds = (Mathf.Round(Timer) % 60).ToString("f0");

            if (Timer <= 0)
            {
                // Time-up mirrors the hospital delivery but pays no reward. MissionStart is still
                // true, so the SetActive(false) below makes OnDisable schedule reactivation.
                Civilian.transform.parent = transform;
                Civilian.transform.position = FindObjectOfType<Hospital>().CivilianPos;
                UIManager.Instance.POP_Text2("Time Up", GameObject.FindGameObjectWithTag("Player").transform, Color.red);
                UIManager.Instance.TimerPanel.SetActive(false);
                Civilian.AddComponent<Rigidbody>();
                Civilian.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                GameManager.Instance.Helping = false;
                FindObjectOfType<ThirdPersonCharacterController>().CivilianPicked = false;
                Civilian.GetComponent<Animator>().SetBool("Picked", false);
                GameManager.Instance.HospitalsHandler(false, null);
                UIManager.Instance.SuitToggleButton.interactable = true;
                gameObject.SetActive(false);
            }
            else
            {
                UIManager.Instance.TimerPanel.SetActive(true);
                UIManager.Instance.TimerTxt.text = minutes + ":" + seconds;
            }
        }
    }
    IEnumerator PickUp()
    {
        yield return new WaitForSeconds(0.5f);
        Civilian.transform.localPosition = new Vector3(0, 0, 0);
        Civilian.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // An unsuited player is only prompted. While GameManager.Helping is set, a second
            // civilian cannot be picked up.
            if (GameManager.Instance.isHuman)
            {
                UIManager.Instance.POP_Text2("Suit UP to Start The Mission", GameObject.FindGameObjectWithTag("Player").transform, Color.white);
            }
            else if (!GameManager.Instance.Helping)
            {
                UIManager.Instance.MissionPanel.SetActive(true);
                // A listener is added on each entry. OnTriggerExit and MissionStartFunc remove all
                // listeners, which keeps them from stacking.
                UIManager.Instance.MissionStartButton.onClick.AddListener(MissionStartFunc);
                UIManager.Instance.MissionInfoTxt.text = MissionInfo;
            }
            else
            {
                UIManager.Instance.POP_Text2("Can't Take 2 At Same Time", GameObject.FindGameObjectWithTag("Player").transform, Color.red);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            UIManager.Instance.MissionPanel.SetActive(false);
            UIManager.Instance.MissionStartButton.onClick.RemoveAllListeners();
        }
    }
}
