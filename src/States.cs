using UnityEngine;

/// <summary>
/// Health and stamina of the player or of an enemy. Damage pops the amount over the character and
/// plays Hit; at 0 health it plays Death and reports the death to whoever waits for it.
/// </summary>
public class States : MonoBehaviour
{
    public bool Player;
    [HideInInspector] public bool IsDead;
    public int Health = 100, maxHealth = 100;
    public int Stamina = 100, maxStamina = 100;
    public int AttackStaminaDrain = 5;

    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// An enemy starts each activation (ThugHunt re-activates its thugs) with full health, alive.
    /// </summary>
    void OnEnable()
    {
        if (!Player)
        {
            Health = maxHealth;
            IsDead = false;
        }
    }

    void Start()
    {
        if (Player)
        {
            // Reads the maxima with the Inspector values as defaults and writes them back, so the
            // keys exist for StatesManager's upgrades to add to.
            int health = PlayerPrefs.GetInt("Health", maxHealth);
            PlayerPrefs.SetInt("Health", health);
            maxHealth = PlayerPrefs.GetInt("Health");
            int stamina = PlayerPrefs.GetInt("Stamina", maxStamina);
            PlayerPrefs.SetInt("Stamina", stamina);
            maxStamina = PlayerPrefs.GetInt("Stamina");

            Health = maxHealth;
            Stamina = maxStamina;
            UIManager.Instance.PlayerHealthBar.maxValue = maxHealth;
            UIManager.Instance.PlayerHealthBar.value = Health;
            UIManager.Instance.PlayerStaminaBar.maxValue = maxStamina;
            UIManager.Instance.PlayerStaminaBar.value = Stamina;
        }
    }

    /// <summary>
    /// StatesManager's refills give the player's Health back directly; a dead player so healed
    /// lives again.
    /// </summary>
    void Update()
    {
        if (IsDead && Health > 0)
        {
            IsDead = false;
        }
    }

    /// <summary>
    /// attacker may be null (BombDefuse's blast). Once health is 0 further hits do nothing, so a
    /// death is reported only once.
    /// </summary>
    public void Damage(int amount, Transform attacker)
    {
        if (Health <= 0)
        {
            return;
        }
        Health = Mathf.Max(Health - amount, 0);
        UIManager.Instance.POP_Text(amount.ToString(), transform, Player ? Color.red : Color.white);
        anim.SetTrigger("Hit");
        if (Player)
        {
            UIManager.Instance.PlayerHealthBar.value = Health;
        }
        else if (attacker && Health > 0)
        {
            // An enemy turns on whoever hit it.
            EnemyAI AI = GetComponent<EnemyAI>();
            if (AI)
            {
                AI.FollowPlayer(attacker);
            }
        }
        if (Health == 0)
        {
            Death();
        }
    }

    /// <summary>
    /// The player is dead at once; an enemy only 2.5 s later (GameManager.EnemyDeathAI), after its
    /// death animation.
    /// </summary>
    void Death()
    {
        anim.SetTrigger("Death");
        if (Player)
        {
            IsDead = true;
            if (GameManager.Instance.InArena)
            {
                ArenaModeManager.Instance.BattleReport(false);
            }
            else
            {
                // Run on GameManager so the restart goes on whatever happens to the player.
                GameManager.Instance.StartCoroutine(GameManager.Instance.RestartAuto());
            }
        }
        else
        {
            GameManager.Instance.EnemyDeathAI(this);
            EnemyAI AI = GetComponent<EnemyAI>();
            if (AI && AI.ArenaFighter)
            {
                ArenaModeManager.Instance.BattleReport(true);
            }
            // Thugs are children of their ThugHunt.
            ThugHunt Hunt = GetComponentInParent<ThugHunt>();
            if (Hunt)
            {
                Hunt.CheckThugsHunt();
            }
        }
    }

    /// <summary>
    /// Called for the player by AttackDamage. StatesManager's refills clear Tired and Drained.
    /// </summary>
    public void StaminaDrain(int amount)
    {
        // The store's unlimited stamina.
        if (PlayerPrefs.GetInt("UnlimitedStamina") == 1)
        {
            return;
        }
        Stamina = Mathf.Max(Stamina - amount, 0);
        UIManager.Instance.PlayerStaminaBar.value = Stamina;
        if (Stamina == 0)
        {
            anim.SetBool("Tired", true);
            GetComponent<ThirdPersonInputController>().Drained = true;
        }
    }
}
