/*
 * Reports whether another app is installed and opens it. On Android both calls go through a Java
 * bridge object keyed by package name. Elsewhere DetectApp always returns false and OpenApp opens
 * the URL iOSDeepLink + "://".
 */
using UnityEngine;

public class OGNativeDeepLink : Singleton<OGNativeDeepLink>, IOGNativeDeepLink
{
    // the device's part (Android only)
    private AndroidJavaObject jo;

    private AndroidJavaObject bridge
    {
        get
        {
            // Made on first use and reused after that. Only the Android paths read it.
            if (jo == null)
                jo = new AndroidJavaObject("com.rentelor.OGNative.OGNativeDeepLink");
            return jo;
        }
    }

    public bool DetectApp(string iOSDeepLink, string androidPackageName)
    {
        bool isInstalled = false;
        if (Application.platform == RuntimePlatform.Android)
            isInstalled = bridge.Call<bool>("detectApp", androidPackageName);

        Debug.Log("OGNativeDeepLink DetectApp " + iOSDeepLink + " / " + androidPackageName + " : " + isInstalled);
        return isInstalled;
    }

    public void OpenApp(string iOSDeepLink, string androidPackageName)
    {
        Debug.Log("OGNativeDeepLink OpenApp " + iOSDeepLink + " / " + androidPackageName);
        if (Application.platform == RuntimePlatform.Android)
            bridge.Call("openApp", androidPackageName);
        else
            Application.OpenURL(iOSDeepLink + "://");
    }
}
