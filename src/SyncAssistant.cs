using UnityEngine;

public class SyncAssistant : MonoBehaviour
{
    public static SyncAssistant main;

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// This install's id: made on first use and kept in prefs.
    /// </summary>
    public string GetIdentityId()
    {
        var id = ValdeLixPrefs.GetString("pf_identity_id");
        if (string.IsNullOrEmpty(id))
        {
            id = System.Guid.NewGuid().ToString();
            ValdeLixPrefs.SetString("pf_identity_id", id);
        }
        return id;
    }
}
