using UnityEngine;

public class AudioAssistant : MonoBehaviour
{
    public static AudioAssistant main;

    public AudioSource music;
    public AudioSource sfx;
    public AudioClip[] clips;

    /// <summary>
    /// Music and effects are on unless turned off; the choice is kept in prefs.
    /// </summary>
    public bool MusicVolume
    {
        get { return ValdeLixPrefs.GetBool("pf_music_on"); }
    }

    public bool SfxVolume
    {
        get { return ValdeLixPrefs.GetBool("pf_sfx_on"); }
    }

    void Awake()
    {
        main = this;
        music.volume = MusicVolume ? ProjectParameters.main.music_volume_max : 0;
        sfx.volume = SfxVolume ? ProjectParameters.main.sfx_volume_max : 0;
    }

    void Start()
    {
        music.Play();
    }

    public void SetMusicOn(bool on)
    {
        ValdeLixPrefs.SetBool("pf_music_on", on);
        music.volume = on ? ProjectParameters.main.music_volume_max : 0;
    }

    public void SetSfxOn(bool on)
    {
        ValdeLixPrefs.SetBool("pf_sfx_on", on);
        sfx.volume = on ? ProjectParameters.main.sfx_volume_max : 0;
    }

    /// <summary>
    /// Plays the clip of that name once, when effects are on.
    /// </summary>
    public static void Shot(string name)
    {
        if (!main.SfxVolume)
            return;
        main.sfx.PlayOneShot(System.Array.Find(main.clips, c => c.name == name));
    }
}
