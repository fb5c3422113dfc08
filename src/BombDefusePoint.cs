/*
 * Defuse target that BombDefuse activates at mission start; its marker stays shown while active,
 * and the player touching it completes the parent mission.
 */
using UnityEngine;

public class BombDefusePoint : MonoBehaviour {

    BombDefuse Bomb;
	void Start () {
        // The parent BombDefuse is found once here and must exist before any trigger fires.
        Bomb = GetComponentInParent<BombDefuse>();
	}

    private void OnEnable()
    {
        GetComponent<MapMarker>().AlwaysShow();
    }

    private void OnDisable()
    {
        GetComponent<MapMarker>().NeedToHide();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player"){
            Bomb.MissionComplete();
            gameObject.SetActive(false);
        }

    }




}
