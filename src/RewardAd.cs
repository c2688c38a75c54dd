/*
 * Shows Unity Ads videos and reports rewarded-ad outcomes to a RewardAdHandler. Awake publishes
 * the component as a static instance. A handler must be set through setCallback before
 * ShowRewardedAd runs, because both the not-ready path and HandleShowResult call it.
 * ShowRewardedAd only tells whether a show started, and the outcome arrives later in
 * HandleShowResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardAd : MonoBehaviour
{
    private bool success;
    public RewardAdHandler callback;
    public static RewardAd instance;
    public string zone = "rewardedVideoZone";
    public int secondsToWaitBetweenAds = 100;

    void Awake()
    {
        instance = this;
    }

    public void ShowAd()
    {
        Advertisement.Show();
    }

    public void setCallback(RewardAdHandler rewardAdCallback)
    {
        callback = rewardAdCallback;
    }

    public bool ShowRewardedAd()
    {
        if (Advertisement.IsReady(zone))
        {
            log("ready");
            ShowOptions options = new ShowOptions();
            // HandleShowResult receives the outcome once the ad ends, so success is reported there
            // and not by this method's return value.
            options.resultCallback = HandleShowResult;
            Advertisement.Show(zone, options);
            return true;
        }
        else
        {
            callback.rewardAdFailure("Ad not ready");
        }
        return false;
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad counts as success. Skipped and failed shows both go to
            // rewardAdFailure with their own reason.
            case ShowResult.Finished:
                log("The ad was successfully shown.");
                success = true;
                callback.rewardAdSuccess();
                break;
            case ShowResult.Skipped:
                log("The ad was skipped before reaching the end.");
                callback.rewardAdFailure("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                log("The ad failed to be shown.");
                callback.rewardAdFailure("The ad failed to be shown.");
                break;
        }
    }

    void log(string s)
    {
        print(s);
    }

    public bool adReady()
    {
        return Advertisement.IsReady();
    }

    public void reInit()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(Advertisement.gameId);
        }
    }
    // Use this for initialization
    void Start()
    {
        Advertisement.debugLevel = Advertisement.DebugLevel.Info;
        log(Advertisement.gameId.ToString());
    }
}
