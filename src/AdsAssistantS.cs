/*
 * Tracks the result of one rewarded video through the ad library's completed and skipped events.
 * ShowRewardVideo sets the status to WAITING, an event later moves it to REWARED or SKIPPED, and a
 * caller can yield on WaitChangeStatus until that happens.
 */
using System.Collections;
using EasyMobile;
using UnityEngine;

public class AdsAssistantS : MonoBehaviour
{
    public enum RewardStatus
    {
        NONE,
        WAITING,
        REWARED,
        SKIPPED,
    }

    public static AdsAssistantS main;

    public RewardStatus rewardStatus = RewardStatus.NONE;
    int interstitialCount;

    void Awake()
    {
        main = this;
        // These handlers are removed in OnDestroy, so a destroyed instance stops receiving the
        // events.
        Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
        Advertising.RewardedAdSkipped += OnRewardedAdSkipped;
    }

    void OnDestroy()
    {
        Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
        Advertising.RewardedAdSkipped -= OnRewardedAdSkipped;
    }

    void OnRewardedAdCompleted()
    {
        rewardStatus = RewardStatus.REWARED;
    }

    void OnRewardedAdSkipped()
    {
        rewardStatus = RewardStatus.SKIPPED;
    }

    public void ShowRewardVideo()
    {
        // WAITING is set before the ad is asked for, so an event raised during the call is not
        // overwritten.
        rewardStatus = RewardStatus.WAITING;
        Advertising.ShowRewardedAd();
    }

    /// <summary>
    /// Ends when the video's outcome is known.
    /// </summary>
    public IEnumerator WaitChangeStatus()
    {
        // Ends at once if no video was started, since the status is then not WAITING.
        while (rewardStatus == RewardStatus.WAITING)
            yield return null;
    }

    /// <summary>
    /// Shows one interstitial in every count_interstitial calls.
    /// </summary>
    public void ShowInterstitial()
    {
        interstitialCount++;
        // With count_interstitial 3, the ad shows on the 3rd, 6th and 9th call.
        if (interstitialCount % ProjectParameters.main.count_interstitial == 0)
            Advertising.ShowInterstitialAd();
    }
}
