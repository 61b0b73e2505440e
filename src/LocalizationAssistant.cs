/*
 * Parses the Localization resource as one JSON object in Awake and returns the string under a key;
 * an absent key throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationAssistant : MonoBehaviour
{
    public static LocalizationAssistant main;

    Dictionary<string, object> texts;

    void Awake()
    {
        main = this;
        texts = Facebook.MiniJSON.Json.Deserialize(Resources.Load<TextAsset>("Localization").text) as Dictionary<string, object>;
    }

    public string this[string key]
    {
        get { return (string)texts[key]; }
    }
}
