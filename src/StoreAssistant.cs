/*
 * Copies the purchasing module's target app store into a static field at Awake, defaulting to
 * Google Play.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreAssistant : MonoBehaviour
{
    public static StoreAssistant main;

    public static AppStore appStore = AppStore.GooglePlay;

    private void Awake()
    {
        main = this;
        appStore = StandardPurchasingModule.Instance().appStore;
    }
    
}
