/*
 * Drives a car's pickup zone. It hides the driver model unless the car starts controllable, runs
 * the gameplay tutorial on the player's first entry while PlayerPrefs "Car" is 0, and registers
 * the car with GameManager while the player stands in the trigger. It also knocks enemies back
 * when the car hits them at speed.
 */
using UnityEngine;
using TMPro;

public class CarHandler : MonoBehaviour {

    public RCC_CarControllerV3 Car;
    public GameObject Player;
    Rigidbody rigid;
    bool FirstTime = true;
	void Start () {
        Car = GetComponent<RCC_CarControllerV3>();
        // The first Animator among the children is taken as the seated driver model.
        if (GetComponentInChildren<Animator>()){
            Player = GetComponentInChildren<Animator>().gameObject;
        }

        if (Player){
            Player.SetActive(false);
        }
        rigid = GetComponent<Rigidbody>();
		if (Car.canControl && Player){
			Player.SetActive(true);
		}
	}

	private void OnDisable()
	{
		GetComponent<MapMarker>().NeedToHide();
	}

	private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player"){
            if ( PlayerPrefs.GetInt("Car") == 0 && FirstTime){
                // FirstTime is per instance, so each car offers the tutorial at most once while it
                // exists.
                FirstTime = false;
                if(TutorialManager.Instance){
                    TutorialManager.Instance.GamePlayTutorial();
                }
            }
        }else if(other.tag == "Enemy" && Car.canControl){
            // Speed above 5 units/s in rigidbody velocity, and a living enemy, are both needed.
            // Resetting the triggers keeps a queued hit or attack from overriding FlyingBack.
            if(rigid.velocity.magnitude > 5f && !other.GetComponent<States>().IsDead){ 
                other.GetComponent<Animator>().Play("FlyingBack");
                other.GetComponent<Animator>().ResetTrigger("Hit");
                other.GetComponent<Animator>().ResetTrigger("Attack");
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player" ){
            // Reassigned on every physics step while the player stays, so the nearest car entered
            // most recently owns the drive button.
            GameManager.Instance.CurrentCar = Car;
			GameManager.Instance.CarEnterPlayer = other.gameObject;
			UIManager.Instance.DriveButton.gameObject.SetActive(true);
        }
    }



    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player" ){
            // Clears whatever car is registered, even if the player has since stood in another
            // car's trigger.
            GameManager.Instance.CurrentCar = null;
			GameManager.Instance.CarEnterPlayer = null;
        	UIManager.Instance.DriveButton.gameObject.SetActive(false);
        }
    }

}
