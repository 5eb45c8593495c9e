using UnityEngine;

public class OGNativeAppStore : Singleton<OGNativeAppStore>, IOGNativeAppStore
{
    public delegate void OnAppStoreCloseDelegate();
    public OnAppStoreCloseDelegate onAppStoreCloseDelegate;

    // the device's part (Android only)
    private AndroidJavaObject jo;

    private AndroidJavaObject bridge
    {
        get
        {
            if (jo == null)
                jo = new AndroidJavaObject("com.rentelor.OGNative.OGNativeAppStore");
            return jo;
        }
    }

    /// <summary>
    /// Off the device (in the editor) the store page opens in the browser: the Google Play web page
    /// of androidPackageName.
    /// </summary>
    private string storeUrl(string androidPackageName)
    {
        return "https://play.google.com/store/apps/details?id=" + androidPackageName;
    }

    public void OpenInAppAppStore(string appleAppId, string androidPackageName)
    {
        Debug.Log("OGNativeAppStore OpenInAppAppStore " + appleAppId + " / " + androidPackageName);
        if (Application.platform == RuntimePlatform.Android)
        {
            // the device sends onAppStoreClosed when the store is closed
            bridge.Call("openInAppAppStore", androidPackageName);
        }
        else
        {
            Application.OpenURL(storeUrl(androidPackageName));
            // the browser page does not keep the app waiting: the store counts as closed
            onAppStoreClosed(string.Empty);
        }
    }

    public void OpenDeviceAppStore(string appleAppId, string androidPackageName)
    {
        Debug.Log("OGNativeAppStore OpenDeviceAppStore " + appleAppId + " / " + androidPackageName);
        if (Application.platform == RuntimePlatform.Android)
            bridge.Call("openDeviceAppStore", androidPackageName);
        else
            Application.OpenURL(storeUrl(androidPackageName));
    }

    // Message from the device (UnitySendMessage) when the in-app store is closed.
    void onAppStoreClosed(string empty)
    {
        Debug.Log("OGNativeAppStore onAppStoreClosed");
        if (onAppStoreCloseDelegate != null)
            onAppStoreCloseDelegate();
    }
}
