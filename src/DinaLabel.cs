/*
 * Fills a TextMeshPro label with either a fixed string or a localized one, then replaces
 * placeholders with live game values. A static table maps word names to delegates that read the
 * score, gems, booster time or hourly-bonus countdown, and the first label to wake fills it once.
 * Each mask ties a placeholder to a table entry. The label is rebuilt on enable and, if update is
 * set, at regular intervals.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


[RequireComponent(typeof(TextMeshProUGUI))]
public class DinaLabel : MonoBehaviour, INeedLocalization {

    public delegate string Word();

    public static bool initialized = false;
    public static Dictionary<string, Word> words = new Dictionary<string, Word>();
    private TextMeshProUGUI label;

    public bool localized;
    public string key;
    public string text;

    public bool update;
    public float delay = 0.2f;
    float lastTime;

    [System.Serializable]
    public class Mask {
        public string key = string.Empty;
        public string value = string.Empty;
        public Mask(string _key) {
            key = _key;
        }
    }

    public List<Mask> masks = new List<Mask>();

    static Word remainBoosterTime = () => {
        return SpawnBallAssist.main.boosterLeftTime.ToString("0.#");
    };
    static Word currentScore = () => {
        return SpawnBallAssist.main.score.ToString();
    };
    static Word bestScore = () => {
        return ProfileAssistant.main.local_profile.bestscore.ToString();
    };
    static Word currentGems = () => {
        return ProfileAssistant.main.local_profile.gems.ToString();
    };
    static Word nextHourlyBonusTimer = () => {
        // Formats the remaining time as hh:mm:ss, so 1h 5m 9s left gives 01:05:09. Once the bonus
        // is due it yields an empty string.
        var t = ProfileAssistant.main.local_profile.hourly_reward - System.DateTime.Now;
        if (t.TotalSeconds <= 0) return string.Empty;
        return string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
    };

    private void Awake() {
        if (!initialized) {
            Initialize();
        }
        label = GetComponent<TextMeshProUGUI>();

    }

    /// <summary>
    /// Uses Add, so a second call would throw on the duplicate keys; Awake avoids this through the
    /// initialized flag.
    /// </summary>
    public static void Initialize() {
        words.Add("RemainBoosterTime", remainBoosterTime);
        words.Add("CurrentScore", currentScore);
        words.Add("BestScore", bestScore);
        words.Add("CurrentGems", currentGems);
        words.Add("NextHourlyBonusTimer", nextHourlyBonusTimer);
        initialized = true;
    }

    private void OnEnable() {
        UpdateLabel();
    }
    
    // Update is called once per frame
    void Update(){
        if (!update) {
            return;
        }
        // Limits refreshes to one per delay seconds of unscaled time, so the label keeps updating
        // even when Time.timeScale is zero.
        if ((lastTime + delay) > Time.unscaledTime) {
            return;
        }
        lastTime = Time.unscaledTime;
        UpdateLabel();
    }

    private void UpdateLabel() {
        var t = GetText();
        for (var i = 0; i < masks.Count; i++) {
            // A mask with key "s" and value "CurrentScore" turns "Score {s}" into "Score 42" when
            // the score is 42. A value that is not in words throws.
            t = t.Replace("{" + masks[i].key + "}", words[masks[i].value]());
        }
        label.text = t;
    }

    public string GetText() {
        return localized ? LocalizationAssistant.main[key] : text;
    }

    public List<string> RequiredLocalizationKeys() {
        return new List<string>();
    }

}
