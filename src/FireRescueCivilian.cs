using UnityEngine;

/// <summary>
/// A civilian of a FireRescue mission. While the player is in its trigger it is
/// GameManager.FireCivilian and the rescue button shows; GameManager.Rescue then gives the player
/// a copy to carry and shows SafePoint. Bringing the copy within SafeRadius of SafePoint puts the
/// civilian down there and counts it for its mission.
/// </summary>
public class FireRescueCivilian : MonoBehaviour
{
    public GameObject SafePoint;
    public float SafeRadius = 3f;

    // On the carried copy: the civilian it was copied from.
    FireRescueCivilian Original;

    void Awake()
    {
        // GameManager.Rescue copies the civilian that is FireCivilian at that moment, so a copy
        // learns here which civilian it stands for.
        if (GameManager.Instance)
        {
            Original = GameManager.Instance.FireCivilian;
        }
    }

    void Update()
    {
        // Only the copy the player carries (GameManager.CarriedCivilian) looks for the safe point.
        if (!Original || GameManager.Instance.CarriedCivilian != gameObject)
        {
            return;
        }
        if (Vector3.Distance(GameManager.Instance.Player.transform.position, SafePoint.transform.position) <= SafeRadius)
        {
            Original.transform.position = SafePoint.transform.position;
            Original.gameObject.SetActive(true);
            SafePoint.SetActive(false);
            FindObjectOfType<ThirdPersonCharacterController>().CivilianPicked = false;
            Original.GetComponentInParent<FireRescue>().CivilianSaved();
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Not offered while the player already carries someone, nor once standing at the safe
        // point.
        if (other.tag == "Player" && !other.GetComponent<ThirdPersonCharacterController>().CivilianPicked
            && Vector3.Distance(transform.position, SafePoint.transform.position) > SafeRadius)
        {
            GameManager.Instance.FireCivilian = this;
            UIManager.Instance.RescueButton.gameObject.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && GameManager.Instance.FireCivilian == this)
        {
            GameManager.Instance.FireCivilian = null;
            UIManager.Instance.RescueButton.gameObject.SetActive(false);
        }
    }
}
