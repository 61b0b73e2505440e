/*
 * Bridges a permission request from the Java plugin back to C#, handing the permission name to a
 * granted or denied delegate.
 */
using System;
using UnityEngine;

/// <summary>
/// Receives the result of a permission request from the Java plugin.
/// </summary>
public class AndroidPermissionCallback : AndroidJavaProxy {
    private Action<string> onGranted;
    private Action<string> onDenied;

    /// <summary>
    /// The Java side calls these methods by name, through the interface named in the base call; a
    /// null delegate is ignored.
    /// </summary>
    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
        : base("com.unity3d.plugin.UnityAndroidPermissions$IPermissionRequestResult") {
        onGranted = onGrantedCallback;
        onDenied = onDeniedCallback;
    }

    public void OnPermissionGranted(string permissionName) {
        if (onGranted != null) onGranted(permissionName);
    }

    public void OnPermissionDenied(string permissionName) {
        if (onDenied != null) onDenied(permissionName);
    }
}
