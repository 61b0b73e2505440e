/*
 * Shows the On or Off sound icon, treating sound as on if either music or effects are on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundOn : MonoBehaviour {
    public GameObject On;
    public GameObject Off;

    private void OnEnable() {
        var b = AudioAssistant.main.SfxVolume || AudioAssistant.main.MusicVolume;

        On.SetActive(b);
        Off.SetActive(!b);

    }

    public void Toggle() {
        var b = AudioAssistant.main.SfxVolume || AudioAssistant.main.MusicVolume;

        // If only one of the two is on, the state counts as on, so toggling turns both off.
        AudioAssistant.main.SetMusicOn(!b);
        AudioAssistant.main.SetSfxOn(!b);

        OnEnable();
    }

}
