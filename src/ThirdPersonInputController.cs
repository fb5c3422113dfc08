using UnityEngine;

/// <summary>
/// Reads the player's axes and buttons each frame and drives ThirdPersonCharacterController and
/// Attack. The move is taken relative to the main camera on the ground plane.
/// </summary>
public class ThirdPersonInputController : MonoBehaviour
{
    /// <summary>
    /// Set by States at 0 stamina and cleared by StatesManager's refills; while true the player
    /// can neither attack nor swing.
    /// </summary>
    [HideInInspector] public bool Drained;

    ThirdPersonCharacterController m_Character;
    Attack attack;

    void Start()
    {
        m_Character = GetComponent<ThirdPersonCharacterController>();
        attack = GetComponent<Attack>();
    }

    void Update()
    {
        float v = Input.GetAxis("Vertical");
        float h = Input.GetAxis("Horizontal");
        Vector3 move;
        if (Camera.main)
        {
            Transform cam = Camera.main.transform;
            Vector3 camForward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
            Vector3 camRight = Vector3.Scale(cam.right, new Vector3(1, 0, 1)).normalized;
            move = v * camForward + h * camRight;
        }
        else
        {
            move = v * Vector3.forward + h * Vector3.right;
        }
        m_Character.Move(move, Input.GetButtonDown("Jump"));

        if (!Drained)
        {
            if (Input.GetButtonDown("Attack"))
            {
                attack.Combat();
            }
            if (Input.GetButtonDown("Swing"))
            {
                m_Character.Swing();
            }
        }
        if (Input.GetButtonDown("Web"))
        {
            m_Character.ShootWeb();
        }
    }

    /// <summary>
    /// Called when play starts and on entering the arena or the race track. There the swing and
    /// web buttons are hidden; in the city they follow the form, as SuitUpToggle sets them.
    /// </summary>
    public void ControlsCheck()
    {
        if (GameManager.Instance.InArena || GameManager.Instance.InRaceTrack)
        {
            UIManager.Instance.SwingButton.SetActive(false);
            UIManager.Instance.WebshootButton.SetActive(false);
        }
        else
        {
            UIManager.Instance.SwingButton.SetActive(!GameManager.Instance.isHuman);
            UIManager.Instance.WebshootButton.SetActive(!GameManager.Instance.isHuman && PlayerPrefs.GetInt("CanWebShoots") == 1);
        }
    }
}
