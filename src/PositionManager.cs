/*
 * Ranks the race cars and drives the lap counter and the end-of-race check. RaceStart picks a lap
 * count, collects checkpoints from the scene and cars from RaceCars.Instance, then while Race
 * stays true LateUpdate re-sorts Car every frame and GivePosition writes that order to the panel
 * and watches the player's laps. A 2-second coroutine announces when the player reaches first
 * place. RaceStart must run after RaceCars has set its Player, because GetCars reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class PositionManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake; RaceModeManager reaches this component through it.
    /// </summary>
    public static PositionManager Instance;
    public PositionHandler[] Car;
    public PositionHandler Temp;
    public CheckPoints[] Checkpoints;
    public int TotalCheckPoints;
    public GameObject PositionPanelParent;
    public TextMeshProUGUI[] positionText;
    public TextMeshProUGUI lapstxt;
    public PositionHandler Player;
    public int TotalLaps = 4;
    /// <summary>
    /// Set once the player starts the last lap; the race can only end after this has been set.
    /// </summary>
    private bool FinalLap;
    public AudioClip FinalLapClip;
    public AudioClip FirstPositionClip;
    private AudioSource audio;
    /// <summary>
    /// True once the first-place announcement has played and the player has not been seen below
    /// first since.
    /// </summary>
    private bool Congrates;
    public bool Race = true;
    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }
    public void RaceStart(){
        // Integer Random.Range excludes the upper bound, so a race has 2 to 5 laps.
        TotalLaps =Random.Range(2,6);
        FinalLap =false;
        GetCheckPoints();
        GetCars();
        Race = true;
        // Checks every 2 seconds whether to announce first place; the loop ends once Race turns
        // false.
        StartCoroutine(PositionCongratesHandler(2));
    }
    public void GetCars()
    {
        // Car has the same length as RaceCars.Instance.Cars but PositionCheck reorders it in
        // place, so its indices are ranks, not car ids.
        Car = new PositionHandler[RaceCars.Instance.Cars.Length];
        for (int i = 0; i < Car.Length; i++)
        {
            Car[i] = RaceCars.Instance.Cars[i].GetComponent<PositionHandler>();
        }
        // One text per child of the panel, in child order; GivePosition needs at least as many
        // children as there are cars.
        positionText = new TextMeshProUGUI[PositionPanelParent.transform.childCount];
        for (int i = 0; i < positionText.Length; i++)
        {
            positionText[i] =PositionPanelParent.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
        }
        Player = RaceCars.Instance.Player.GetComponent<PositionHandler>();
    }
    public void GetCheckPoints()
    {
        // Child order under this named object sets the checkpoint indices that
        // PositionHandler.CheckPoints is looked up with.
        GameObject container = GameObject.Find("Waypoints Container");
        TotalCheckPoints = container.transform.childCount;
        Checkpoints = new CheckPoints[TotalCheckPoints];
        for (int i = 0; i < TotalCheckPoints; i++)
        {
            Checkpoints[i] = container.gameObject.transform.GetChild(i).GetComponent<CheckPoints>();
        }
    }
    IEnumerator PositionChecker(float delay)
    {
        while (Race)
        {
            yield return new WaitForSeconds(delay);
            PositionCheck();

        }
    }
    void LateUpdate()
    {
        
        if(Race){
            PositionCheck();
        }
    }
    IEnumerator PositionCongratesHandler(float delay)
    {
        while (Race)
        {
            yield return new WaitForSeconds(delay);
            PositionCongrates();
        }
    }
    /// <summary>
    /// Compares every ordered pair and swaps when Car[i] has more TotalPoints than Car[j], or equal
    /// points and a shorter distance to its current checkpoint; run over all pairs this moves the
    /// leader toward index 0, which GivePosition and PositionCongrates treat as first place.
    /// Example: A with 5 points, B with 7 at 10 m and C with 7 at 3 m end up ordered C, B, A.
    /// </summary>
    void PositionCheck()
    {
        for (int i = 0; i < Car.Length; i++)
        {
            for (int j = 0; j < Car.Length; j++)
            {
                int carTotalPoints_i = Car[i].TotalPoints;
                int carTotalPoints_j = Car[j].TotalPoints;
                // Car[i].CheckPoints must be a valid index into Checkpoints.
                float distance_i = Vector3.Distance(Car[i].gameObject.transform.position, Checkpoints[Car[i].CheckPoints].transform.position);
                float distance_j = Vector3.Distance(Car[j].gameObject.transform.position, Checkpoints[Car[j].CheckPoints].transform.position);
                if (carTotalPoints_i > carTotalPoints_j)
                {
                    Temp = Car[j];
                    Car[j] = Car[i];
                    Car[i] = Temp;
                }
                else if (carTotalPoints_i == carTotalPoints_j)
                {
                    if (distance_i < distance_j)
                    {
                        Temp = Car[j];
                        Car[j] = Car[i];
                        Car[i] = Temp;
                    }
                    else if (distance_i < distance_j)
                    {
                        Temp = Car[i];
                        Car[i] = Car[j];
                        Car[j] = Temp;
                    }
                }
            }
        }
        GivePosition();
    }
    void GivePosition()
    {
        for (int i = 0; i < Car.Length; i++)
        {
            positionText[i].text = Car[i].name;
        }
        // With TotalLaps 3, reaching lap 3 sets FinalLap below, and the race ends here only when
        // Laps becomes 4, so the final lap is driven in full.
        if(FinalLap && Player.Laps>TotalLaps){
            Race =false;
            // Tells the mode manager the race is over and hands the player's car back to AI
            // control.
            RaceModeManager.Instance.RaceCompleteEvent();
            RaceCars.Instance.Stop();
        }
        else
        {
            // Shows, for example, 2/3 while racing.
            lapstxt.text = Player.Laps+"/"+TotalLaps;
        }
        // FinalLap limits the announcement and its sound to a single play per race.
        if(Player.Laps==TotalLaps && !FinalLap){
            UIManager.Instance.POP_Text2("Final Lap",RaceCars.Instance.Player.transform,Color.white);
            audio.PlayOneShot(FinalLapClip);
            FinalLap =true;
            
        }
    }
    void PositionCongrates(){
         // Announces first place once; any check that finds the player at a lower rank clears
         // Congrates, so regaining the lead announces again.
         if(Car[0].gameObject == RaceCars.Instance.Player.gameObject && !Congrates){
            UIManager.Instance.POP_Text2("1st Positon",RaceCars.Instance.Player.transform,Color.white);
            audio.PlayOneShot(FirstPositionClip);
            Congrates =true;
        }
        else{
            for (int i = 1; i < Car.Length; i++)
            {
                if(Car[i].gameObject == RaceCars.Instance.Player.gameObject){
                    Congrates = false;
                }   
            }
        }


    }
    /// <summary>
    /// Fills a caller-supplied text array with the current order; RaceModeManager uses it for the
    /// results panel.
    /// </summary>
    public void GivePosition(TextMeshProUGUI[] text)
    {
        for (int i = 0; i < Car.Length; i++)
        {
            text[i].text = Car[i].name;
        }

    }
}
