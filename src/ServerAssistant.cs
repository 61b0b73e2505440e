/*
 * Sends JSON requests to backend functions over HTTP POST. Each public logging method builds
 * nested MiniJSON dictionaries: an operation, a table name, and an item or key of string
 * attributes. It then starts LambdaInvoke without a callback, so its result is never observed.
 * WaitGetVersion does a "read" on the version table and returns a Coroutine so callers can yield
 * until their callback has run. WaitCognitoSync forwards a payload built elsewhere to the
 * "cognito" function. Every request shares baseHeaders and depends on ProjectParameters.main and
 * SyncAssistant.main being set first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using Facebook.Unity;

using ValdeLix;

public class ServerAssistant : MonoBehaviour
{
    /// <summary>
    /// The callback gets the request's error text and the response body together, so callers must
    /// check the error themselves.
    /// </summary>
    public delegate void InvokeCallback(string error, string data);

    private const string TAG = "GAMESERVER::";

    public static ServerAssistant main;
    /// <summary>
    /// POST and GET send these headers on every request; the JSON content type matches the bodies
    /// built by MiniJSON.
    /// </summary>
    private readonly Dictionary<string, string> baseHeaders = new Dictionary<string, string>
    {
        {"Content-Type", "application/json"},
        {"x-api-key", "YOUR_API_KEY"}
    };

    private int batchwriteitemLimit = 25;

    private void Awake()
    {
        main = this;
    }

    /// <summary>
    /// The URL is the base URL with funcName appended as is, so "dynamodb" lands right after the
    /// base's final segment. With no network the coroutine ends at once and the callback never
    /// runs, so a caller yielding on WaitGetVersion resumes without any result.
    /// </summary>
    private IEnumerator LambdaInvoke(string funcName, string payload, InvokeCallback callback)
    {
        if (!ValdeLix.Utils.Utils.IsNetworkAvailable())
            yield break;
    
        string invokeURL = ProjectParameters.main.ApiInvokeURL + funcName;
        WWW www = POST(invokeURL, payload);
        // Yielding the WWW suspends the coroutine until the request completes or fails.
        yield return www;
        if (callback != null)
        {
            // The callback runs on both success and failure.
            callback(www.error, www.text);
        }
        Debug.Log(TAG + "LambdaInvoke result = " + www.text);
        // The response text has already been handed to the callback and logged, so the request can
        // be released.
        www.Dispose();
    }

	/// <summary>
	/// Only a non-empty id or msg is copied into Data, so calling with neither stores Data as an
	/// empty JSON object.
	/// </summary>
	public void IAPLog(string status, string id, string msg = null)
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["operation"] = "create";
		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload["TableName"] = "IAPLog";
		Dictionary<string, string> keyattribute = new Dictionary<string, string>();
		keyattribute["IdentityId"] = SyncAssistant.main.GetIdentityId();
		// GetFbId returns "Guest" when not logged in to Facebook, so guest purchases still get an
		// FbId value.
		keyattribute["FbId"] = SocialAssistant.GetFbId();
		keyattribute["DateCreated"] = DateTime.UtcNow.ToString(ProjectParameters.date_format);
		keyattribute["Status"] = status;
		Dictionary<string, object> ob = new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(id))
		{
			ob["productId"] = id;
		}
		if (!string.IsNullOrEmpty(msg))
		{
			ob["message"] = msg;
		}
		// Data is nested as a JSON string rather than an object, because the item dictionary holds
		// only strings.
		keyattribute["Data"] = Facebook.MiniJSON.Json.Serialize(ob);
		keyattribute["Version"] = Application.version;
		keyattribute["Platform"] = Application.platform.ToString();
		keyattribute["GameTitle"] = Application.productName;
		payload["Item"] = keyattribute;
		json["payload"] = payload;

		StartCoroutine(LambdaInvoke("dynamodb", Facebook.MiniJSON.Json.Serialize(json), null));
	}

	

	public void SyncErrorLog(string Action, string error)
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["operation"] = "create";
		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload["TableName"] = "SyncError";
		Dictionary<string, string> keyattribute = new Dictionary<string, string>();
		// The record is keyed by the Facebook user id while logged in, and by the identity id
		// otherwise.
		if (FB.IsLoggedIn)
		{
			keyattribute["Id"] = SocialAssistant.GetFbId();
		}
		else
		{
			keyattribute["Id"] = SyncAssistant.main.GetIdentityId();
		}
		keyattribute["DateCreated"] = DateTime.UtcNow.ToString(ProjectParameters.date_format);
		keyattribute["Action"] = Action;
		keyattribute["Error"] = error;
		keyattribute["Version"] = Application.version;
		keyattribute["Platform"] = Application.platform.ToString();
		keyattribute["GameTitle"] = Application.productName;
		payload["Item"] = keyattribute;

		json["payload"] = payload;

		StartCoroutine(LambdaInvoke("dynamodb", Facebook.MiniJSON.Json.Serialize(json), null));
	}

	public void MessageBoxLog(string action, string msgType, string ids)
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["operation"] = "create";
		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload["TableName"] = "MessageBoxLog";
		Dictionary<string, string> keyattribute = new Dictionary<string, string>();
		keyattribute["FbId"] = SocialAssistant.GetFbId();
		keyattribute["DateCreated"] = DateTime.UtcNow.ToString(ProjectParameters.date_format);
		keyattribute["Action"] = action;
		keyattribute["MsgType"] = msgType;
		keyattribute["TargetIds"] = ids;
		keyattribute["Version"] = Application.version;
		keyattribute["Platform"] = Application.platform.ToString();
		keyattribute["IdentityId"] = SyncAssistant.main.GetIdentityId();
		keyattribute["GameTitle"] = Application.productName;
		payload["Item"] = keyattribute;

		json["payload"] = payload;

		StartCoroutine(LambdaInvoke("dynamodb", Facebook.MiniJSON.Json.Serialize(json), null));
	}

	public Coroutine WaitGetVersion(InvokeCallback callback)
    {
        return StartCoroutine(OnWaitGetVersion(callback));
    }

    private IEnumerator OnWaitGetVersion(InvokeCallback callback)
    {
        Debug.LogWarning(TAG + "WaitVersion Start...");
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["operation"] = "read";
		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload["TableName"] = "VersionData";
		Dictionary<string, string> keyattribute = new Dictionary<string, string>();
        // The version row is looked up by product name plus platform, so each platform build reads
        // its own row.
        keyattribute["Title"] = Application.productName;
        keyattribute["Platform"] = Application.platform.ToString();
        payload["Key"] = keyattribute;
		json["payload"] = payload;

		Debug.Log(TAG + "request body = " + Facebook.MiniJSON.Json.Serialize(json));
        // Yielding the nested coroutine keeps the "End" log after the response and the callback.
        yield return StartCoroutine(LambdaInvoke("dynamodb", Facebook.MiniJSON.Json.Serialize(json), callback));
        Debug.LogWarning(TAG + "WaitVersion End...");
    }

    public Coroutine WaitCognitoSync(string payload, InvokeCallback callback)
    {
        return StartCoroutine(OnWaitCognitoSync(payload, callback));
    }

    private IEnumerator OnWaitCognitoSync(string payload, InvokeCallback callback)
    {
        yield return StartCoroutine(LambdaInvoke("cognito", payload, callback));
    }

    /// <summary>
    /// Add is safe here because every key is new in a fresh dictionary; the caller's data
    /// dictionary is flattened into the Data string.
    /// </summary>
    public void UserTracking(string action, Dictionary<string, object> data)
    {
        Dictionary<string, object> json = new Dictionary<string, object>();
        json.Add("operation", "create");
        Dictionary<string, object> payload = new Dictionary<string, object>();
        payload.Add("TableName", "UserTracking");
        Dictionary<string, string> keyattribute = new Dictionary<string, string>();
        keyattribute.Add("IdentityId", SyncAssistant.main.GetIdentityId());
        keyattribute.Add("DateCreated", DateTime.UtcNow.ToString(ProjectParameters.date_format));
        keyattribute.Add("Version", Application.version);
        keyattribute.Add("Platform", Application.platform.ToString());
        keyattribute.Add("IdentityPoolId", ProjectParameters.main.cognitoIdentityPoolId);
        keyattribute.Add("Action", action);
        keyattribute.Add("Data", Facebook.MiniJSON.Json.Serialize(data));
        payload.Add("Item", keyattribute);

        json.Add("payload", payload);

        StartCoroutine(LambdaInvoke("dynamodb", Facebook.MiniJSON.Json.Serialize(json), null));
    }

	/// <summary>
	/// With a null body, WWW issues a GET.
	/// </summary>
	public WWW GET(string url)
	{
		return new WWW(url, null, baseHeaders);
	}

	public WWW POST(string url, string post)
	{
		// The body is sent as UTF-8 bytes, and a non-null body makes WWW issue a POST.
		return new WWW(url, Encoding.UTF8.GetBytes(post), baseHeaders);
	}
}
