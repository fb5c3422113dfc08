/*
 * Holds the gameplay HUD, panels and shop widgets and exposes them through a static Instance,
 * which other scripts such as StatesManager use to write labels and toggle panels. It also pauses
 * and resumes play through the time scale and spawns floating text at world positions. It reloads
 * scenes behind a progress bar and switches the on-screen controls between on-foot and car.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one, which only gets a log
    /// message.
    /// </summary>
    public static UIManager Instance;

    public Slider PlayerHealthBar, PlayerStaminaBar, LoadingSlider;
    public Image StatesImage;

    public FloatingText PopUpText, PopUpText2;

    public TextMeshProUGUI MissionInfoTxt, LoadingText, TimerTxt, HealthCapsules, StaminaCapsules;
    public TextMeshProUGUI StoryMissionInfotxt, Moneytxt, PointstxtOnGameplay, Skintxt;
    public Button MissionStartButton, SuitToggleButton, HelpButton, RescueButton, DriveButton;
    public Button TutorialButton, TutorialSkipButton;
    public GameObject PausePanel, MissionCompletePanel, MissionPanel, StoryyMissionPanel, LoadingPanel, TimerPanel;
    public GameObject SwingButton, WebshootButton, UpdatedButtons, SpecialAttackButton, CapuslesPanel, BuyPanel, NoVideoPanel;

    public Sprite[] HelpButtonSprites;
    /// <summary>
    /// Kept as a field so the loading loop can poll the scene load started inside the coroutine.
    /// </summary>
    AsyncOperation operation;

    public TextMeshProUGUI Pointtxt, Speedtxt, Staminatxt, Healthtxt, Strenghttxt;

    public GameObject Jump, Attack, Swing, Web, Joystick, CarControls;
    public TextMeshProUGUI SwingHeadingTxt, SwingCostTxt;
    public GameObject MsgPanel;
    public GameObject DoubleJumpCashing, WebShootsCashing, SwingCashing;
    public Button DoubleJumpBuyButton, WebShootsBuyButton, SwingBuyButton;

    public Button SkinRightButton, SkinLeftButton, SkinBuyButton;
    public GameObject Lock, LockAnim;

    public GameObject CityButton, ArenaButton, RaceModeButton , ModeAnimationBtn;

    public GameObject IAP;
    /// <summary>
    /// StatesManager.Money writes the same reward amount into every element.
    /// </summary>
    public TextMeshProUGUI[] RewardMoneytxt;
    private void Awake()
    {
        if (Instance != null)
        {
            Debug.Log("Multiple Instance");
        }
        Instance = this;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Spawns a copy of the PopUpText prefab under this object, keeping local values because
    /// worldPositionStays is false. It then places the copy at the main camera's screen projection
    /// of the given world point and passes the text and colour on.
    /// </summary>
    public void POP_Text(string text, Transform location, Color color)
    {
        FloatingText PopUp = Instantiate(PopUpText);
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(location.position);
        PopUp.transform.SetParent(transform, false);
        PopUp.transform.position = screenPosition;
        PopUp.SetTextInfo(text, color);
    }
    /// <summary>
    /// Same as POP_Text, using the second popup prefab.
    /// </summary>
    public void POP_Text2(string text, Transform location, Color color)
    {
        FloatingText PopUp = Instantiate(PopUpText2);
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(location.position);
        PopUp.transform.SetParent(transform, false);
        PopUp.transform.position = screenPosition;
        PopUp.SetTextInfo(text, color);
    }
    public void ModeAnimation()
    {

    }
    public void PauseGame()
    {
        // Zero time scale halts scaled time. JumpForce also checks for a scale of exactly 1 before
        // pushing the player.
        Time.timeScale = 0;   
        // While transported, the mode-switch buttons are hidden from the pause menu; back in the
        // city they show again.
        if(GameManager.Instance.Transported)
        {
            CityButton.SetActive(false);
            ArenaButton.SetActive(false);
            RaceModeButton.SetActive(false);
        }
        else
        {
            CityButton.SetActive(true);
            ArenaButton.SetActive(true);
            RaceModeButton.SetActive(true);
        }
        PausePanel.SetActive(true);
    }
    public void ResumeGame()
    {
        Time.timeScale = 1;
        
        PausePanel.SetActive(false);
    }
    public void MissionComplete()
    {
        MissionCompletePanel.SetActive(true);
    }
    /// <summary>
    /// Loading also resets time scale to 1, so the order of these two lines does not matter.
    /// </summary>
    public void Restart()
    {
        StartCoroutine(Loading("GamePlay"));
        Time.timeScale = 1;
    }
    public void MainMenu()
    {
        StartCoroutine(Loading("MainMenu"));
        Time.timeScale = 1;
    }
    /// <summary>
    /// Shows the loading panel and then polls the load each frame, updating the slider and
    /// percentage text until it finishes.
    /// </summary>
    IEnumerator Loading(string scene)
    {
        LoadingPanel.SetActive(true);
        Time.timeScale = 1;
        if(scene == "GamePlay" && PlayerPrefs.GetInt("isAdsoff") == 0 && PlayerPrefs.GetInt("SpecialAdsOffer") == 1)
        {
          
        }
        else
        {
            // In every case except the GamePlay case guarded by the two ad preferences above, the
            // scene load starts here.
            operation = SceneManager.LoadSceneAsync(scene);
        }
        
        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 until the scene activates, so dividing by
            // 0.9 maps that range to 0 to 1. Example: 0.45 becomes 0.5 and shows "50%".
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            LoadingSlider.value = progress;
            LoadingText.text = (progress * 100f).ToString("f0") + "%";
            yield return null;
        }
    }
    /// <summary>
    /// True shows the on-foot controls and hides the car controls; false does the reverse. Swing
    /// and web shoot change only when the player is not in human form, and web shoot can show only
    /// after it has been learned.
    /// </summary>
    public void CarToPlayer(bool ActiveInactive)
    {
        Attack.SetActive(ActiveInactive);
        Jump.SetActive(ActiveInactive);
        if (!GameManager.Instance.isHuman)
        {
            Swing.SetActive(ActiveInactive);
            if (PlayerPrefs.GetInt("CanWebShoots") == 1)
            {
                WebshootButton.SetActive(ActiveInactive);
            }
            else
            {
                WebshootButton.SetActive(false);
            }
        }
        // The joystick object stays active. Only its images on three levels (root, first child and
        // that child's first child) are hidden and stop catching touches.
        Joystick.GetComponent<Image>().enabled = ActiveInactive;
        Joystick.GetComponent<Image>().raycastTarget = ActiveInactive;
        Joystick.transform.GetChild(0).GetComponent<Image>().enabled = ActiveInactive;
        Joystick.transform.GetChild(0).GetComponent<Image>().raycastTarget = ActiveInactive;
        Joystick.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().enabled = ActiveInactive;
        Joystick.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().raycastTarget = ActiveInactive;
        if (ActiveInactive)
        {
            CarControls.SetActive(false);
        }
        else
        {
            CarControls.SetActive(true);
        }
    }
}
