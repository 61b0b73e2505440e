using System.Linq;
using UnityEngine;

/// <summary>
/// A panel of the UI, named as the panel; it plays its Show clip when shown and its Hide clip
/// before it is deactivated.
/// </summary>
public class CPanel : MonoBehaviour
{
    /// <summary>
    /// The number of panels whose show or hide clip is playing.
    /// </summary>
    public static int uiAnimation
    {
        get { return UIAssistant.main.panels.Count(p => p.anim.isPlaying); }
    }

    public Animation anim;
    public bool visible;

    void Awake()
    {
        visible = true;
    }

    public void SetVisible(bool show, bool immediate)
    {
        if (visible == show)
            return;
        visible = show;
        gameObject.SetActive(show || !immediate);
        anim.Stop();
        if (!immediate)
            anim.Play(show ? "Show" : "Hide");
    }

    void Update()
    {
        if (!visible && !anim.isPlaying)
            gameObject.SetActive(false);
    }
}
