/*
 * Shows rewarded video ads through the UnityAdsHelper singleton and grants rewards. Each request
 * builds a new ShowOptions and sets its result callback, so the payout path depends on which
 * method was used. The money rewards are paid only inside their callbacks, and only when the
 * result is Finished; Skipped and Failed just log. The capsule refill does not wait for the ad at
 * all and happens on the same call that asks for the ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using TMPro;

public class AdsReward : MonoBehaviour
{
    /// <summary>
    /// The amount RewardedVideoMoney credits when the ad finishes; DoubleMoney is used instead by
    /// the double reward.
    /// </summary>
    public int RewardMoney=1000;

    public void RewardedVideoCapsules( )
    {
        ShowOptions newShowOptions = new ShowOptions();
        newShowOptions.resultCallback = RewardedVideoCapsulesCallBack;
        try
        {
            UnityAdsHelper.Instance.ShowAdRewrdedVideo(newShowOptions);
        }
        catch
        {
            print("Ad Error");
        }
       // Runs after the try/catch, so capsules are refilled whether showing the ad threw or not,
       // and whatever result the callback later receives.
       StatesManager.Instance.RefillCapusle();
    }
    /// <summary>
    /// Only logs each outcome; the capsule reward is not granted here.
    /// </summary>
    private void RewardedVideoCapsulesCallBack(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    public void RewardedVideoMoney()
    {
        ShowOptions newShowOptions = new ShowOptions();
        newShowOptions.resultCallback = RewardedVideoMoneyCallBack;
        // Unlike the capsule path there is no try/catch, so an exception from the helper reaches
        // the caller and no reward is given.
        UnityAdsHelper.Instance.ShowAdRewrdedVideo(newShowOptions);
    }
    private void RewardedVideoMoneyCallBack(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                StatesManager.Instance.Money(RewardMoney);
                Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    public void RewardedVideoMoneyDouble()
    {
        
        ShowOptions newShowOptions = new ShowOptions();
        newShowOptions.resultCallback = RewardedVideoMoneyDoubleCallBack;
        UnityAdsHelper.Instance.ShowAdRewrdedVideo(newShowOptions);
    }
    private void RewardedVideoMoneyDoubleCallBack(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Credits DoubleMoney, then every reward label shows twice that value, e.g.
                // DoubleMoney 500 credits 500 and displays "$1000".
                StatesManager.Instance.Money(GameManager.Instance.DoubleMoney);
                for (int a = 0; a < UIManager.Instance.RewardMoneytxt.Length; a++)
                {
                    UIManager.Instance.RewardMoneytxt[a].text = "$" + (GameManager.Instance.DoubleMoney * 2).ToString();
                }
                Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// Only turns the NoVideoPanel on; nothing in this class calls it or turns it off.
    /// </summary>
    public void NoVideoAvaialbelPanel()
    {
        UIManager.Instance.NoVideoPanel.SetActive(true);
    }
}
