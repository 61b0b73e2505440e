/*
 * Wraps the Facebook SDK. It initializes the SDK in Awake, logs in with read permissions, requests
 * publish permission, logs out and sends app invites. After each login or logout, the current
 * Facebook id, or "Guest" when logged out, is saved under "pf_fbid". FBLoginCheckLocal can then
 * answer from prefs without the SDK. The login and logout coroutines poll SDK state every frame
 * and then refresh or change the UI page.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.Networking;
using EasyMobile;
using ValdeLix;

public class SocialAssistant : MonoBehaviour
{
	private const string TAG = "SocialAssistant::";

	public static SocialAssistant main;
	
	public const int picture_width = 64;
	public const int picture_height = 64;
	public const int max_size_friends = 50;
	public const string GuestString = "Guest";

	[HideInInspector]
	public bool isFBLoginProcessing = false;

	public static readonly List<string> fbPermission = new List<string>() { "public_profile" , "email" , "user_friends" };

	public static readonly List<string> fbPublishPermission = new List<string>() { "publish_actions" };

	private void Awake()
    {
		main = this;
		InitFB();
	}

	/// <summary>
	/// This reflects the last FBLoginComplete call, not the SDK's live state.
	/// </summary>
	public static bool FBLoginCheckLocal()
	{
		var fbid = ValdeLixPrefs.GetString("pf_fbid", string.Empty);
		
		if (string.IsNullOrEmpty(fbid) || fbid == GuestString)
			return false;
		
		return true;
	}

	
	/// <summary>
	/// "Guest" stands in for any logged-out user; it is what gets saved to prefs and sent in
	/// backend logs.
	/// </summary>
	public static string GetFbId()
	{
		if (FB.IsLoggedIn)
			return AccessToken.CurrentAccessToken.UserId;
		else
			return GuestString;
	}

	public static void InitFB()
	{
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            // Initialization is asynchronous: InitCallback runs when it finishes, and OnHideUnity
            // runs whenever Facebook UI covers or uncovers the game.
            FB.Init(InitCallback, OnHideUnity);
        }
    }

	public static void InitCallback()
    {
        if (FB.IsInitialized)
        {
            
            FB.ActivateApp();
        }
        else
        {            
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    public static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
        if (!isGameShown)
        {            
            // Game time stops while Facebook UI covers the game and is set back to 1 when the game
            // shows again, not to any earlier scale.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

	public static void FBLoginComplete()
	{
		ValdeLixPrefs.SetString("pf_fbid", GetFbId());
	}

	public void FBLogin()
	{
		StartCoroutine(OnFBLogin());
	}

	/// <summary>
	/// The login starts only after panel animations reach zero. The flag cleared in the SDK
	/// callback releases the per-frame wait. The id is saved whether login succeeded or not. On
	/// Title the page refreshes in place; on any other page the Loading page is shown.
	/// </summary>
	IEnumerator OnFBLogin()
	{
		UIAssistant.main.SetPanelVisible("LoadingSimple");
		yield return StartCoroutine(ValdeLix.Utils.Utils.WaitFor(() => CPanel.uiAnimation == 0, 0.0f));

		isFBLoginProcessing = true;
		FB.LogInWithReadPermissions(fbPermission, (ILoginResult result) => {
			isFBLoginProcessing = false;
		});
		while (isFBLoginProcessing)
			yield return null;

		FBLoginComplete();

		if (FB.IsLoggedIn)
		{
			var page = UIAssistant.main.GetCurrentPage();
			if (page != "Title")
			{
				UIAssistant.main.ShowPage("Loading");
			}
			else
			{
				UIAssistant.main.SetPanelVisible("LoadingSimple", false);
				UIAssistant.main.SetPanelRefresh(page);
			}
		}
		else
			UIAssistant.main.ShowPage("FailLogin");
	}

	public void FBAllowPermission()
    {
		UIAssistant.main.SetPanelVisible("LoadingSimple");
		FB.LogInWithPublishPermissions(fbPublishPermission, (ILoginResult ilr) =>{
			
			Debug.Log("err = " + ilr.Error);
			UIAssistant.main.ShowPreviousPage();
		});
	}

	public void FBLogout()
	{
		StartCoroutine (OnFBLogout());
	}
	
	IEnumerator OnFBLogout()
    {	
		FB.LogOut();
		// LogOut is waited on frame by frame, so the saved id is written as "Guest" only after the
		// SDK reports the logout.
		while(FB.IsLoggedIn)
			yield return null;		
		
		SocialAssistant.FBLoginComplete();

        var currentPage = UIAssistant.main.GetCurrentPage();
        UIAssistant.main.SetPanelRefresh(currentPage);

    }

	public delegate void OnComplete(bool bsuccess);

	public void FBSendInvite(List<string> toList, OnComplete oncomplete = null)
	{
		FB.AppRequest(LocalizationAssistant.main["facebook_msg_invite"], toList, null, null, null, null, null,  
			delegate (IAppRequestResult result)
			{
				if (oncomplete != null)
					oncomplete(string.IsNullOrEmpty(result.Error));
			});
	}

	bool IsContainPublicAction()
	{
		if (!FB.IsLoggedIn)
			return false;
		// The publish permission is checked only with a live login, since the access token is read
		// from the logged-in SDK.
		return AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
	}
}
