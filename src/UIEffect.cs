/*
 * Holds a static reference to the UI effect layer and punches the gems and watch-ad icons together
 * to signal that the player lacks gems.
 */
using UnityEngine;
using DG.Tweening;

public class UIEffect : MonoBehaviour
{
    public static UIEffect main;
    public Transform transGems;
    public Transform transWatchAd;

    bool gemalerting;
    void Awake()
    {
        main = this;
    }

    public void AlertLackGems() {
        // Ignores calls while a punch is running. When the sequence completes, the flag clears and
        // both scales snap back to one.
        if (gemalerting) return;
        gemalerting = true;

        transWatchAd.transform.localScale = Vector3.one;
        transGems.transform.localScale = Vector3.one;

        Sequence s = DOTween.Sequence();
        s.Append(transWatchAd.transform.DOPunchScale(Vector3.one * 0.3f, 1, 1, 0.1f))
            .Join(transGems.transform.DOPunchScale(Vector3.one * 0.3f, 1, 1, 0.1f)) ;
        s.OnComplete(() => {
            transWatchAd.transform.localScale = Vector3.one;
            transGems.transform.localScale = Vector3.one;
            gemalerting = false;
        });
    }

}
