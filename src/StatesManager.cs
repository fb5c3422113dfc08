/*
 * Keeps the player's progression in PlayerPrefs (points, money, capsule counts, stat upgrades and
 * learned skills) and mirrors each stored value into UIManager labels and onto the player's
 * components reached through GameManager. Start loads the bought swing tier and then pushes every
 * stored value to the UI, so UIManager.Instance and GameManager.Instance with its Player must
 * already exist by then. UI buttons call the upgrade and shop methods, which check stored money or
 * points, change the preferences and refresh the affected labels. Every money change goes through
 * Money, so rewards and spending share one path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class StatesManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins. A second instance only logs a
    /// message and replaces the first.
    /// </summary>
    public static StatesManager Instance;

    /// <summary>
    /// Amounts added to the stored Health, Stamina and Strength values by each upgrade.
    /// </summary>
    public int UpdatedHealth, UpdatedStamina, UpdatedStrenght;
    /// <summary>
    /// Added to both the health and the stamina capsule counts on each refill.
    /// </summary>
    public int RewardedCapsules;

    /// <summary>
    /// These starting values are overwritten in Start by CapsulesHandle, which reads the stored
    /// counts (default 0).
    /// </summary>
    int HealthCapsules = 5, StaminaCapsules = 5;
    public int DoubleJumpCost = 1000;
    public int WebShootCost = 5000;

    /// <summary>
    /// Parallel to SwingCost: entry i is the heading for the next swing tier after i tiers have
    /// been bought.
    /// </summary>
    public string[] SwingHeading = { "Swing 2 time", "Swing 3 Time", "Swing 4 Time", "Unlimited swing" };
    /// <summary>
    /// Price of each swing tier, indexed the same way as SwingHeading; its length is the number of
    /// tiers.
    /// </summary>
    public int[] SwingCost = { 1000, 2000, 3000, 4000 };
    /// <summary>
    /// Number of swing tiers bought, mirroring the "Swinging" preference for this session.
    /// </summary>
    int numOfSwing;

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
        // Must be loaded before SkillCheck, which indexes the swing arrays with it.
        numOfSwing = PlayerPrefs.GetInt("Swinging");
        // Adding zero changes nothing and only pushes the stored totals into their labels. A zero
        // amount also skips the reward branch in Money.
        PointsUpdate(0);
        Money(0);
        CapsulesHandle();
        UpdateStates();
        SkillCheck();
    }
    /// <summary>
    /// Read-add-write on the stored total, so a negative amount subtracts. Example: stored 3,
    /// PointsUpdate(2) gives 5 and shows "5".
    /// </summary>
    public void PointsUpdate(int amount)
    {
        PlayerPrefs.SetInt("Point", PlayerPrefs.GetInt("Point") + amount);
        UIManager.Instance.PointstxtOnGameplay.text = PlayerPrefs.GetInt("Point").ToString();
    }
    /// <summary>
    /// A positive amount counts as a reward: it fills every reward label, records the amount in
    /// GameManager.DoubleMoney and grants one point. Example: Money(500) adds 500, shows "$500" on
    /// the reward labels and raises points by 1. Purchases pass a negative amount and skip all of
    /// that.
    /// </summary>
    public void Money(int amount)
    {
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + amount);
        UIManager.Instance.Moneytxt.text = "$" + PlayerPrefs.GetInt("Money");
        if (amount > 0)
        {
            for (int i = 0; i < UIManager.Instance.RewardMoneytxt.Length; i++)
            {
                UIManager.Instance.RewardMoneytxt[i].text = "$" + amount.ToString();
            }
            GameManager.Instance.DoubleMoney = amount;
            PointsUpdate(1);
        }
        
    }
    /// <summary>
    /// Each count is read with default 0 and written back, so both keys exist afterwards. The
    /// fields and capsule labels are then set from them.
    /// </summary>
    public void CapsulesHandle()
    {
        int count = PlayerPrefs.GetInt("HealthCap", 0);
        PlayerPrefs.SetInt("HealthCap", count);
        HealthCapsules = count;

        count = PlayerPrefs.GetInt("StaminaCap", 0);
        PlayerPrefs.SetInt("StaminaCap", count);
        StaminaCapsules = count;
        UIManager.Instance.HealthCapsules.text = HealthCapsules.ToString();
        UIManager.Instance.StaminaCapsules.text = StaminaCapsules.ToString();
    }
    /// <summary>
    /// With no capsules left, opens the capsule panel and stops gameplay time; RefillCapusle later
    /// restores time scale 1. At full health it returns without spending a capsule. Otherwise it
    /// fills health to max, then spends and saves one capsule.
    /// </summary>
    public void RegainHealth()
    {
        if(HealthCapsules <= 0)
        {
            UIManager.Instance.CapuslesPanel.SetActive(true);
            GameManager.Instance.GamePlayTimeScale(0);
            return;
        }
        if (GameManager.Instance.Player.GetComponent<States>().Health == GameManager.Instance.Player.GetComponent<States>().maxHealth)
        {
            return;
        }
        GameManager.Instance.Player.GetComponent<States>().Health = GameManager.Instance.Player.GetComponent<States>().maxHealth;
        UIManager.Instance.PlayerHealthBar.value = GameManager.Instance.Player.GetComponent<States>().Health;
        HealthCapsules--;
        PlayerPrefs.SetInt("HealthCap", HealthCapsules);
        UIManager.Instance.HealthCapsules.text = HealthCapsules.ToString();
        GameManager.Instance.HealPlayer();
    }
    /// <summary>
    /// Same flow as RegainHealth. It also clears the Tired animator flag and the controller's
    /// Drained flag, so the drained state ends with the refill.
    /// </summary>
    public void RegainStamina()
    {
        if (StaminaCapsules <= 0)
        {
            UIManager.Instance.CapuslesPanel.SetActive(true);
            GameManager.Instance.GamePlayTimeScale(0);
            return;
        }
        if (GameManager.Instance.Player.GetComponent<States>().Stamina == GameManager.Instance.Player.GetComponent<States>().maxStamina)
        {
            return;
        }
        GameManager.Instance.Player.GetComponent<States>().Stamina = GameManager.Instance.Player.GetComponent<States>().maxStamina;
        GameManager.Instance.Player.GetComponent<Animator>().SetBool("Tired", false);
        GameManager.Instance.Player.GetComponent<ThirdPersonInputController>().Drained = false;
        UIManager.Instance.PlayerStaminaBar.value = GameManager.Instance.Player.GetComponent<States>().Stamina;
        StaminaCapsules--;
        PlayerPrefs.SetInt("StaminaCap", StaminaCapsules);
        UIManager.Instance.StaminaCapsules.text = StaminaCapsules.ToString();
        GameManager.Instance.HealPlayer();
    }
    /// <summary>
    /// Refreshes the stats panel. Upgrade buttons are enabled only while points are above 0, then
    /// any stat at its cap is hidden again.
    /// </summary>
    public void UpdateStates()
    {    
        UIManager.Instance.Pointtxt.text = PlayerPrefs.GetInt("Point").ToString();
        UIManager.Instance.Healthtxt.text = PlayerPrefs.GetInt("HealthCount").ToString();
        UIManager.Instance.Staminatxt.text = PlayerPrefs.GetInt("StaminaCount").ToString();
        UIManager.Instance.Strenghttxt.text = PlayerPrefs.GetInt("StrengthCount").ToString();
        UIManager.Instance.Speedtxt.text = PlayerPrefs.GetInt("SpeedCount").ToString();
        if (PlayerPrefs.GetInt("Point") <= 0)
        {
            ButtonCheckOnOff(false);
        }
        else { ButtonCheckOnOff(true); }
        // Keeps the gameplay points label in step with the stats panel.
        PointsUpdate(0);
        GameManager.Instance.Player.GetComponent<Animator>().ResetTrigger("Hit");
    }
    /// <summary>
    /// Adds UpdatedHealth to the stored maximum and sets current health, max health and both bar
    /// values to it. Example: stored 100 with UpdatedHealth 20 gives 120 for all four, HealthCount
    /// +1 and Point -1.
    /// </summary>
    public void UpdateHealth()
    {
        PlayerPrefs.SetInt("Health", PlayerPrefs.GetInt("Health") + UpdatedHealth);
        GameManager.Instance.Player.GetComponent<States>().Health = PlayerPrefs.GetInt("Health");
        GameManager.Instance.Player.GetComponent<States>().maxHealth = PlayerPrefs.GetInt("Health");
        UIManager.Instance.PlayerHealthBar.maxValue = PlayerPrefs.GetInt("Health");
        UIManager.Instance.PlayerHealthBar.value = PlayerPrefs.GetInt("Health");
        PlayerPrefs.SetInt("HealthCount", PlayerPrefs.GetInt("HealthCount") + 1);
        PlayerPrefs.SetInt("Point", PlayerPrefs.GetInt("Point") - 1);
        GameManager.Instance.GoogleAnalytic("Health Upgrade");
        // Called last so the buttons hide as soon as this upgrade spends the final point.
        UpdateStates();
    }
    /// <summary>
    /// Same pattern as UpdateHealth for stamina. It also clears Tired and Drained, because stamina
    /// is refilled to the new maximum.
    /// </summary>
    public void UpdateStamina()
    {
        PlayerPrefs.SetInt("Stamina", PlayerPrefs.GetInt("Stamina") + UpdatedStamina);
        GameManager.Instance.Player.GetComponent<States>().Stamina = PlayerPrefs.GetInt("Stamina");
        GameManager.Instance.Player.GetComponent<States>().maxStamina = PlayerPrefs.GetInt("Stamina");
        UIManager.Instance.PlayerStaminaBar.maxValue = PlayerPrefs.GetInt("Stamina");
        UIManager.Instance.PlayerStaminaBar.value = PlayerPrefs.GetInt("Stamina");
        GameManager.Instance.Player.GetComponent<Animator>().SetBool("Tired", false);
        PlayerPrefs.SetInt("StaminaCount", PlayerPrefs.GetInt("StaminaCount") + 1);
        PlayerPrefs.SetInt("Point", PlayerPrefs.GetInt("Point") - 1);
        GameManager.Instance.Player.GetComponent<ThirdPersonInputController>().Drained = false;
        GameManager.Instance.GoogleAnalytic("Stamina Upgrade");
        UpdateStates();
    }
    /// <summary>
    /// Raises the stored strength and sets the player's AttackValue to it. This upgrade changes no
    /// bar.
    /// </summary>
    public void UpdateStrength()
    {
        PlayerPrefs.SetInt("Strength", PlayerPrefs.GetInt("Strength") + UpdatedStrenght);
        GameManager.Instance.Player.GetComponent<Attack>().AttackValue = PlayerPrefs.GetInt("Strength");
        PlayerPrefs.SetInt("StrengthCount", PlayerPrefs.GetInt("StrengthCount") + 1);
        PlayerPrefs.SetInt("Point", PlayerPrefs.GetInt("Point") - 1);
        GameManager.Instance.GoogleAnalytic("Strenght Upgrade");
        UpdateStates();
    }
    /// <summary>
    /// Speed grows by a fixed 0.01 per upgrade and becomes the animation speed multiplier. Example:
    /// 1.00 becomes 1.01.
    /// </summary>
    public void UpdateSpeed()
    {
        PlayerPrefs.SetFloat("Speed", PlayerPrefs.GetFloat("Speed") + 0.01f);
        GameManager.Instance.Player.GetComponent<ThirdPersonCharacterController>().m_AnimSpeedMultiplier = PlayerPrefs.GetFloat("Speed");
        PlayerPrefs.SetInt("SpeedCount", PlayerPrefs.GetInt("SpeedCount") + 1);
        PlayerPrefs.SetInt("Point", PlayerPrefs.GetInt("Point") - 1);
        GameManager.Instance.GoogleAnalytic("Speed Upgrade");
        UpdateStates();
    }
    /// <summary>
    /// First sets every upgrade button to state, then hides the button of any stat upgraded 100 or
    /// more times. Hiding goes by child index: 0 speed, 1 stamina, 2 health, 3 strength, so the
    /// children of UpdatedButtons must stay in that order.
    /// </summary>
    void ButtonCheckOnOff(bool state)
    {
        for (int i = 0; i < UIManager.Instance.UpdatedButtons.transform.childCount; i++)
        {
            UIManager.Instance.UpdatedButtons.transform.GetChild(i).gameObject.SetActive(state);
        }
        if (PlayerPrefs.GetInt("SpeedCount") >= 100)
        {
            UIManager.Instance.UpdatedButtons.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("StaminaCount") >= 100)
        {
            UIManager.Instance.UpdatedButtons.transform.GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("HealthCount") >= 100)
        {
            UIManager.Instance.UpdatedButtons.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("StrengthCount") >= 100)
        {
            UIManager.Instance.UpdatedButtons.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Adds RewardedCapsules to both stored counts, reloads them through CapsulesHandle, closes the
    /// capsule panel and resumes time that RegainHealth or RegainStamina stopped.
    /// </summary>
    public void RefillCapusle()
    {
        PlayerPrefs.SetInt("HealthCap", PlayerPrefs.GetInt("HealthCap") + RewardedCapsules);
        PlayerPrefs.SetInt("StaminaCap", PlayerPrefs.GetInt("StaminaCap") + RewardedCapsules);
        CapsulesHandle();
        UIManager.Instance.CapuslesPanel.SetActive(false);
        GameManager.Instance.GamePlayTimeScale(1);
    }
    /// <summary>
    /// Costs 200. Capsules are granted before the charge. The buy panel closes whether or not the
    /// purchase went through.
    /// </summary>
    public void BuyCapsules()
    {
        if (PlayerPrefs.GetInt("Money") >= 200)
        {
            RefillCapusle();
            Money(-200);
        }
        UIManager.Instance.BuyPanel.SetActive(false);
    }
    /// <summary>
    /// Costs 100 and refills health and stamina directly, without using capsules. The panel closes
    /// either way.
    /// </summary>
    public void BuyRefill()
    {
        if (PlayerPrefs.GetInt("Money") >= 100)
        {
            GameManager.Instance.Player.GetComponent<States>().Health = GameManager.Instance.Player.GetComponent<States>().maxHealth;
            UIManager.Instance.PlayerHealthBar.value = GameManager.Instance.Player.GetComponent<States>().Health;
            GameManager.Instance.Player.GetComponent<States>().Stamina = GameManager.Instance.Player.GetComponent<States>().maxStamina;
            GameManager.Instance.Player.GetComponent<Animator>().SetBool("Tired", false);
            GameManager.Instance.Player.GetComponent<ThirdPersonInputController>().Drained = false;
            UIManager.Instance.PlayerStaminaBar.value = GameManager.Instance.Player.GetComponent<States>().Stamina;
            Money(-100);
        }
        UIManager.Instance.BuyPanel.SetActive(false);
    }
    /// <summary>
    /// Restores the shop buttons from saved flags at start: learned skills show green, disabled and
    /// "Learned". For swinging, a stored tier count equal to SwingCost.Length (4) means all tiers
    /// are learned. Otherwise the heading and price of the next tier show; example: Swinging 1
    /// shows "Swing 3 Time" and "$2000".
    /// </summary>
    void SkillCheck()
    {
        if (PlayerPrefs.GetInt("CanDoubleJump") == 1)
        {
            UIManager.Instance.DoubleJumpBuyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UIManager.Instance.DoubleJumpBuyButton.interactable = false;
            UIManager.Instance.DoubleJumpBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Learned";
            UIManager.Instance.DoubleJumpBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize = 12;
            UIManager.Instance.DoubleJumpCashing.SetActive(false);
        }
        if (PlayerPrefs.GetInt("CanWebShoots") == 1)
        {
            UIManager.Instance.WebShootsBuyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UIManager.Instance.WebShootsBuyButton.interactable = false;
            UIManager.Instance.WebShootsBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Learned";
            UIManager.Instance.WebShootsBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize = 12;
            UIManager.Instance.WebShootsCashing.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Swinging") == SwingCost.Length)
        {
            UIManager.Instance.SwingBuyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UIManager.Instance.SwingBuyButton.interactable = false;
            UIManager.Instance.SwingBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Learned";
            UIManager.Instance.SwingBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize = 12;
            UIManager.Instance.SwingCashing.SetActive(false);
            UIManager.Instance.SwingHeadingTxt.text = SwingHeading[SwingHeading.Length - 1];
        }
        else
        {
            UIManager.Instance.SwingHeadingTxt.text = SwingHeading[numOfSwing];
            UIManager.Instance.SwingCostTxt.text = "$" + SwingCost[numOfSwing].ToString();
        }
    }
    /// <summary>
    /// With enough money, marks the button learned, saves the flag, unlocks skills on the
    /// controller and charges DoubleJumpCost. Otherwise it opens the IAP panel.
    /// </summary>
    public void BuyDoubeJump()
    {
        if (PlayerPrefs.GetInt("Money") >= DoubleJumpCost)
        {
            UIManager.Instance.DoubleJumpBuyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UIManager.Instance.DoubleJumpBuyButton.interactable = false;
            UIManager.Instance.DoubleJumpBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Learned";
            UIManager.Instance.DoubleJumpBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize = 12;
            UIManager.Instance.DoubleJumpCashing.SetActive(false);
            UIManager.Instance.MsgPanel.SetActive(true);
            UIManager.Instance.MsgPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Congratulations Learned Double Jump";
            PlayerPrefs.SetInt("CanDoubleJump", 1);
            GameManager.Instance.Player.GetComponent<ThirdPersonCharacterController>().SkillUnclock();
            Money(-DoubleJumpCost);
        }
        else
        {
            UIManager.Instance.IAP.SetActive(true);
        }    
    }
    public void BuyWebShoots()
    {
        if (PlayerPrefs.GetInt("Money") >= WebShootCost)
        {
            UIManager.Instance.WebShootsBuyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            UIManager.Instance.WebShootsBuyButton.interactable = false;
            UIManager.Instance.WebShootsBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Learned";
            UIManager.Instance.WebShootsBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize = 12;
            UIManager.Instance.WebShootsCashing.SetActive(false);
            UIManager.Instance.MsgPanel.SetActive(true);
            UIManager.Instance.MsgPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Congratulations Learned Web Shoots";
            // The web shoot button appears only when the player is not in human form, matching the
            // rule in UIManager.CarToPlayer.
            if (!GameManager.Instance.isHuman)
                UIManager.Instance.WebshootButton.SetActive(true);
            PlayerPrefs.SetInt("CanWebShoots", 1);
            GameManager.Instance.Player.GetComponent<ThirdPersonCharacterController>().SkillUnclock();
            Money(-WebShootCost);
        }
        else
        {
            UIManager.Instance.IAP.SetActive(true);
        }
    }
    /// <summary>
    /// The price comes from the current tier.
    /// </summary>
    public void BuySwinging()
    {
        if (PlayerPrefs.GetInt("Money") >= SwingCost[numOfSwing])
        {
            UIManager.Instance.MsgPanel.SetActive(true);
            UIManager.Instance.MsgPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Congratulations Learned " + SwingHeading[numOfSwing];
            // The stored count rises first, and numOfSwing rises only after the charge, so the
            // message and the price both use the tier just bought. Example: tier 0 with 1500 money
            // shows "Swing 2 time", charges 1000 and then shows "Swing 3 Time" for "$2000".
            PlayerPrefs.SetInt("Swinging", PlayerPrefs.GetInt("Swinging") + 1);
            GameManager.Instance.Player.GetComponent<ThirdPersonCharacterController>().SkillUnclock();
            Money(-SwingCost[numOfSwing]);
            numOfSwing++;
            // After the fourth tier the stored count equals the array length, so the button is
            // locked instead of showing a next tier.
            if (PlayerPrefs.GetInt("Swinging") == SwingCost.Length)
            {
                UIManager.Instance.SwingBuyButton.GetComponent<UnityEngine.UI.Image>().color = Color.green;
                UIManager.Instance.SwingBuyButton.interactable = false;
                UIManager.Instance.SwingBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Learned";
                UIManager.Instance.SwingBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize = 12;
                UIManager.Instance.SwingCashing.SetActive(false);
            }
            else
            {
                UIManager.Instance.SwingHeadingTxt.text = SwingHeading[numOfSwing];
                UIManager.Instance.SwingCostTxt.text = "$" + SwingCost[numOfSwing].ToString();
            }
        }
        else{ UIManager.Instance.IAP.SetActive(true); }
    }
    
    /// <summary>
    /// Same restore as BuyRefill, with no money check or charge and no panel change.
    /// </summary>
    public void RefillCheat()
    {
        GameManager.Instance.Player.GetComponent<States>().Health = GameManager.Instance.Player.GetComponent<States>().maxHealth;
        UIManager.Instance.PlayerHealthBar.value = GameManager.Instance.Player.GetComponent<States>().Health;
        GameManager.Instance.Player.GetComponent<States>().Stamina = GameManager.Instance.Player.GetComponent<States>().maxStamina;
        GameManager.Instance.Player.GetComponent<Animator>().SetBool("Tired", false);
        GameManager.Instance.Player.GetComponent<ThirdPersonInputController>().Drained = false;
        UIManager.Instance.PlayerStaminaBar.value = GameManager.Instance.Player.GetComponent<States>().Stamina;
    }
    /// <summary>
    /// Stores 1 under the UnlimitedStamina key and changes nothing else.
    /// </summary>
    public void UnlimitedStamina()
    {
        PlayerPrefs.SetInt("UnlimitedStamina", 1);
    }

}
