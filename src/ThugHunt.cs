/*
 * Area mission in which the suited player must defeat every child thug within MissionRadiusArea.
 * Start collects the children into Thugs. MissionStartFunc activates them to patrol around this
 * object. Each defeat reports through CheckThugsHunt, and when Killed reaches numOfThugs a delayed
 * completion pays out and deactivates the mission. Leaving the radius restarts and deactivates it.
 * OnDisable hides the thugs and queues a started non-story run for reactivation through
 * GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class ThugHunt : MonoBehaviour
{
    public string MissionInfo;
    public int MissionRewardAmount = 500;
    public GameObject[] Thugs;
    /// <summary>
    /// numOfThugs stays zero until a run starts, so Update's Killed &lt; numOfThugs check keeps the
    /// radius test off before then.
    /// </summary>
    int Killed , numOfThugs;
    public float MissionRadiusArea;
    public float ReactiveTime = 60;
    public GameObject Transporter;
    public bool Story;
    public bool MissionStart;
    public bool Optimizer = true;
    public bool ReactiveTimer;

    private MapMarker Map;

    void Start()
    {
        thugsInitialize();
    }
    void OnEnable()
    {
        // After the story is complete ("Game" is 1), every instance runs as a free mission, which
        // enables the radius check and reactivation.
        if (PlayerPrefs.GetInt("Game") == 1)
            Story = false;
        ReactiveTimer = false;
        Map = GetComponent<MapMarker>();
        MissionRestart();
    }
    void OnDisable()
    {
        Map.NeedToHide();
        if(!Story && MissionStart)
        {
            ReactiveTimer = true;
            MissionStart = false;
            GameManager.Instance.MissionReactiveFunc(ReactiveTime ,gameObject);
        }
        if (Transporter)
        {
            Transporter.SetActive(true);
        }
        for (int i = 0; i < Thugs.Length; i++)
        {
            Thugs[i].gameObject.SetActive(false);
        }

    }
    void Update()
    {
        if(MissionStart && !Story && Killed < numOfThugs)
        {
            float Dist = Vector3.Distance(transform.position, GameManager.Instance.Player.transform.position);
            // Leaving the radius before every thug is beaten cancels the run. Deactivating with
            // MissionStart still true lets OnDisable queue reactivation.
            if (Dist > MissionRadiusArea)
            {
                MissionRestart();
                gameObject.SetActive(false);
                UIManager.Instance.POP_Text2("Out Of Mission Area", GameManager.Instance.Player.transform, Color.red);
            }
        }
    }
    void thugsInitialize()
    {
        // Each child must carry EnemyAI and MapMarker, because MissionStartFunc and MissionRestart
        // fetch both.
        Thugs = new GameObject[transform.childCount];
        for (int i = 0; i < Thugs.Length; i++)
        {
            Thugs[i] = transform.GetChild(i).gameObject;
        }
    }
    public void CheckThugsHunt()
    {
        // Each report starts its own one-second check, and only a check that sees Killed equal to
        // numOfThugs completes the mission. For example, with 3 thugs, the third report sets
        // Killed to 3 and the mission finishes a second later.
        Killed++;
        StartCoroutine(MissionComplete());
    }

    IEnumerator MissionComplete()
    {
        yield return new WaitForSeconds(1);
        if (Killed == numOfThugs)
        {
            UIManager.Instance.MissionComplete();
            GetComponent<MapMarker>().NeedToHide();
            yield return new WaitForSeconds(1);
            // Resets the radar range to 50, the same value MissionRestart uses.
            GameManager.Instance.Map.radarDistance = 50f;
            if (Story)
            {
                MissionManager.Instance.NextMission();
            }
            StatesManager.Instance.Money(MissionRewardAmount);
            UIManager.Instance.SuitToggleButton.interactable = true;
            if (!Story)
            {
                GameManager.Instance.GoogleAnalytic("Thug Hunt Mission Complete");
            }
            GameManager.Instance.MapFocus(null, false);
            // The first completion ever sets the "ThugHunt" flag and plays the gameplay tutorial.
            // The same flag gates the tutorial at mission start.
            if (PlayerPrefs.GetInt("ThugHunt") == 0)
            {
                PlayerPrefs.SetInt("ThugHunt", 1);
                if (TutorialManager.Instance)
                {
                    TutorialManager.Instance.GamePlayTutorial();
                }
            }
            // MissionStart is still true here, so for non-story runs OnDisable queues the mission
            // for reactivation after ReactiveTime.
            gameObject.SetActive(false);
        }
    }
    void MissionStartFunc()
    {
        UIManager.Instance.MissionPanel.SetActive(false);
        GetComponent<ParticleSystem>().Stop();
        GetComponent<BoxCollider>().enabled = false;
        Map.isActive = false;
        Map.NeedToHide();
        MissionStart = true;
        // The thug count is fixed at start from Thugs.Length, and the kill count is reset for this
        // run.
        numOfThugs = Thugs.Length;
        Killed = 0;
        GameManager.Instance.MapFocus(GetComponent<MapMarker>(), true);
        for (int i = 0; i < Thugs.Length; i++)
        {
            Thugs[i].gameObject.GetComponent<EnemyAI>().PatrollingOrigin = transform.position;
            // The patrol radius is 20 less than the mission radius. For example, an area of 60
            // gives thugs a random-move radius of 40 around this object.
            Thugs[i].gameObject.GetComponent<EnemyAI>().RandomMoveRadius = MissionRadiusArea - 20;
            Thugs[i].gameObject.SetActive(true);
            Thugs[i].gameObject.GetComponent<EnemyAI>().Patrolling = true;
            Thugs[i].GetComponent<MapMarker>().isActive = true;

        }
        UIManager.Instance.SuitToggleButton.interactable = false;
        UIManager.Instance.MissionStartButton.onClick.RemoveAllListeners();
        if (PlayerPrefs.GetInt("ThugHunt") == 0)
        {
            if (TutorialManager.Instance)
            {
                TutorialManager.Instance.GamePlayTutorial();
            }
        }
        if (!Story)
        {
            GameManager.Instance.GoogleAnalytic("Thug Hunt Mission Started");
        }
    }

    void MissionRestart()
    {
        // Restores the start affordances that MissionStartFunc turned off and hides the thug
        // markers. DeactiveEnemey hides the thugs themselves a second later.
        GetComponent<ParticleSystem>().Play();
        GetComponent<BoxCollider>().enabled = true;
        Map.isActive = true;
        GameManager.Instance.MapFocus(null, false);
        for (int i = 0; i < Thugs.Length; i++)
        {
            Thugs[i].GetComponent<MapMarker>().isActive = false;
        }
        if (GameManager.Instance)
        {
            GameManager.Instance.Map.radarDistance = 50f;
        }
        StartCoroutine(DeactiveEnemey());
    }
    IEnumerator DeactiveEnemey()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < Thugs.Length; i++)
        {
            Thugs[i].gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // An unsuited player is only prompted. The start button listener is added on each
            // entry and cleared on exit or when the mission starts.
            if (GameManager.Instance.isHuman)
            {
                UIManager.Instance.POP_Text2("Suit UP to Start The Mission", GameObject.FindGameObjectWithTag("Player").transform, Color.white);
            }
            else
            {
                UIManager.Instance.MissionPanel.SetActive(true);
                UIManager.Instance.MissionStartButton.onClick.AddListener(MissionStartFunc);
                UIManager.Instance.MissionInfoTxt.text = MissionInfo;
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
    void OnDrawGizmosSelected()
    {
        if (gameObject.activeInHierarchy)
        {
            Gizmos.color = Color.yellow;
            // Draws MissionRadiusArea in the editor, the distance at which the player is judged
            // out of the mission area.
            Gizmos.DrawWireSphere(transform.position, MissionRadiusArea);
        }


    }
}
