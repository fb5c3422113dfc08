// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): logs each screen it is told of.
using UnityEngine;

public class GoogleAnalyticsV4
{
    /// <summary>Always available; the game never places an analytics object of its own.</summary>
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalytics screen: " + title);
    }
}
