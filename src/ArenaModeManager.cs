using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.SceneManagement; 
using TMPro;

/// <summary>
/// Runs the arena flow: fade in, intro camera orbit, one spawned opponent, countdown, fight,
/// report, then retry or return to the city.
/// </summary>
public class ArenaModeManager : MonoBehaviour
{

    public static ArenaModeManager Instance;
    public Vector3 ArenaPlayerPosition;
    public bool ArenaAnim;
    float AnimateSpeed = 50; // Rotation speed around the object
    public int RewardMoney;

    public GameObject ArenaGround;                   // Target object for orbital animation
    public GameObject BattleArenaPanel;              // UI for enter battle camera motion
    public string ArenaName = "Arena";               // Takes Arena scene name
    public GameObject GamePlayPanel;                 // Gameplay UI panel
    public GameObject BattleCompletePanel;           // Win and lose stats panel
    public EnemyAI AI;                               // Takes EnemyAI object for Instantiate
    public Vector3 enemySpawnPosition;               // Spawn Position for Arena enemy
    EnemyAI Enemy;                                   // Holds the spwaned enemy object

    public TextMeshProUGUI Timer;                    // Timer before fight start
    public TextMeshProUGUI BattleReporttxt;          // Win and loose text in Battle complete panel
    public AudioSource audio;                        // Framework audio source
    public AudioClip CitySound;                      // Play city bg sound
    public AudioClip ArenaSound;                    // Play arena bg sound
    public AudioClip CountDownSound;                 // Play count down before fight sound
    public GameObject Map;                           // Inactive the Map while in battle mode
    public TutorialManager Tutorial;                 // takes tutorialmanager class object


    void Awake ()
    {
        if (Instance != null)
        {
            Debug.Log ("Multiple Instance");
        }
        // The last instance to wake becomes Instance; an earlier one is only logged, not
        // destroyed.
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        GameManager.Instance.InArena = false; // set false when not in arena mode
    }

    //at the time of player entering arena mode
    public void EnterArena ()
    {
        GameManager.Instance.InArena = true;
        GameManager.Instance.Controller.ControlsCheck ();
        // The camera controller is switched off so Update's orbit alone moves the camera while
        // ArenaAnim is true.
        GameManager.Instance.Cam.enabled = false;              // Start Camera animation for arena entertainment 
        UIManager.Instance.HelpButton.gameObject.SetActive (false);
        StartCoroutine (Arena ());
        MissionManager.Instance.Dailoge.gameObject.SetActive (false);
        GamePlayPanel.SetActive (false);
        Map.SetActive (false);
        GameManager.Instance.GoogleAnalytic ("Enter Arena Battle");  // Store data on google analytic
    }

    // Insatntiate Enemy AI from prefab
    void EnemySpawn (bool anim)
    {
        // The opponent spawns turned 180 degrees about Y.
        Enemy = Instantiate (AI, enemySpawnPosition, Quaternion.Euler (new Vector3 (0, 180, 0)));
        Destroy (Enemy.GetComponent<MapMarker> ());
        // Stays off until the countdown ends in Fight, so the opponent cannot react during the
        // intro.
        Enemy.GetComponent<FieldOfView> ().enabled = false;  // disable npc field of view
        Enemy.Unfollow ();
        // The enemy and its NavMeshAgent stay disabled while ArenaFighter and isHuman are set, and
        // are re-enabled below.
        Enemy.enabled = false;
        Enemy.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
        Enemy.ArenaFighter = true;   // Enemy is Arena fighter

        //randomly generae AI is human
        int random = Random.Range (0, 10);
        // Rolls of 3 or 6 clear isHuman; any other roll keeps the prefab's value.
        if (random == 3 || random == 6 || random == 10)
        {
            Enemy.isHuman = false;
        }
        Enemy.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = true;

        Enemy.enabled = true;

        //Start boss animation if Arena anim true else false
        if (anim)
        {
            Enemy.gameObject.AddComponent<BossAnimation> ();
        }


    }

    // Coroutine for Arena mode entering - UI , Animation , Player Placement
    IEnumerator Arena ()
    {

        // Fade fully out first so the camera jump, scene load and player move are hidden. The 1
        // second wait covers the fade.
        Fading.Instance.BeginFade (1);
        yield return new WaitForSeconds (1);
        ArenaAnim = true;
        // The orbit starts 3 units in front of ArenaGround.
        GameManager.Instance.Cam.transform.position = ArenaGround.transform.position + ArenaGround.transform.forward * 3;
        BattleArenaPanel.SetActive (true);
        audio.clip = ArenaSound;
        audio.Play ();
        BattleArenaPanel.transform.GetChild (0).gameObject.SetActive (true);// mode enter info panel
        yield return new WaitForSeconds (1);
        // The additive load keeps the city and player loaded. City unloads the arena by this same
        // name.
        SceneManager.LoadScene (ArenaName, LoadSceneMode.Additive);

        GameManager.Instance.Player.transform.position = ArenaPlayerPosition; // player placed
        GameManager.Instance.Player.transform.rotation = Quaternion.Euler (Vector3.zero);
        yield return new WaitForSeconds (0.5f);
        Fading.Instance.BeginFade (-1);
        // anim is false on first entry, so no BossAnimation is added. Retry passes true.
        EnemySpawn (false);   // spawn arena Enemy
        yield return new WaitForSeconds (3);

        UIManager.Instance.ModeAnimation (); // Mode introduction animation
    }

    // Called when back to city button clicked
    public void BackToCity ()
    {
        BattleCompletePanel.SetActive (false);
        StartCoroutine (City ());  // starts city mode
    }

