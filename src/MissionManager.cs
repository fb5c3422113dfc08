/*
 * Drives story progression. The saved "Mission" PlayerPrefs value is the index of the next child
 * of StoryMissionParent and of its line in Dailogues. HelpButton switches between StoryMission,
 * which starts the next mission, and CurrentStoryMission, which reshows the active briefing.
 * Missions call NextMission when they finish, which rewires the button to StoryMission and
 * increments the saved index. The last Dailogues entry is kept for the closing message, so
 * Dailogues needs one more entry than there are mission children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;
    public GameObject StoryMissionParent;
    public TextMeshProUGUI Dailoge;
    public string[] Dailogues;
    bool CanSave;
    /// <summary>
    /// Index of the next mission to start. It is loaded from saved progress and incremented by
    /// StoryMission, so the active mission is num - 1.
    /// </summary>
    int num;
    [HideInInspector] public int current;
    void Awake()
    {
        if (Instance != null)
            Debug.Log("Multiple Instance");
        Instance = this;
    }
    void Start()
    {
        num = PlayerPrefs.GetInt("Mission");
        // When the saved index reaches the last dialogue entry, the story is done: other missions
        // unlock, and "Game" is set to 1, which ThugHunt reads to stop running as a story mission.
        if (num >= Dailogues.Length - 1)
        {
            GameManager.Instance.OtherMission.SetActive(true);
            UIManager.Instance.HelpButton.onClick.RemoveAllListeners();
            UIManager.Instance.HelpButton.onClick.AddListener(CurrentStoryMission);
            UIManager.Instance.HelpButton.GetComponent<Image>().sprite = UIManager.Instance.HelpButtonSprites[1];
            UIManager.Instance.HelpButton.GetComponent<Animator>().enabled = false;
            PlayerPrefs.SetInt("Game", 1);
        }
        else
        {
            // This first call only sets CanSave and does not increment the save. For example,
            // saved 3 leaves the save at 3, and HelpButton starts child 3, making num 4. When that
            // mission later calls NextMission, the save becomes 4.
            NextMission();
        }
        if (num >= 5)
        {
            // The suit toggle becomes available once five missions have been reached.
            UIManager.Instance.SuitToggleButton.gameObject.SetActive(true);
        }
    }
    public void StoryMission()
    {
        // When every child has been started, the closing message is shown instead.
        if (num == StoryMissionParent.transform.childCount)
        {
            StartCoroutine(LastMessage());
        }
        else
        {
            StoryMissionParent.transform.GetChild(num).transform.gameObject.SetActive(true);
            if (StoryMissionParent.transform.GetChild(num).transform.gameObject.tag == "TutorialOnStart")
            {
                if (TutorialManager.Instance)
                {
                    TutorialManager.Instance.GamePlayTutorial();
                }
            }
            GameManager.Instance.GoogleAnalytic(Dailogues[num] + " Mission Started");
            Dailoge.gameObject.SetActive(true);
            Dailoge.text = Dailogues[num];
            UIManager.Instance.StoryyMissionPanel.SetActive(true);
            UIManager.Instance.StoryMissionInfotxt.text = Dailogues[num];
            // The increment happens after the briefing is shown, so CurrentStoryMission reads num
            // - 1 for the active mission.
            num++;
            UIManager.Instance.HelpButton.onClick.RemoveAllListeners();
            UIManager.Instance.HelpButton.onClick.AddListener(CurrentStoryMission);
            UIManager.Instance.HelpButton.GetComponent<Image>().sprite = UIManager.Instance.HelpButtonSprites[1];
            UIManager.Instance.HelpButton.GetComponent<Animator>().enabled = false;
        }
    }

    public void CurrentStoryMission()
    {
        if (num == StoryMissionParent.transform.childCount)
        {
            // When num equals the child count, Dailogues[num] is the closing line. For example,
            // with four children and num 4, it shows Dailogues[4].
            current = num;
        }
        else
        {
            current = num - 1;
        }
        Dailoge.gameObject.SetActive(true);
        Dailoge.text = Dailogues[current];
        UIManager.Instance.StoryyMissionPanel.SetActive(true);
        UIManager.Instance.StoryMissionInfotxt.text = Dailogues[current];
    }
    public void NextMission()
    {
        UIManager.Instance.HelpButton.onClick.RemoveAllListeners();
        UIManager.Instance.HelpButton.onClick.AddListener(StoryMission);
        UIManager.Instance.HelpButton.GetComponent<Image>().sprite = UIManager.Instance.HelpButtonSprites[0];
        Dailoge.gameObject.SetActive(false);
        UIManager.Instance.HelpButton.GetComponent<Animator>().enabled = true;
        // CanSave is false only before the first call in a session, so loading progress in Start
        // does not count as a completed mission.
        if (CanSave)
        {
            PlayerPrefs.SetInt("Mission", PlayerPrefs.GetInt("Mission") + 1);
        }
        CanSave = true;
    }
    public void StallMission()
    {
        // Runs only while "Stall" is 1. It closes the active mission child, advances the story and
        // sets "Stall" to 2, so it takes effect once.
        if (PlayerPrefs.GetInt("Stall") == 1)
        {
            StoryMissionParent.transform.GetChild(num - 1).transform.gameObject.SetActive(false);
            NextMission();
            UIManager.Instance.MissionCompletePanel.SetActive(true);
            PlayerPrefs.SetInt("Stall", 2);
        }
    }
    IEnumerator LastMessage()
    {
        Dailoge.gameObject.SetActive(true);
        // Shows the closing line for ten seconds and leaves HelpButton replaying it through
        // CurrentStoryMission.
        Dailoge.text = Dailogues[Dailogues.Length - 1];
        UIManager.Instance.HelpButton.onClick.RemoveAllListeners();
        UIManager.Instance.HelpButton.onClick.AddListener(CurrentStoryMission);
        UIManager.Instance.HelpButton.GetComponent<Image>().sprite = UIManager.Instance.HelpButtonSprites[1];
        UIManager.Instance.HelpButton.GetComponent<Animator>().enabled = false;
        GameManager.Instance.OtherMission.SetActive(true);
        yield return new WaitForSeconds(10);
        Dailoge.gameObject.SetActive(false);

    }
}
