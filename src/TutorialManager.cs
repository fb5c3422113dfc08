/*
 * Runs a step-by-step tutorial in which each press of the tutorial button hides the previous
 * highlight and shows the next TutorialFocus object. The message text comes from Tutorial at the
 * same index, so Tutorial needs at least as many entries as TutorialFocus. Progress lives in the
 * PlayerPrefs key "Tutorial", and the tutorial starts only when that value is 0. In allInOne mode
 * GamePlayTutorial stays attached to the button and saves progress. In the other mode
 * GamePlayTutorialOthers advances one step and then detaches itself.
 */
using UnityEngine;
using TMPro;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only when isTutorial is true and allInOne is false; otherwise it remains whatever
    /// was last set.
    /// </summary>
    public static TutorialManager Instance;
    public bool isTutorial;
    public GameObject TutoialBlackPanel;
    public GameObject TutorialPanel;
    public GameObject[] TutorialFocus;
    public string[] Tutorial;
    public TextMeshProUGUI TutorialMsg;

    [HideInInspector]
    public int Currentnum = 0;
    [HideInInspector]
    public int TutorialNum = 0;
    public bool allInOne = true;
    public void Start()
    {
        if (isTutorial)
        {
            if(!allInOne)
            {
                Instance = this;
            }
            TutorialStart();
        }
        else
        {
            TutorialStart();
            // With isTutorial off, TutorialStart only marks a stored 0 as 1 so this is treated as
            // seen, then the component is disabled.
            enabled = false;
        }
    }
    private void TutorialStart()
    {
        Currentnum = PlayerPrefs.GetInt("Tutorial");
        // Any nonzero stored value, including the Length written by Skip, skips the tutorial
        // entirely.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            if (isTutorial)
            {
                GamePlayTutorial();
                if (allInOne)
                {
                    NextTutorialEventAllInOne();
                    GameManager.Instance.GoogleAnalytic("Tutorial");
                }
                else
                {
                    NextTutorialEvent();
                    UIManager.Instance.TutorialSkipButton.gameObject.SetActive(false);
                }
            }
            else
            {
                PlayerPrefs.SetInt("Tutorial", 1);
                GameManager.Instance.GoogleAnalytic("Tutorial Help");
            }
        }
    }
    public void GamePlayTutorial()
    {
        // Hides the focus shown by the previous call, since Currentnum was already advanced past
        // it.
        if (Currentnum != 0)
        {
            TutorialFocus[Currentnum - 1].SetActive(false);
        }
        // Reached one call after the last step, e.g. with 4 focus objects the fifth press closes
        // the panels and starts the story mission.
        if (Currentnum == TutorialFocus.Length )
        {
            TutorialPanel.SetActive(false);
            TutoialBlackPanel.SetActive(false);
            if (allInOne)
            {
                UIManager.Instance.DriveButton.gameObject.SetActive(false);
                UIManager.Instance.SuitToggleButton.gameObject.SetActive(false);
                UIManager.Instance.SwingButton.gameObject.SetActive(false);
                MissionManager.Instance.StoryMission();
            }
        }
        else
        {
            if(allInOne)
            PlayerPrefs.SetInt("Tutorial", Currentnum);
            TutorialPanel.SetActive(true);
            TutoialBlackPanel.SetActive(true);
            TutorialFocus[Currentnum].SetActive(true);
            TutorialFocus[Currentnum].transform.parent.gameObject.SetActive(true);

            TutorialMsg.text = Tutorial[Currentnum];
            Currentnum++;
        }
        // Counts every call, including the closing one, so it can end one higher than Currentnum.
        TutorialNum++;
    }
    public void Skip()
    {
        TutorialPanel.SetActive(false);
        TutoialBlackPanel.SetActive(false);
        if (allInOne)
        {
            UIManager.Instance.DriveButton.gameObject.SetActive(false);
            UIManager.Instance.SuitToggleButton.gameObject.SetActive(false);
            UIManager.Instance.SwingButton.gameObject.SetActive(false);
            MissionManager.Instance.StoryMission();
        }
        for (int a = 0; a < TutorialFocus.Length; a++)
        {
            TutorialFocus[a].SetActive(false);
        }
        // Storing a nonzero value stops TutorialStart from running the tutorial again.
        PlayerPrefs.SetInt("Tutorial", TutorialFocus.Length);
        GameManager.Instance.GoogleAnalytic("Tutorial Skip");
    }
    public void NextTutorialEventAllInOne()
    {
        // Start runs again on every return from the arena; the button keeps one listener.
        UIManager.Instance.TutorialButton.onClick.RemoveListener(GamePlayTutorial);
        UIManager.Instance.TutorialButton.onClick.AddListener(GamePlayTutorial);
    }
    public void NextTutorialEvent()
    {
        // Adds a one-shot listener; because GamePlayTutorialOthers removes it after one step, this
        // must be called again before each press.
        UIManager.Instance.TutorialButton.onClick.AddListener(GamePlayTutorialOthers);
    }
    public void GamePlayTutorialOthers()
    {
        if (Currentnum != 0)
        {
            TutorialFocus[Currentnum - 1].SetActive(false);
        }
        if (Currentnum == TutorialFocus.Length)
        {
            TutorialPanel.SetActive(false);
            TutoialBlackPanel.SetActive(false);
        }
        else
        {
            TutorialPanel.SetActive(true);
            TutoialBlackPanel.SetActive(true);
            TutorialFocus[Currentnum].SetActive(true);
            TutorialFocus[Currentnum].transform.parent.gameObject.SetActive(true);

            TutorialMsg.text = Tutorial[Currentnum];
            Currentnum++;
        }
        TutorialNum++;
        UIManager.Instance.TutorialButton.onClick.RemoveListener(GamePlayTutorialOthers);
    }
 public void ArenaSkip()
 {
     TutorialPanel.SetActive(false);
     TutoialBlackPanel.SetActive(false);
     for (int a = 0; a < TutorialFocus.Length; a++)
     {
         TutorialFocus[a].SetActive(false);
     }
     // Resetting both counters and the stored value to 0 makes the next TutorialStart begin from
     // the first step.
     Currentnum = 0;
     TutorialNum = 0;
     PlayerPrefs.SetInt("Tutorial", 0);
 }
}
