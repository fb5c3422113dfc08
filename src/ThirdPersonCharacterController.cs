using UnityEngine;

/// <summary>
/// Moves the player's rigidbody as ThirdPersonInputController asks: walking, jumping, the double
/// jump, swinging and web shooting, each once learned through StatesManager.
/// </summary>
public class ThirdPersonCharacterController : MonoBehaviour
{
    [HideInInspector] public bool m_IsGrounded;
    public float m_JumpPower = 8f;
    public float m_AnimSpeedMultiplier = 1f;
    [HideInInspector] public bool CivilianPicked;

    const float MoveSpeed = 5f;
    const float TurnSpeed = 360f;
    const float GroundCheckDistance = 0.2f;

    Rigidbody m_Rigidbody;
    Animator m_Animator;
    bool CanDoubleJump, CanWebShoots;
    int SwingTier;
    bool DoubleJumped;
    int Swings;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        // Reads Speed with a default of 1 and writes it back, so StatesManager.UpdateSpeed adds
        // its 0.01 to 1 and not to 0.
        float speed = PlayerPrefs.GetFloat("Speed", 1f);
        PlayerPrefs.SetFloat("Speed", speed);
        m_AnimSpeedMultiplier = PlayerPrefs.GetFloat("Speed");
        SkillUnclock();
    }

    /// <summary>
    /// Called by StatesManager after each skill purchase.
    /// </summary>
    public void SkillUnclock()
    {
        CanDoubleJump = PlayerPrefs.GetInt("CanDoubleJump") == 1;
        CanWebShoots = PlayerPrefs.GetInt("CanWebShoots") == 1;
        SwingTier = PlayerPrefs.GetInt("Swinging");
    }

    void FixedUpdate()
    {
        // A short ray down from just above the feet; the player's own collider holds its origin
        // and is passed over. While rising after a jump the player is not grounded.
        m_IsGrounded = m_Rigidbody.velocity.y <= 0 && Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, 0.1f + GroundCheckDistance);
        m_Animator.SetBool("OnGround", m_IsGrounded);
        if (m_IsGrounded)
        {
            // Landing gives back the double jump and the swings.
            DoubleJumped = false;
            Swings = 0;
        }
    }

    /// <summary>
    /// move is a world direction of length up to 1. On the ground it sets the walking velocity; in
    /// the air the velocity is left to the jump or swing.
    /// </summary>
    public void Move(Vector3 move, bool jump)
    {
        if (move.magnitude > 1f)
        {
            move.Normalize();
        }
        Vector3 local = transform.InverseTransformDirection(move);
        float turn = Mathf.Atan2(local.x, local.z);
        m_Animator.SetFloat("Forward", local.z);
        m_Animator.SetFloat("Turn", turn);
        if (move != Vector3.zero)
        {
            transform.Rotate(0, Mathf.Clamp(turn * Mathf.Rad2Deg, -TurnSpeed * Time.deltaTime, TurnSpeed * Time.deltaTime), 0);
        }
        if (m_IsGrounded)
        {
            Vector3 walk = move * MoveSpeed * m_AnimSpeedMultiplier;
            m_Rigidbody.velocity = new Vector3(walk.x, m_Rigidbody.velocity.y, walk.z);
        }

        if (jump)
        {
            if (m_IsGrounded)
            {
                Jump();
            }
            else if (CanDoubleJump && !DoubleJumped)
            {
                DoubleJumped = true;
                Jump();
                GameManager.Instance.DoubleJumpEffect.Play();
            }
        }
    }

    void Jump()
    {
        m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower, m_Rigidbody.velocity.z);
        m_IsGrounded = false;
        m_Animator.SetBool("OnGround", false);
    }

    /// <summary>
    /// Hero form and in the air only. Tier n of "Swinging" allows n + 1 swings per air time; the
    /// last tier (StatesManager.SwingCost.Length) allows any number.
    /// </summary>
    public void Swing()
    {
        if (GameManager.Instance.isHuman || m_IsGrounded)
        {
            return;
        }
        if (SwingTier < StatesManager.Instance.SwingCost.Length && Swings > SwingTier)
        {
            return;
        }
        Swings++;
        m_Animator.SetTrigger("Swing");
        m_Rigidbody.velocity = (transform.forward + Vector3.up) * m_JumpPower;
    }

    /// <summary>
    /// Hero form once learned. The WebShoot state's behaviour throws the web.
    /// </summary>
    public void ShootWeb()
    {
        if (!GameManager.Instance.isHuman && CanWebShoots)
        {
            m_Animator.SetTrigger("WebShoot");
        }
    }
}
