/*
 * Completes a small mission when the player enters its trigger. It can show the story object or
 * switch on the suit, then pays the reward, shows the completion panel, hides the marker and moves
 * the mission chain on.
 */
using UnityEngine;

public class StorySmallMissions : MonoBehaviour
{
    public bool Story;
    public bool Suit;
    public int MissionRewardAmount = 500;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (Story)
            {
                GameManager.Instance.Story.SetActive(true);
            }
            if (Suit)
            {
                UIManager.Instance.SuitToggleButton.gameObject.SetActive(true);
                GameManager.Instance.SuitUpToggle();
                UIManager.Instance.WebshootButton.SetActive(false);
            }
            StatesManager.Instance.Money(MissionRewardAmount);
            UIManager.Instance.MissionCompletePanel.SetActive(true);
            GetComponent<MapMarker>().NeedToHide();
            MissionManager.Instance.NextMission();
            // Only for an object tagged TutorialOnEnd while a TutorialManager exists; Currentnum
            // is saved after GamePlayTutorial has run.
            if (gameObject.tag == "TutorialOnEnd" && TutorialManager.Instance)
            {
                TutorialManager.Instance.GamePlayTutorial();
                PlayerPrefs.SetInt("Tutorial", TutorialManager.Instance.Currentnum);
            }
            // Deactivating last keeps the trigger from firing again.
            gameObject.SetActive(false);
        }
    }
}
