/*
 * Toggles a settings panel by alternating the show and hide animations on each touch, and tracks
 * the open state in bOpen.
 */
using UnityEngine;

public class SettingButton : MonoBehaviour
{
    bool bOpen;
    Animation anim;

    void Awake()
    {
        anim = GetComponent<Animation>();
    }

    public void TouchSetting()
    {
        if (bOpen)
        {
            anim.Play("HideSettings");
        }
        else
        {
            anim.Play("ShowSettings");
        }

        bOpen = !bOpen;
    }
}
