/*
 * Wraps Android permission checks and requests by calling a Java plugin object through Unity's JNI
 * bridge, passing the current Unity activity to each call. The activity and the plugin object are
 * created on first use and kept in static fields for later calls. CheckPermissions is the
 * platform-neutral entry point: when not running on Android it reports the permission as granted
 * without touching Java. GotoAppSetting opens the system details page for this app so the user can
 * grant permissions by hand.
 */
using System;
using UnityEngine;

public class AndroidPermissionsManager {
    public const string STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";
    /// <summary>
    /// Filled on the first GetActivity call and reused after that.
    /// </summary>
    private static AndroidJavaObject m_Activity;
    private static AndroidJavaObject m_PermissionService;

    private static AndroidJavaObject GetActivity() {
        if (m_Activity == null) {
            var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_Activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        return m_Activity;
    }

    private static AndroidJavaObject GetPermissionsService() {
        if (m_PermissionService == null) {
            m_PermissionService = new AndroidJavaObject("com.unity3d.plugin.UnityAndroidPermissions");
        }

        return m_PermissionService;
    }

    public static bool IsPermissionGranted(string permissionName) {
        var permissionService = GetPermissionsService();
        var activity = GetActivity();
        return permissionService.Call<bool>("IsPermissionGranted", activity, permissionName);
    }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback) {
        var permissionService = GetPermissionsService();
        var activity = GetActivity();
        // The callback object is passed straight to the Java method, which decides when and how to
        // invoke it.
        permissionService.Call("RequestPermissionAsync", activity, permissionNames, callback);
    }

    public static bool CheckPermissions(string permissionName) {
        if (Application.platform != RuntimePlatform.Android) {
            return true;
        }

        return IsPermissionGranted(permissionName);
    }

    public static void GotoAppSetting() {
        // Builds a package: URI from the app's own package name and launches the app-details
        // settings intent with it. Each Java handle is disposed by its using block, and any
        // exception is caught and dropped, so the caller continues normally.
        try {
            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (var activityObject = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
                    String packageName = activityObject.Call<String>("getPackageName");
                    using (var uriClass = new AndroidJavaClass("android.net.Uri")) {
                        using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null)) {
                            using (var intentObject = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uriObject)) {
                                intentObject.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
                                intentObject.Call<AndroidJavaObject>("setFlags", 0x10000000);
                                activityObject.Call("startActivity", intentObject);
                            }
                        }
                    }
                }
            }
        } catch (Exception) {
        }
    }
}
