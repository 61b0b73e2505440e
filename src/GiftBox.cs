/*
 * Runs the gift box flow. OnEnable resets to the idle animation with only the open button shown.
 * OpenBox plays the opening animation, then reveals one random reward child. Claim grants that
 * reward, restarts the hourly timer and returns to the Title page; it relies on rewardIdx having
 * been set by the preceding open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftBox : MonoBehaviour {
    public Animation anim;
    private const string anim_idle = "GiftBox_Idle";
    private const string anim_open = "GiftBox_Open";
    public GameObject bntOpen;
    public GameObject bntClaim;
    public GameObject objParticle;

    public Transform rewards;
    int rewardIdx;

    private void OnEnable() {
        anim.gameObject.SetActive(true);
        anim.Play(anim_idle);
        bntOpen.SetActive(true);
        bntClaim.SetActive(false);
        objParticle.SetActive(false);
        rewards.gameObject.SetActive(false);
    }

    public void OpenBox() {
        StartCoroutine(OnOpenBox());
    }

    private IEnumerator OnOpenBox() {
        bntOpen.SetActive(false);
        anim.Play(anim_open);
        while (anim.IsPlaying(anim_open)) {
            yield return 0;
        }
        anim.gameObject.SetActive(false);
        bntClaim.SetActive(true);
        objParticle.SetActive(true);
        rewards.gameObject.SetActive(true);

        //random;
        rewardIdx = UnityEngine.Random.Range(0, rewards.childCount);
        for (var i = 0; i < rewards.childCount; i++) {
            rewards.GetChild(i).gameObject.SetActive(i == rewardIdx);
        }
    }

    public void Claim() {
        //get rewards.

        var _profile = ProfileAssistant.main.local_profile;
        switch (rewardIdx) {
            case 0:
                _profile.gems += 200;
                break;
            case 1:
                _profile.gems += 100;
                break;
            // Any index from 2 up is treated as a weapon ID: it is unlocked, applied to the
            // controller and saved as the equipped weapon.
            default:
                _profile.UnlockWID(rewardIdx);
                ControlAssistant.main.ChangeProjectile(rewardIdx);
                ProfileAssistant.main.local_profile.equip_w_id = rewardIdx;
                break;
        }

        var diff = new System.TimeSpan(ProjectParameters.main.hourlyreward_hour, 0, 0);
        ProfileAssistant.main.local_profile.hourly_reward = System.DateTime.Now + diff;
        // The notification delay is the same span in seconds, so 3 hours gives 10800.
        NotificationAssistant.main.SendNotification(NotiType.noti_hourly, (int)diff.TotalSeconds);
        AnalyticsAssistantS.LogEvent("reward", rewardIdx.ToString(), null, null, true);
        UIAssistant.main.ShowPage("Title");

    }



}
