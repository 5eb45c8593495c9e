/*
 * Sample UI handlers that forward button clicks to the native app store, deep link and share
 * singletons, passing the identifiers in OGConstant. Awake subscribes to the store-close event so
 * closing the in-app store is logged. Deep link detection writes its result back onto the detect
 * button's label.
 */
using UnityEngine;
using UnityEngine.UI;

public class OGNativeHelperSample : MonoBehaviour
{
    public GameObject detectAppButton;

    void Awake()
    {
        OGRoot_Awake();
    }

    #region OGRoot methods
    /// <summary>
    /// Called from Awake; every extra call adds another subscription, so one close would then be
    /// logged once per call.
    /// </summary>
    public void OGRoot_Awake()
    {
        // InApp App Store event delegation
        Singleton<OGNativeAppStore>.Instance.onAppStoreCloseDelegate += OnInAppAppStoreClosed;
    }
    #endregion

     #region Native App Store methods
    public void OpenInAppAppStoreButtonClicked()
    {
        // Event delegation enabled
        Singleton<OGNativeAppStore>.Instance.OpenInAppAppStore(OGConstant.AppleAppId, OGConstant.BundleId); 
    }

    public void OpenDeviceAppStoreButtonClicked()
    {
        Singleton<OGNativeAppStore>.Instance.OpenDeviceAppStore(OGConstant.AppleAppId, OGConstant.BundleId); 
    }

    void OnInAppAppStoreClosed()
    {
        Debug.Log("In OGNativeAppStoreSample.OnInAppAppStoreClosed() called received");
    }
    #endregion

    #region Native Deep Link methods
    public void DetectAppButtonClicked()
    {
        bool isDetected = Singleton<OGNativeDeepLink>.Instance.DetectApp(OGConstant.DeepLinkScheme, OGConstant.BundleId);
        // Requires detectAppButton to be assigned and to have a Text child; shows e.g. Game
        // Detected: [ Yes ].
        detectAppButton.GetComponentInChildren<Text>().text = string.Format("Game Detected: [ {0} ]", isDetected ? "Yes" : "No");
    }

    public void OpenAppButtonClicked()
    {
		Singleton<OGNativeDeepLink>.Instance.OpenApp(OGConstant.DeepLinkScheme, OGConstant.BundleId);
    }
    #endregion

    #region Native Social Share methods
    public void TakeScreenshotButtonClicked()
    {
        Debug.Log("1: TakeScreenshot clicked");
        // Takes a screenshot only; sharing is a separate call, or both happen together in
        // TakeScreenshotAndShareButtonClicked.
        Singleton<OGNativeShare>.Instance.TakeScreenshot();
    }

    public void ShareButtonClicked()
    {
        Debug.Log("2: Share clicked");
        Singleton<OGNativeShare>.Instance.ShareWithLastScreenshot(OGConstant.SocialShareMsg, OGConstant.SocialShareLink);
    }

    public void TakeScreenshotAndShareButtonClicked()
    {
        Debug.Log("Take Screenshot And Share clicked");
        Singleton<OGNativeShare>.Instance.TakeScreenshotAndShare(OGConstant.SocialShareMsg, OGConstant.SocialShareLink);
    }
    #endregion

    /// <summary>
    /// Identifiers passed to the native calls; DeepLinkScheme is static readonly rather than const,
    /// so its value is read at run time instead of being compiled into callers.
    /// </summary>
    protected static class OGConstant
    {
        // Game product SKU
        public const string Sku = "noone";

        // App bundle identifier in iTunes Connect
        public const string BundleId = "com.rentelor.noone";

        // App package name
        public const string AndroidPackageName = "com.rentelor.noone";

        // App ID in iTunes Connect. Required for iOS native App Store
        public const string AppleAppId = "YOUR_APPLE_APP_ID";

        // App display name
        public const string AppDisplayName = "Tough 2";

        // App title in App Store
        public const string AppstoreAppName = "Toughest Game Ever 2";

        // App version
        public const string AppVersion = "1.0";

        // App build number
        public const int BuildNumber = 1;

        // Social share message template
        public const string SocialShareMsg = "Think you can do better? Download Toughest Game Ever 2! #Games";

        // Social share URL
        public const string SocialShareLink = "http://share.example/tough2";

        // Deep Link scheme
        public static readonly string DeepLinkScheme = "tough2sd";
    }
}
