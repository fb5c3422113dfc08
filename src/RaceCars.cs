/*
 * Holds the race cars found as children of this object, records their starting pose, and switches
 * one of them from AI to player control. Start first hands child 0 to RaceModeManager as the intro
 * camera target, then unparents every car and stores its position and rotation so ResetCars can
 * put the grid back for a rerun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceCars : MonoBehaviour
{
    public static RaceCars Instance;
    public RCC_CarControllerV3 Player;
    public RCC_CarControllerV3[] Cars;
    private Transform Pos;
    Vector3[] StartPosition;
    Quaternion[] StartRotation;
    private void Awake()
    {
        if (Instance != null)
        {
            Debug.Log("Multiple Instance");
        }
        Instance = this;
    }
    void Start()
    {
        // Must run before GetCars, which unparents the children that GetChild(0) reads.
        AnimatePosition();
        GetCars();
    }
    void GetCars()
    {
        Cars = new RCC_CarControllerV3[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Cars[i] = transform.GetChild(i).GetComponent<RCC_CarControllerV3>();
        }
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].transform.parent = null;
        }
        StartPosition = new Vector3[Cars.Length];
        StartRotation = new Quaternion[Cars.Length];
        for (int i = 0; i < Cars.Length; i++)
        {
            StartPosition[i] = Cars[i].transform.position;
            StartRotation[i] = Cars[i].transform.rotation;
        }
    }
    void AnimatePosition()
    {
        RaceModeManager.Instance.AnimationPos = this.transform.GetChild(0).gameObject;

    }
    public void ShowPlayer()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].GetComponent<CarHandler>().Player.SetActive(true);
        }
    }
    public void PlayerSelect()
    {
        // The stored Character value is 1-based, so 1 picks Cars[0]; RaceModeManager.Race uses the
        // same index for the camera target.
        Player = Cars[PlayerPrefs.GetInt("Character") - 1];
        Player.AIController = false;
        Player.GetComponent<RCC_AICarController>().enabled = false;
        for (int i = 0; i < Cars.Length; i++)
        {
            // Every car, AI ones included, is allowed to move only from here, after the countdown.
            Cars[i].canControl = true;
        }
        GameManager.Instance.CarsInputs.carController = Player;
        GameManager.Instance.CarsButton.carControllers[0] = Player;
        Player.maxspeed = 250;
    }
    public void Stop()
    {
        // After the finish the player's car is driven by AI again.
        Player.AIController = true;
        Player.GetComponent<RCC_AICarController>().enabled = true;
    }
    public void ResetCars()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].canControl = false;
            // Kinematic while teleporting, so physics does not act on the jump back to the start
            // pose.
            Cars[i].GetComponent<Rigidbody>().isKinematic =true;
            Cars[i].transform.position = StartPosition[i];
            Cars[i].transform.rotation = StartRotation[i];
             Cars[i].GetComponent<Rigidbody>().isKinematic =false;
            Cars[i].transform.parent = transform;
           
            // Calls PositionHandler.Start again and sets the AI back to the first waypoint, so
            // both begin the rerun from the grid.
            Cars[i].GetComponent<PositionHandler>().Start();
            Cars[i].GetComponent<RCC_AICarController>().currentWaypoint = 0;
            StartCoroutine(GravityOn(i));
        }
    }
    /// <summary>
    /// Zeroes the car's velocity every 0.2 s until PlayerSelect sets canControl, keeping it on its
    /// grid spot during the countdown.
    /// </summary>
    IEnumerator GravityOn(int i){
        while(!Cars[i].canControl){
            yield return new WaitForSeconds(0.2f);
             Cars[i].GetComponent<Rigidbody>().velocity =Vector3.zero;
        }
    }
    
}
