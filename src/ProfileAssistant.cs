/*
 * Reads the profile from the device in Awake and writes it back on pause and on quit; other code
 * changes local_profile in place between.
 */
using UnityEngine;

public class ProfileAssistant : MonoBehaviour
{
    public static ProfileAssistant main;

    public UserProfile local_profile;

    void Awake()
    {
        main = this;
        local_profile = UserProfileUtils.ReadProfileFromDevice();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            UserProfileUtils.WriteProfileOnDevice(local_profile);
    }

    void OnApplicationQuit()
    {
        UserProfileUtils.WriteProfileOnDevice(local_profile);
    }
}
