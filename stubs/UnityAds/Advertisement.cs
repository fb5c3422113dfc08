// Stand-in for Unity Ads (UnityEngine.Advertisements): the ad service, which always has a video ready.
using System;
using UnityEngine;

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
        public string gamerSid;
    }

    public static class Advertisement
    {
        /// <summary>The result the next Show answers with; goes back to Finished once used.
        /// Tests set it to see a skipped or failed video.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }
        public static bool isSupported { get { return true; } }
        public static bool isShowing { get { return false; } }
        public static bool debugMode;
        public static string gameId { get; private set; }

        public static void Initialize(string gameId)
        {
            Initialize(gameId, false);
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Load(string placementId)
        {
            Debug.Log("Advertisement.Load: " + placementId);
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(ShowOptions showOptions)
        {
            Show(null, showOptions);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Debug.Log("Advertisement.Show: " + (placementId ?? "video") + " " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
