/*
 * Runs the race mode from the city: EnterRaceTrack fades out, loads the race scene additively and
 * orbits the camera around the grid, StartRace counts down and hands control to the cars,
 * RaceCompleteEvent pays the reward and shows the results, ResetRace reruns the same track, and
 * BackToCity unloads it and restores the city setup. State is shared through singletons: RaceCars
 * sets AnimationPos when the scene loads, PositionManager calls RaceCompleteEvent at the finish,
 * and Update moves the camera while RaceAnim or RaceComplete is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class RaceModeManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; a second instance logs a message and replaces the first.
    /// </summary>
    public static RaceModeManager Instance;
    /// <summary>
    /// While true, Update orbits the camera around AnimationPos.
    /// </summary>
    public bool RaceAnim;
    public int RewardMoney;
    public GameObject AnimationPos;
    public GameObject GamePlayPanel;
    public GameObject Map;
    public GameObject RaceTrackPanel;
    public GameObject RaceCompletePanel;
    public TextMeshProUGUI Timer;
    public AudioSource audio ;
    public AudioClip CitySound ;
    public AudioClip RaceSound ;
    public AudioClip CountDownSound ;
    public GameObject PositionPanel;
    public TextMeshProUGUI[] PositionText;
    /// <summary>
    /// While true, Update keeps the camera aimed at the player's car and RaceCompleteAnimation
    /// keeps moving it.
    /// </summary>
    public bool RaceComplete;
    public TutorialManager Tutorial ;
    public string RaceTrackName ="RaceTrack";
	/// <summary>
	/// Orbit speed in degrees per second.
	/// </summary>
	private float AnimateSpeed =50;
    private void Awake()
    {
        if (Instance != null)
        {
            Debug.Log("Multiple Instance");
        }
        Instance = this;
    }

 
    

    public void EnterRaceTrack()
    {
        GameManager.Instance.InRaceTrack =true;
        GameManager.Instance.Controller.ControlsCheck();
        GameManager.Instance.Cam.enabled =false;
        UIManager.Instance.HelpButton.gameObject.SetActive(false);
        StartCoroutine(RaceTrack());
        MissionManager.Instance.Dailoge.gameObject.SetActive(false);
        GamePlayPanel.SetActive(false);
        Map.SetActive(false);
        GameManager.Instance.Player.SetActive(false);
        GameManager.Instance.WrapEffect.gameObject.SetActive(false);
        GameManager.Instance.GoogleAnalytic("Enter RaceTrack");
		// The race view uses a far clip plane of 600; BackToCity sets it back to 250.
		Camera.main.farClipPlane=600;
		if(GameManager.Instance.isHuman){
			GameManager.Instance.SuitUpToggle();
		}
   
    }
    IEnumerator RaceTrack()
    {
        Fading.Instance.BeginFade(1);
        yield return new WaitForSeconds(1f);
        RaceTrackPanel.SetActive(true);
        audio.clip = RaceSound;
        audio.Play();
        RaceTrackPanel.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Additive, so the city scene stays loaded underneath the track.
        SceneManager.LoadScene(RaceTrackName, LoadSceneMode.Additive);
        // Gives the loaded scene time to run RaceCars.Awake and Start, which set RaceCars.Instance
        // and AnimationPos used just below.
        yield return new WaitForSeconds(1f);
        RaceAnim =true;
        // Starts the intro camera four units in front of the first grid car before Update begins
        // orbiting it.
        GameManager.Instance.Cam.transform.position = AnimationPos.transform.position+(AnimationPos.transform.forward*4);
        RaceCars.Instance.ShowPlayer();
        yield return new WaitForSeconds(0.5f);
        Fading.Instance.BeginFade(-1);
        yield return new WaitForSeconds(3f);
        UIManager.Instance.ModeAnimation();
    }
    public void BackToCity(){
        PositionManager.Instance.Race =false;
        RaceComplete=false;
        PositionPanel.SetActive(false);
        RaceCompletePanel.SetActive(false);
       Camera.main.farClipPlane=250;
        StartCoroutine(City());
    }
    IEnumerator City()
    {
        Fading.Instance.BeginFade(1);
        yield return new WaitForSeconds(1f);
        // Unloads only the additive track; the city scene stays loaded.
        SceneManager.UnloadSceneAsync(RaceTrackName);
        GameManager.Instance.Player.SetActive(true);
        UIManager.Instance.HelpButton.gameObject.SetActive(true);
        RaceAnim =false;

        // Puts the camera rig back at its city offsets after the race camera moved it.
        Camera.main.gameObject.transform.parent.transform.localPosition =new Vector3(0,2,0);
        Camera.main.gameObject.transform.localPosition =new Vector3(0,-0.5f,-3.5f);
        GameManager.Instance.Cam.enabled =true;
        GameManager.Instance.InRaceTrack =false;
        GameManager.Instance.Controller.ControlsCheck();
        GameManager.Instance.Cam.focus =false;
        Map.SetActive(true);
        audio.clip = CitySound;
        audio.Play();
        GameManager.Instance.Player.GetComponent<FieldOfView>().focus =false;
        RaceComplete=false;
        PositionPanel.SetActive(false);
        RaceCompletePanel.SetActive(false);
        UIManager.Instance.CarToPlayer(true);

        yield return new WaitForSeconds(0.5f);
        Fading.Instance.BeginFade(-1);
    }
    public void StartRace(bool anim){
        StartCoroutine(Race(anim));
    }
    IEnumerator Race(bool anim)
    {
        Timer.gameObject.SetActive(true);
        RaceTrackPanel.transform.GetChild(0).gameObject.SetActive(false);
        // Stops the orbit so the race camera can take over.
        RaceAnim = false;
        audio.PlayOneShot(CountDownSound);
        if(!anim){
             GameManager.Instance.Cam.GetComponent<RCC_Camera>().enabled =true;
        }
        // Uses the same 1-based Character index as RaceCars.PlayerSelect, so the camera follows
        // the car that becomes the player.
        GameManager.Instance.Cam.GetComponent<RCC_Camera>().SetPlayerCar(RaceCars.Instance.Cars[PlayerPrefs.GetInt("Character") - 1].gameObject);
        Timer.text = "3";
        yield return new WaitForSeconds(1f);
        Timer.text = "2";
        yield return new WaitForSeconds(1f);
        Timer.text = "1";
        yield return new WaitForSeconds(1f);
        // Three 1-second counts, then a 1-second pause with the Animator off, then the race text
        // for 1 second: about 5 seconds before the cars get control.
        Timer.GetComponent<Animator>().enabled =false;
        yield return new WaitForSeconds(1f);
        Timer.GetComponent<Animator>().enabled =true;
        Timer.text = "race..!!";
        yield return new WaitForSeconds(1f);
        Timer.gameObject.SetActive(false);
        GamePlayPanel.SetActive(true);
        UIManager.Instance.SuitToggleButton.interactable =false;
        UIManager.Instance.CarToPlayer(false);
        // PlayerSelect must run before RaceStart, because PositionManager.GetCars reads
        // RaceCars.Instance.Player.
        RaceCars.Instance.PlayerSelect();
        PositionPanel.SetActive(true);
        PositionManager.Instance.RaceStart();
        if(Tutorial.TutorialPanel.gameObject.activeSelf){
                        Tutorial.ArenaSkip();
        }
    }
    public void RaceCompleteEvent(){
        StatesManager.Instance.Money(RewardMoney);
        UIManager.Instance.CarControls.SetActive(false);
        RaceComplete=true;
        PositionPanel.SetActive(false);
        // Fills the results panel with the final order before the coroutine moves the camera.
        PositionManager.Instance.GivePosition(PositionText);
        GameManager.Instance.GoogleAnalytic("Race Complete");
        StartCoroutine(RaceCompleteAnimation());
         
    }
    IEnumerator RaceCompleteAnimation(){
        yield return new WaitForSeconds(1);
        GameManager.Instance.Cam.GetComponent<RCC_Camera>().enabled =false;
        // Places the camera 50 units ahead of the player plus 2 to 9 units on each axis (integer
        // Random.Range excludes 10); Update turns it toward the car.
        GameManager.Instance.Cam.transform.position =RaceCars.Instance.Player.transform.position +(RaceCars.Instance.Player.transform.forward*50)+(new Vector3(Random.Range(2,10),Random.Range(2,10),Random.Range(2,10)));
        RaceCompletePanel.SetActive(true);
        // Picks a new viewpoint every 2 seconds until ResetRace or BackToCity clears RaceComplete.
        while(RaceComplete){
            yield return new WaitForSeconds(2);
            GameManager.Instance.Cam.transform.position =RaceCars.Instance.Player.transform.position +(RaceCars.Instance.Player.transform.forward*50)+(new Vector3(Random.Range(2,10),Random.Range(2,10),Random.Range(2,10)));
        }
    }
    public void ResetRace(){
        RaceCompletePanel.SetActive(false);
        RaceComplete =false;
        // Cars go back to their recorded start poses and are held there until PlayerSelect
        // re-enables control.
        RaceCars.Instance.ResetCars();
       
        PositionManager.Instance.RaceStart();
       
        // Passing false enables RCC_Camera directly, since a rerun has no intro orbit.
        StartRace(false);
    }
    void Update()
    {
        if (RaceAnim)
        {
            GameManager.Instance.Cam.transform.RotateAround(AnimationPos.transform.position, Vector3.up, AnimateSpeed * Time.deltaTime);
            GameManager.Instance.Cam.transform.LookAt(AnimationPos.transform.position, Vector3.up);
        }
        if(RaceComplete){
              GameManager.Instance.Cam.transform.LookAt(RaceCars.Instance.Player.transform.position, Vector3.up);
        }
    }

    
}
