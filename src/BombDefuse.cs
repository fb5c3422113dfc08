/*
 * Runs a bomb-defuse side or story mission. The player reaches a trigger and, if suited up and not
 * already helping, gets the mission panel, whose start button is bound to MissionStartFunc.
 * Starting the mission activates the child BombDefusePoint and, for non-story missions, starts a
 * countdown in Update. Touching that point calls MissionComplete, and reaching zero calls
 * MissionFailed. Both finish by deactivating this object, and OnDisable then asks GameManager to
 * bring a non-story mission back after ReactiveTime.
 */
using UnityEngine;

public class BombDefuse : MonoBehaviour {

    public BombDefusePoint Bomb;
    public bool Optimizer = true;
    public int MissionRewardAmount = 500;
    public string MissionInfo;
    public bool Story;



    MapMarker Map;

    [HideInInspector]
    public bool MissionStart;

    public float TimeCount = 60;  //Enter The Time For mission in Second
    public bool ReactiveTimer;
    public float ReactiveTime = 60f; //Enter The Time For mission to Recreate after being out of reach

    float Timer;
   
	void Start () {
        // With no point assigned, the first child must carry a BombDefusePoint.
        if (!Bomb) {
            Bomb = transform.GetChild(0).GetComponent<BombDefusePoint>();
        }

        Map = GetComponent<MapMarker>();

        }

    /// <summary>
    /// Reactivation by GameManager passes through here, re-arming the trigger and map marker that
    /// MissionStartFunc switched off.
    /// </summary>
    private void OnEnable()
    {
        ReactiveTimer = false;
        GetComponent<BoxCollider>().enabled = true;
        GetComponent<MapMarker>().isActive = true;
    }

    private void OnDisable()
    {
        GetComponent<MapMarker>().NeedToHide();

        // MissionComplete and MissionFailed both leave MissionStart true, so either one, when it
        // deactivates a non-story mission, schedules its return.
        if (!Story && MissionStart){
            ReactiveTimer = true;
            MissionStart = false;
            GameManager.Instance.MissionReactiveFunc(ReactiveTime, gameObject);
        }
    }

    /// <summary>
    /// Bound to the start button by OnTriggerEnter. Setting Helping blocks any other mission from
    /// opening until this one ends.
    /// </summary>
    void MissionStartFunc(){
             
        UIManager.Instance.MissionPanel.SetActive(false);
        GetComponent<ParticleSystem>().Stop();
        GetComponent<BoxCollider>().enabled = false;
        Map.NeedToHide();
        GameManager.Instance.MapFocus(null,true);
        Bomb.gameObject.SetActive(true);
        GameManager.Instance.Bomb.SetActive(true);
        Map.isActive = false;
        Timer =  TimeCount;
        MissionStart = true;
        GameManager.Instance.Helping = true;
        UIManager.Instance.SuitToggleButton.interactable = false;
        // Clearing the listeners here keeps a second press from starting the mission twice.
        UIManager.Instance.MissionStartButton.onClick.RemoveAllListeners();
        if(!Story){
             GameManager.Instance.GoogleAnalytic("Bomb Difuse Mission Started");
        }
    }

    void Update () {
        // Story missions never count down, so they cannot fail on time.
        if (MissionStart && !Story)
        {
            Timer -= Time.deltaTime;
            // Integer division gives whole minutes; with Timer at 75.4 the rounded 75 shows as
            // "1:15".
            string Minuts = ((int)Mathf.Round(Timer) / 60).ToString();
            string Seconds = (Mathf.Round(Timer) % 60).ToString("f0");
            if (Timer <= 0){
                MissionFailed();
            }
            else
            {
                UIManager.Instance.TimerPanel.SetActive(true);
                UIManager.Instance.TimerTxt.text = Minuts + ":" + Seconds;
            }
        }
	}

    public void MissionComplete(){
        UIManager.Instance.MissionCompletePanel.SetActive(true);
        UIManager.Instance.TimerPanel.SetActive(false);
        GetComponent<MapMarker>().NeedToHide();
        if (Story){
            // Story missions move MissionManager to the next mission before the reward is paid.
            MissionManager.Instance.NextMission();
        }
        StatesManager.Instance.Money(MissionRewardAmount);
        UIManager.Instance.SuitToggleButton.interactable = true;
        GameManager.Instance.Helping = false;
        GameManager.Instance.Bomb.SetActive(false);
        if (!Story){
            GameManager.Instance.GoogleAnalytic("Bomb Difuse Mission Complete");
        }
        GameManager.Instance.MapFocus(null, false);
        gameObject.SetActive(false);
    }

   /// <summary>
   /// Runs once Timer reaches zero; deactivating last ends the mission, and OnDisable runs with
   /// MissionStart still set.
   /// </summary>
   public void MissionFailed(){
       UIManager.Instance.POP_Text2("Time Up", GameObject.FindGameObjectWithTag("Player").transform, Color.red);
        UIManager.Instance.TimerPanel.SetActive(false);
        GameManager.Instance.Helping = false;
        GameManager.Instance.Bomb.SetActive(false);
        UIManager.Instance.SuitToggleButton.interactable = true;
        GameManager.Instance.MapFocus(null, false);
        GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialAttackParticle>().BombBlast();
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("Death");
        GameObject.FindGameObjectWithTag("Player").GetComponent<States>().Damage(GameObject.FindGameObjectWithTag("Player").GetComponent<States>().maxHealth,null);
        gameObject.SetActive(false);
    }

   

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // While in human form the player is only told to suit up; the panel opens only if no
            // other mission has set Helping.
            if (GameManager.Instance.isHuman){
                UIManager.Instance.POP_Text2("Suit UP to Start The Mission", GameObject.FindGameObjectWithTag("Player").transform, Color.white);
            }
            else if(!GameManager.Instance.Helping)
            {
                UIManager.Instance.MissionPanel.SetActive(true);
                // A listener is added on every entry; OnTriggerExit and MissionStartFunc each
                // remove all of them.
                UIManager.Instance.MissionStartButton.onClick.AddListener(MissionStartFunc);
                UIManager.Instance.MissionInfoTxt.text = MissionInfo;
            }else{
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
