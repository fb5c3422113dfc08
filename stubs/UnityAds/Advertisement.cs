// Stand-in for Unity Ads (UnityEngine.Advertisements): the ad service, which always has a video ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            // Always true, even before loading, unlike Unity Ads.
            return true;
        }

        public static void Load(string placementId)
        {
            Debug.Log("Advertisement.Load: " + placementId);
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            // Reports Finished at once; Unity Ads plays the video first.
            ShowResult result = ShowResult.Finished;
            Debug.Log("Advertisement.Show: " + (placementId ?? "video") + " " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
