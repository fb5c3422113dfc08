using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Loads and shows a video ad on the loading screens (AutoDisableObjectAdCall), unless the player
/// bought ads off ("isAdsoff" 1).
/// </summary>
public class AdsHandler : MonoBehaviour
{
    public static AdsHandler Instance;
    public string videoZone = "video";

    void Awake()
    {
        Instance = this;
    }

    public void LoadAd()
    {
        if (PlayerPrefs.GetInt("isAdsoff") == 1)
        {
            return;
        }
        Advertisement.Load(videoZone);
        if (Advertisement.IsReady(videoZone))
        {
            Advertisement.Show(videoZone);
        }
    }
}
