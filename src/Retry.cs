/*
 * Shows a continue offer with a countdown: the gauge drains over delay seconds, and the GameOver
 * page opens when it runs out. Continue plays a rewarded video and, if the reward is granted,
 * refills the time and restarts play; Skip goes straight to GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Retry : MonoBehaviour {

    public Image imgHeart;
    public Image Guage;
    float leftTime;
    public float delay = 5;
    bool update = true;


    private void Start() {
        imgHeart.transform.localScale = Vector3.one;
        // SetLoops(-1) repeats the heartbeat punch indefinitely.
        imgHeart.transform.DOPunchScale(Vector3.one * 0.2f, 1, 1, 0.1f).SetLoops(-1);
    }

    void OnEnable () {
        leftTime = delay;
	}
	
	// Update is called once per frame
	void Update () {
        if (!update) return;
        
        Guage.fillAmount = leftTime/delay;
        // smoothDeltaTime evens out frame spikes. With delay 5, the gauge is at 0.5 after about
        // 2.5 seconds.
        leftTime -= Time.smoothDeltaTime;
        if (leftTime > 0) {
            return;
        }
        UIAssistant.main.ShowPage("GameOver");
	}

    public void Continue() {
        StartCoroutine(OnContinue());
    }

    IEnumerator OnContinue() {
        AnalyticsAssistantS.LogEvent("retry_start", "try", null, null, true);
        UIAssistant.main.SetPanelVisible("Loading", true, false);

        AdsAssistantS.main.ShowRewardVideo();

        // The countdown is paused while waiting for the ad, so it cannot open GameOver during
        // playback.
        update = false;
        yield return StartCoroutine(AdsAssistantS.main.WaitChangeStatus());
        update = true;

        if(AdsAssistantS.main.rewardStatus == AdsAssistantS.RewardStatus.REWARED) {
            SpawnBallAssist.main.bRewarded = true;
            SpawnBallAssist.main.FullTime();
            SpawnBallAssist.main.GameRestartInit();
            UIAssistant.main.ShowPage("GameUI");
            AnalyticsAssistantS.LogEvent("retry_rewarded", "completed", null, null, true);
        } else {
            AnalyticsAssistantS.LogEvent("retry_failed", AdsAssistantS.main.rewardStatus.ToString(), null, null, true);
        }

        // The loading panel is hidden whatever the ad result.
        UIAssistant.main.SetPanelVisible("Loading", false, false);

    }

    public void Skip() {
        UIAssistant.main.ShowPage("GameOver");
    }


}
