/*
 * Caches its RectTransform and exposes a margin value; nothing else happens here.
 */
using UnityEngine;

public class IPhoneX : MonoBehaviour {
    RectTransform rect;
    public float margin = 50;

    void Awake() {
        rect = GetComponent<RectTransform>();
    }
}
