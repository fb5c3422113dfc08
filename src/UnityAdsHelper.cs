using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows AdsReward's rewarded videos through Unity Ads; with no video ready, the no-video panel
/// opens instead.
/// </summary>
public class UnityAdsHelper : MonoBehaviour
{
    public static UnityAdsHelper Instance;
    public string rewardedVideoZone = "rewardedVideo";

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The ad service calls options.resultCallback when the video ends.
    /// </summary>
    public void ShowAdRewrdedVideo(ShowOptions options)
    {
        if (Advertisement.IsReady(rewardedVideoZone))
        {
            Advertisement.Show(rewardedVideoZone, options);
        }
        else
        {
            UIManager.Instance.NoVideoPanel.SetActive(true);
        }
    }
}
