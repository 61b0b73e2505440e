/*
 * Plays a rewarded video to earn gems. It shows the loading panel, waits for the ad status to
 * change, and credits gems_watched_video gems only on a rewarded result. It then logs the outcome
 * and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WatchVideo : MonoBehaviour
{
    public void GetGems() {
        StartCoroutine(OnGetGems());
    }

    IEnumerator OnGetGems() {
        AnalyticsAssistantS.LogEvent("getgems", "start", null, null, true);
        UIAssistant.main.SetPanelVisible("Loading", true, false);

        AdsAssistantS.main.ShowRewardVideo();
        
        // Yielding on the nested coroutine holds this one until the ad reports a new status.
        yield return StartCoroutine(AdsAssistantS.main.WaitChangeStatus());

        if (AdsAssistantS.main.rewardStatus == AdsAssistantS.RewardStatus.REWARED) {
            ProfileAssistant.main.local_profile.gems += ProjectParameters.main.gems_watched_video;
            AnalyticsAssistantS.LogEvent("getgems_rewarded", "completed", null, null, true);
        } else {
            AnalyticsAssistantS.LogEvent("getgems_failed", AdsAssistantS.main.rewardStatus.ToString(), null, null, true);
        }
        UIAssistant.main.SetPanelVisible("Loading", false, false);
    }
}
