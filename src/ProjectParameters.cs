/*
 * Holds the game's tuning values, volume caps, date formats and backend settings on one scene
 * object. Other scripts read them through the static main field, which stays null until Awake
 * runs.
 */
using TMPro;
using UnityEngine;


public class ProjectParameters : MonoBehaviour
{
    public static ProjectParameters main;

	public const string date_format = "yyyy-MM-ddTHH:mm:ss.fffZ";
	public const string date_format_simple = "yyyy-MM-dd";

	public int wait_time_reward_ads = 60;
    public int count_interstitial = 3;
	public int hourlyreward_hour = 4;
	public float music_volume_max = 0.7f;
	public float sfx_volume_max = 0.4f;

    public string ios_AppID = string.Empty;
    public string cognitoIdentityPoolId = string.Empty;
    /// <summary>
    /// The backend's base URL; the function name is appended to it.
    /// </summary>
    public string ApiInvokeURL = "https://api.gamebackend.example/prod/";

    public int gems_watched_video = 20;
	public int booster_creation_rate = 8;
    public float booster_time = 10f;

	public float penaltyTime = 0.6f;
    public float addTime = .3f;
    public float balance = .05f;

    void Awake()
    {
		main = this;
		// Turning off the Unity logger silences every Debug.Log and Debug.LogWarning call the
		// other scripts make.
		Debug.unityLogger.logEnabled = false;
    }
	
	
}
