/*
 * Interfaces listing the calls for analytics, cross-promotion, stored game data, attribution, ads,
 * store pages, deep links, sharing and pause notices. The using directive is needed because the
 * analytics and cross-sell members take or return string-to-string Dictionary attribute maps. Only
 * signatures appear here; callers such as the scene classes reach the concrete services through
 * Singleton accessors.
 */
using System.Collections.Generic;

public interface IOGAnalytics
{
    void EnableLogging(bool enableLogging = true);
    void InitLocalytics(string localyticsIOSAppKey);
    void SetCustomDimension(int dimension, string value);
    void StartSession();
    void TagEvent(string eventName, Dictionary<string, string> customAttributes = null, bool includeBasicAttributes = true);
    /// <summary>
    /// The scene classes pass only the event name, so eventUniqueValue and extraAttributes stay
    /// null and the basic attributes are included.
    /// </summary>
    void TagEventOnlyOnce(string eventName, string eventUniqueValue = null, Dictionary<string, string> extraAttributes = null, bool includeBasicAttributes = true);
    void TagScreen(string screenName);
}

public interface IOGCrossSell
{
    void EnableLogging(bool enableLogging);
    void Init(string sku, string serverHost, string environment, bool isPortrait = true);
    /// <summary>
    /// These delegate types are nested in OGCrossSell, so this interface cannot be compiled without
    /// that class.
    /// </summary>
    OGCrossSell.OnFullAdClosedDelegate onFullAdClosedDelegate { get; set; }
    OGCrossSell.OnFullAdClickedDelegate onFullAdClickedDelegate { get; set; }
    bool ShowFullAdIfLongerThan(int secondsAfterPreviousShow);
    void FullAdClosed();
    void FullAdClicked();
    void ClearData();
    Dictionary<string, string> GetAnalyticsAttributes();
}

public interface IOGDatastore
{
    void EnableLogging(bool enableLogging);
    GameDb gameDb { get; }
    /// <summary>
    /// Returns object rather than T, so callers must cast. The class, new() constraint means T
    /// needs a public parameterless constructor.
    /// </summary>
    object GetModel<T>() where T : class, new();
    void SaveAllModelsToDisk(bool useCoroutine = true);
    string ReadModelFromDiskAsXmlString<T>() where T : class;
    string ReadAllModelsFromDiskAsXmlString();
    void DeleteAllModelsFromDisk();
    void DeleteModelFromDisk<T>() where T : class;
}

public interface IOGMat
{
    void Init(string advertiserId, string conversionKey);
    void EnableLogging(bool enableLogging);
}

public interface IOGMmediaAd
{
    /// <summary>
    /// If the last two arguments are left out, auto refresh stays on at a 45-second rate.
    /// </summary>
    void Init(string iOSBannerApId, string iOSRectangleApId, string iOSInterstitialApId, string androidBannerApId, string androidRectangleApId, string androidInterstitialApId, bool enableAutoRefresh = true, int autoRefreshRateInSecs = 45);
    void LoadBannerAd(MmediaAd.AdLayout adLayout);
    void ShowBannerAd();
    void HideBannerAd();
    void RefreshBannerAdIfLongerThan(int intervalInSeconds = 0);
    void LoadInterstitialAd();
    bool ShowInterstitialAdIfLongerThan(int intervalInSeconds = 0);
    void EnableLogging(bool enableLogging = true);
}

public interface IOGNativeAppStore
{
    void OpenInAppAppStore(string appleAppId, string androidPackageName);
    void OpenDeviceAppStore(string appleAppId, string androidPackageName);
}

public interface IOGNativeDeepLink
{
    bool DetectApp(string iOSDeepLink, string androidPackageName);
    void OpenApp(string iOSDeepLink, string androidPackageName);
}

public interface IOGNativeShare
{
    void TakeScreenshot();
    void ShareWithLastScreenshot(string msg, string link);
    void TakeScreenshotAndShare(string msg, string link);
    void ShareCustomImage(string msg, string link, string photoFilename);
}

/// <summary>
/// Has only the two notifications and no member that reports pause state.
/// </summary>
public interface IOGPausable
{
    void OnGamePause();
    void OnGameResume();
}