    // For active Gameplay UI panel, enable camera, return player in city
    IEnumerator City ()
    {

        Fading.Instance.BeginFade (1);
        yield return new WaitForSeconds (1);
        // Must name the same scene loaded in Arena, or the arena stays loaded.
        SceneManager.UnloadSceneAsync (ArenaName);   // unload arena scene
        // The player always returns to a fixed point 10 units above the world origin.
        GameManager.Instance.Player.transform.position = new Vector3 (0, 10, 0);
        GameManager.Instance.Player.transform.rotation = Quaternion.Euler (Vector3.zero);
        UIManager.Instance.HelpButton.gameObject.SetActive (true);
        ArenaAnim = false;

        GameManager.Instance.Cam.enabled = true;
        GameManager.Instance.InArena = false;
        GameManager.Instance.Controller.ControlsCheck ();
        GameManager.Instance.Cam.focus = false;
        Map.SetActive (true);
        audio.clip = CitySound;
        audio.Play ();
        GameManager.Instance.Player.GetComponent<FieldOfView> ().focus = false; // camera focus player in general mode
        // Unity's null check also catches an enemy that was already destroyed.
        if (Enemy)
        {
            Destroy (Enemy.gameObject);
        }
        // Calling Start directly re-runs the tutorial's setup on every return.
        Tutorial.Start (); // starts Tutorial
        BattleCompletePanel.SetActive (false);

        yield return new WaitForSeconds (0.5f);
        Fading.Instance.BeginFade (-1);
    }

    // This function is called when game over, enable battle report panle and disable all UI panels
    public void BattleReport (bool win)
    {
        StartCoroutine (BattleReportFinal (win)); // starts coroutine battle report display
    }

    // Freeze camera, display victory or lose UI in battle Report panel
    IEnumerator BattleReportFinal (bool win)
    {

        // Waits 2 seconds before the report, so the fight's end stays visible.
        yield return new WaitForSeconds (2);

        if (win)
        {
            BattleReporttxt.text = "You Win";
            // A win pays RewardMoney; a loss always pays a fixed 10.
            StatesManager.Instance.Money (RewardMoney); //add money as reward
            GameManager.Instance.GoogleAnalytic ("Arena Battle Win");
        }
        else
        {
            BattleReporttxt.text = "You Loose";
            StatesManager.Instance.Money (10);
        }

        BattleCompletePanel.SetActive (true);
        // Restarts the orbit behind the report panel, with the camera reset to the same start
        // point as the intro.
        ArenaAnim = true;
        GameManager.Instance.Cam.enabled = false;
        GameManager.Instance.Cam.transform.position = ArenaGround.transform.position + ArenaGround.transform.forward * 3;
    }

    //Player Retry the fight
    public void Retry ()
    {
        GamePlayPanel.SetActive (false);
        BattleCompletePanel.SetActive (false);
        GameManager.Instance.Player.transform.position = ArenaPlayerPosition;
        GameManager.Instance.Player.transform.rotation = Quaternion.Euler (Vector3.zero);
        // The opponent that won is removed before the next one is spawned.
        if (Enemy)
        {
            Destroy (Enemy.gameObject);
        }
        EnemySpawn (true);
        // anim true keeps the camera controller off through the countdown (see Fight).
        StartFight (true);
    }

    // Starts Coroutine to start Fight in Arena
    public void StartFight (bool anim)
    {
        StartCoroutine (Fight (anim));
    }


    // Player Cannot Move Counting effect before start fight
    // When counts end game play starts
    IEnumerator Fight (bool anim)
    {
        Timer.gameObject.SetActive (true);
        BattleArenaPanel.transform.GetChild (0).gameObject.SetActive (false);// Mode enter info panel
        ArenaAnim = false; // After coroutine is called battle start , false arena animation

        audio.PlayOneShot (CountDownSound); // Play count down sound
        // Only a first entry hands the camera back here; on retry it stays disabled.
        if (!anim)
        {
            GameManager.Instance.Cam.enabled = true;
        }
        // The countdown shows 3, 2 and 1 for 1 second each, then 1 second with the Animator off,
        // then "Fight..!!" for 1 second: 5 seconds before controls return.
        Timer.text = "3";
        yield return new WaitForSeconds (1);
        Timer.text = "2";
        yield return new WaitForSeconds (1);
        Timer.text = "1";
        yield return new WaitForSeconds (1); // Count down 
        Timer.GetComponent<Animator> ().enabled = false;
        yield return new WaitForSeconds (1);
        Timer.GetComponent<Animator> ().enabled = true;
        Timer.text = "Fight..!!";   // Fight out 
        yield return new WaitForSeconds (1);
        Timer.gameObject.SetActive (false);
        GamePlayPanel.SetActive (true);

        // The opponent starts detecting and leaves its calm state only now.
        Enemy.GetComponent<FieldOfView> ().enabled = true; // enabled field of view of npc
        Enemy.Calm = false;// Disable Calm state  

        // data to Tutorial Manager and display collecting Quest
        if (Tutorial.TutorialPanel.gameObject.activeSelf) {
            Tutorial.ArenaSkip();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (ArenaAnim)
        {
            // At 50 degrees per second, one full orbit takes about 7.2 seconds.
            GameManager.Instance.Cam.transform.RotateAround (ArenaGround.transform.position, Vector3.up, AnimateSpeed * Time.deltaTime);// Orbital swerve around object
            GameManager.Instance.Cam.transform.LookAt (ArenaGround.transform.position, Vector3.up);
        }

    }
}
