using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Side or story mission: a suited player accepts it at the trigger, then puts out its fires with
/// the hose under the player and carries each of its civilians to their SafePoint. The fires and
/// civilians are the children with ExtinguishableFire and FireRescueCivilian.
/// </summary>
public class FireRescue : MonoBehaviour
{
    public string MissionInfo;
    public bool Story;
    public int MissionRewardAmount = 500;
    public bool Optimizer = true;
    public float ReactiveTime = 60;

    private MapMarker Map;
    [HideInInspector] public bool MissionStart;

    public bool ReactiveTimer;

    private List<GameObject> Fires = new List<GameObject>();
    private List<FireRescueCivilian> Civilians = new List<FireRescueCivilian>();
    private List<Vector3> CivilianPositions = new List<Vector3>();
    private ParticleSystem Hose;
    private int Saved;

    void Awake()
    {
        Map = GetComponent<MapMarker>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.GetComponent<ExtinguishableFire>())
            {
                Fires.Add(child.gameObject);
            }
            else if (child.GetComponent<FireRescueCivilian>())
            {
                // Each start puts the civilian back where it stands in the scene.
                Civilians.Add(child.GetComponent<FireRescueCivilian>());
                CivilianPositions.Add(child.position);
            }
        }
    }
    void OnEnable()
    {
        // Re-arms the trigger, beacon and map marker, and hides the fires, civilians and safe
        // points until the mission is taken.
        ReactiveTimer = false;
        GetComponent<BoxCollider>().enabled = true;
        GetComponent<ParticleSystem>().Play();
        Map.isActive = true;
        for (int i = 0; i < Fires.Count; i++)
        {
            Fires[i].SetActive(false);
        }
        for (int i = 0; i < Civilians.Count; i++)
        {
            Civilians[i].gameObject.SetActive(false);
            Civilians[i].SafePoint.SetActive(false);
        }
    }
    void OnDisable()
    {
        Map.NeedToHide();
        if (MissionStart && Hose)
        {
            Hose.Stop();
        }

        // Completion deactivates this object while MissionStart is still true, so a side mission
        // is queued for reactivation after ReactiveTime. Story missions are not.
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

        MissionStart = true;
        Saved = 0;

        GameManager.Instance.Helping = true;
        GameManager.Instance.MapFocus(Map, true);

        for (int i = 0; i < Fires.Count; i++)
        {
            Fires[i].SetActive(true);
        }
        for (int i = 0; i < Civilians.Count; i++)
        {
            Civilians[i].transform.position = CivilianPositions[i];
            Civilians[i].gameObject.SetActive(true);
        }

        // The hose is the ParticleCollision particle system under the player.
        Hose = GameManager.Instance.Player.GetComponentInChildren<ParticleCollision>().GetComponent<ParticleSystem>();
        Hose.Play();

        UIManager.Instance.SuitToggleButton.interactable = false;
        // Drops the listener from OnTriggerEnter so a later press cannot start this mission again.
        UIManager.Instance.MissionStartButton.onClick.RemoveAllListeners();

        if (!Story)
        {
            GameManager.Instance.GoogleAnalytic("Fire Rescue Mission Started");
        }
    }

    /// <summary>
    /// Called by FireRescueCivilian when one of this mission's civilians reaches its SafePoint; the
    /// mission completes once all have.
    /// </summary>
    public void CivilianSaved()
    {
        Saved++;
        if (Saved >= Civilians.Count)
        {
            MissionComplete();
        }
    }

    void MissionComplete()
    {
        UIManager.Instance.MissionCompletePanel.SetActive(true);
        Map.NeedToHide();
        if (Story)
        {
            MissionManager.Instance.NextMission();
        }
        else
        {
            GameManager.Instance.GoogleAnalytic("Fire Rescue Mission Complete");
        }
        StatesManager.Instance.Money(MissionRewardAmount);
        UIManager.Instance.SuitToggleButton.interactable = true;
        GameManager.Instance.Helping = false;
        GameManager.Instance.MapFocus(null, false);
        // Deactivating last stops the hose and runs OnDisable with MissionStart still set.
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (GameManager.Instance.isHuman)
            {
                UIManager.Instance.POP_Text2("Suit UP to Start The Mission", GameObject.FindGameObjectWithTag("Player").transform, Color.white);
            }
            else if (!GameManager.Instance.Helping)
            {
                UIManager.Instance.MissionPanel.SetActive(true);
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
