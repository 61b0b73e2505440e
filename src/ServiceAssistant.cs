/*
 * Handles app services around the game's UI pages. It opens store, rating, fan page, support and
 * cross-promotion links, and drives Google Play Games sign-in, leaderboard and achievements. It
 * also captures and shares a screenshot. Start runs StartLoad, which initializes Play Games and
 * decides on sign-in from two saved preference flags. Several flows loop through UIAssistant
 * pages. TakeScreenShot sends an unpermitted user to a permission page, RequestStoragePermission
 * calls TakeScreenShot again once granted, and Loading is shown while the capture file is being
 * written.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;
using ValdeLix;
using System.IO;
using System.Text;
using EasyMobile;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Purchasing;

public class ServiceAssistant : MonoBehaviour
{
	public enum EventPopup
	{
		NONE = 0,
		EVENT_WIN,
		EVENT_STARTUP,
	}
	public static ServiceAssistant main;

	/// <summary>
	/// These flags live only in memory, so each one is false again on the next launch.
	/// </summary>
	private bool rate_it_showed = false;
	private bool visit_fanpage_showed = false;
	private bool daily_reward_showed = false;

    /// <summary>
    /// Keys are the names ConnectMoreGame accepts; the values are package ids appended to a store
    /// link.
    /// </summary>
    private Dictionary<string, string> UrlGames = new Dictionary<string, string> 
    {
        {"macaronpop", "com.example.macaronpop"},
        {"jellyjellycrush2", "com.example.jellyjellycrush2"},
        {"eggmania", "com.example.eggmania"},
        { "woojupop", "com.example.woojupop" },
    };

	private string ScreenshotName = "ScreenShot";
	
	/// <summary>
	/// These strings are the stored preference keys, so changing their spelling would orphan values
	/// already saved on devices.
	/// </summary>
	private readonly string keyGameCenterProcess = "GameCetnerProcess";
    private readonly string keyGameCenterLogined = "GameCetnerLogined";

    private void Awake()
    {
		// In the editor only, the player stops updating while its window is unfocused.
		if (Application.isEditor)
			Application.runInBackground = false;
		
		main = this;
    }

	void Start()
    {
		StartCoroutine(StartLoad());
	}
	#region ===================================== UI System =========================

	public void DownloadUpdate()
	{
		// GetAppLink returns an empty string on platforms other than Android and iOS, so nothing
		// opens there, but the tap is still logged.
		string link = GetAppLink();
		if (link != string.Empty)
			OpenNativeWebView(link);

		AnalyticsAssistantS.LogEvent("dowloadupdate", "touched");
	}

	/// <summary>
	/// The checks run in priority order. An expired hourly reward shows Gift first. Otherwise the
	/// rate prompt appears once per session, for a new high score with best above 50; for example,
	/// best 51 shows RateUs while best 50 falls through. Every other case shows Title and an
	/// interstitial ad.
	/// </summary>
	public void ShowRateUsOrTitle()
	{
		// hourly_reward is compared with local time, matching the local DateTime.Now stamps used
		// elsewhere in the profile.
		if (ProfileAssistant.main.local_profile.hourly_reward < DateTime.Now)
		{
			UIAssistant.main.ShowPage("Gift");
			return;
		}

		if (SpawnBallAssist.main.bHighScore && !rate_it_showed && ProfileAssistant.main.local_profile.bestscore > 50)
		{
			rate_it_showed = true;
			UIAssistant.main.ShowPage("RateUs");

			AnalyticsAssistantS.LogEvent("showrateus", "shown");
		}
		else
		{
			UIAssistant.main.ShowPage("Title");
			AdsAssistantS.main.ShowInterstitial();
		}
	}

	public void RateIt()
	{
		string link = GetAppLink(Application.platform);
		if (link != string.Empty)
		{
			OpenNativeWebView(link);
		}

		AnalyticsAssistantS.LogEvent("rateit", "touched");
	}

	public void RateLater()
	{
		// Both RateLater and RateNoThanks set the flag so ShowRateUsOrTitle skips the prompt for
		// the rest of the session; they differ only in the logged event.
		rate_it_showed = true;
		UIAssistant.main.ShowPreviousPage();

		AnalyticsAssistantS.LogEvent("ratelater", "touched");
	}

	public void RateNoThanks()
	{
		rate_it_showed = true;
		UIAssistant.main.ShowPreviousPage();

		AnalyticsAssistantS.LogEvent("ratenothanks", "touched");
	}

	public void VisitFanpage(bool showPrevPage)
	{
		const string link = "https://www.facebook.com/examplegamespage";
		OpenNativeWebView(link);

		AnalyticsAssistantS.LogEvent("visitfanpage", "touched");
	}

	public void VisitLater()
	{
		// The fan page flag is set whichever way the prompt is dismissed, and the UI returns to
		// the previous page.
		visit_fanpage_showed = true;
		UIAssistant.main.ShowPreviousPage();

		AnalyticsAssistantS.LogEvent("visitfanpagelater", "touched");
	}

	public void VisitNoThanks()
	{
		visit_fanpage_showed = true;
		UIAssistant.main.ShowPreviousPage();

		AnalyticsAssistantS.LogEvent("visitfanpagenothanks", "touched");
	}

	public void HelpShiftSupport()
	{
		OpenNativeWebView("https://support.example/hc/requests/new");

		AnalyticsAssistantS.LogEvent("helpdesk", "touched");
	}

	public void SendLeaderBoard(int score)
    {
        // The score is reported only to a signed-in user, and the report's success result is
        // ignored.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bSuccess) => { });
        }
	}

	public void ShowAchivements()
	{
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // When not signed in, the UI opens only if the sign-in attempt succeeds. The analytics
            // event below is logged at once either way.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
        }

        AnalyticsAssistantS.LogEvent("achivements", "touched");
	}

	public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            // The saved best score is reported before the board opens, so the board includes it.
            Social.ReportScore(ProfileAssistant.main.local_profile.bestscore, "YOUR_LEADERBOARD_ID", (bSuccess) => { });
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // After a successful sign-in the method calls itself, this time taking the
                    // signed-in branch. That path logs the leaderboard event twice.
                    ShowLeaderBoard();
                }
            });
        }

        AnalyticsAssistantS.LogEvent("leaderboard", "touched");
    }

	#endregion

	#region ========================= Connect More Game
	public static string GetAppLink()
	{
		return GetAppLink(Application.platform);
	}

	/// <summary>
	/// On Android an Amazon store build gets the amzn scheme and any other build gets the market
	/// scheme; iOS uses ios_AppID. Every other platform gets an empty string, which callers test
	/// before opening.
	/// </summary>
	public static string GetAppLink(RuntimePlatform platform)
	{
		switch (platform)
		{
			case RuntimePlatform.Android:
				if (StoreAssistant.appStore == AppStore.AmazonAppStore)
				{
					return "amzn://apps/android?p=" + Application.identifier;
				}
				else
				{
					return "market://details?id=" + Application.identifier;
				}

			case RuntimePlatform.IPhonePlayer:
                return "itms-apps://itunes.apple.com/app/id" + ProjectParameters.main.ios_AppID;
		}
		return string.Empty;
	}

	public void Quit()
	{
		Application.Quit();
	}
    
    public void OpenNativeWebView(string aParam)
    {
        Application.OpenURL(aParam);
    }
    
    public void ConnectMoreGame(string name)
    {
		// Unknown or empty names return without logging or changing the page.
		if (string.IsNullOrEmpty(name) || !UrlGames.ContainsKey(name))
			return;

		var sb = new StringBuilder();
		if (StoreAssistant.appStore == AppStore.AmazonAppStore)
			sb.Append("amzn://apps/android?p=");
		else
			sb.Append("https://play.google.com/store/apps/details?id=");
		// For example, "eggmania" appends "com.example.eggmania" to the Play Store or Amazon
		// prefix chosen above.
		sb.Append(UrlGames[name]);
        main.OpenNativeWebView(sb.ToString());

		AnalyticsAssistantS.LogEvent("moregames_" + name, "touched");

		UIAssistant.main.ShowPreviousPage();
	}

	public void GotoAppSetting()
	{
		AndroidPermissionsManager.GotoAppSetting();
		// The CameraMode page is shown while the user is sent to the system settings.
		UIAssistant.main.ShowPage("CameraMode");
	}

	public void RequestStoragePermission()
	{
		// If granted, TakeScreenShot re-checks the permission and starts the capture; if denied,
		// the user goes back to GameOver.
		AndroidPermissionsManager.RequestPermission(new string[] { AndroidPermissionsManager.STORAGE_PERMISSION },
		  new AndroidPermissionCallback(
			granted => {
				TakeScreenShot();
			},
			denied =>
			{
				UIAssistant.main.ShowPage("GameOver");
			}
		  ));
	}

	public void TakeScreenShot()
	{
		if (!AndroidPermissionsManager.CheckPermissions(AndroidPermissionsManager.STORAGE_PERMISSION))
		{
			UIAssistant.main.ShowPage("PermissionStorage");
			return;
		}

		StartCoroutine(OnTakeScreenShot());
	}

	/// <summary>
	/// Panels are hidden first and the coroutine waits until CPanel.uiAnimation reaches zero, then
	/// for the end of the frame, so no half-animated panel is captured. Loading is shown while the
	/// file is awaited, then GameOver returns.
	/// </summary>
	IEnumerator OnTakeScreenShot()
	{
		UIAssistant.main.HideAllPanel();
		yield return StartCoroutine(ValdeLix.Utils.Utils.WaitFor(() => CPanel.uiAnimation == 0, 0.0f));

		yield return new WaitForEndOfFrame();
		AudioAssistant.Shot("Shutter");

		string path = GetScreenShotPath();

		// Removing the old file stops the polling loop below from finding a stale screenshot and
		// sharing it at once.
		if (File.Exists(path))
			File.Delete(path);

		MobileNativeShare.SaveScreenshot(ScreenshotName);

		UIAssistant.main.SetPanelVisible("Loading", true);
		// The file is checked every 0.05 seconds until it exists at the path SaveScreenshot was
		// given through ScreenshotName.
		while (!File.Exists(path))
		{
			yield return new WaitForSeconds(0.05f);
		}
        Sharing();

        UIAssistant.main.SetPanelVisible("Loading", false);
        UIAssistant.main.SetPanelVisible("GameOver", true);
	}

	void Sharing()
	{
		// The share text carries the current run's score from SpawnBallAssist.
		string link = string.Format("Scored {0} on #mirrorballz http://onelink.to/mirrorballz", SpawnBallAssist.main.score);
		MobileNativeShare.ShareImage(GetScreenShotPath(), link, string.Empty);

		AnalyticsAssistantS.LogEvent("Sharing", "completed");
	}

	string GetScreenShotPath()
	{
		// The existence check, the deletion and the share all use this path, so they agree with
		// the name passed to SaveScreenshot.
		return Path.Combine(Application.persistentDataPath, ScreenshotName + ".png");
	}
	#endregion

	IEnumerator StartLoad()
    {
		InitGameCenter();
		yield break;
    }

	/// <summary>
	/// Builds on the Amazon store skip Play Games entirely. On a first launch neither flag is set,
	/// so one sign-in runs and stores process=true and auto=success. After a success, later
	/// launches sign in automatically. After a failure, neither branch tries again on its own.
	/// </summary>
	void InitGameCenter()
	{
		if (StoreAssistant.appStore == AppStore.AmazonAppStore)
			return;

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        
        PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		if (IsAutoGameCenterLogin())
		{
			Social.localUser.Authenticate((bool success) => {
				
			});
		}
		else
		{
			if (!IsGameCenterLoginProcess())
				Social.localUser.Authenticate((bool success) => {
					
					SetGameCenterLoginProcess(true);
					SetAutoGameCenterLogin(success);
				});
		}
	}

	bool IsGameCenterLoginProcess()
	{
		return ValdeLixPrefs.GetBool(keyGameCenterProcess);
	}

	void SetGameCenterLoginProcess(bool value)
	{
		ValdeLixPrefs.SetBool(keyGameCenterProcess, value);
	}
    
	bool IsAutoGameCenterLogin()
	{
		return ValdeLixPrefs.GetBool(keyGameCenterLogined);
	}

	void SetAutoGameCenterLogin(bool value)
	{
		ValdeLixPrefs.SetBool(keyGameCenterLogined, value);
	}
}
