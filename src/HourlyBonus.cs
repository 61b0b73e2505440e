/*
 * Makes the hourly bonus button clickable and plays its idle animation once the stored reward time
 * has passed; until then it shows the timer text instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class HourlyBonus : MonoBehaviour {

    public Animation anim;
    public GameObject txtTimer;
    float lastTime;

    Button bnt;
    
    void Awake() {
        bnt = GetComponent<Button>();
    }

    void OnEnable() {
        var b = isEnabled();
        bnt.interactable = b;
        if (b) {
                anim.Play("GiftBox_Idle");
        }else {
            anim.Stop();
        }

        if (txtTimer) {
            txtTimer.SetActive(!b);
        }

    }

    private void Update() {
        if (lastTime + 1.0f > Time.unscaledTime) {
            return;
        }
        lastTime = Time.unscaledTime;
        // Re-runs the OnEnable check once per unscaled second, so the button unlocks without the
        // object being re-enabled.
        OnEnable();
    }

    bool isEnabled() {
        return ProfileAssistant.main.local_profile.hourly_reward < System.DateTime.Now;
    }

}
