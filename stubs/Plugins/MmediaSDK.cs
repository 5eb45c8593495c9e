// Stand-in for the Millennial Media (MMedia) ad SDK plug-in. This is NOT the vendor's code: it is a
// plain stand-in written from the OG callers (OGMmediaAd, OGRoot, OGMmediaAdSample). There is no ad
// network here: each call is logged as the call the device would receive. An interstitial counts as
// fetched as soon as it is asked for, and showing it raises OnPresentScreenInterstitial. The ad
// views' other events come from the host the way the device's UnitySendMessage delivers them: as a
// message to the "MmediaAdAgent" GameObject (onDismissScreenInterstitial, onPresentScreen,
// onDismissScreen, onLeaveApplication).
using System;
using UnityEngine;

public class MmediaAd
{
    public enum AdLayout
    {
        Top_Centered,
        Bottom_Centered,
    }
}

public class MmediaAdAgent : MonoBehaviour
{
    public static event Action OnLeaveApplication;
    public static event Action OnPresentScreen;
    public static event Action OnDismissScreen;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;

    private static MmediaAdAgent s_agent;
    private static bool s_enableLogging = false;
    private static string s_fetchedInterstitialApId;

    // Every call makes sure the object the device's messages are sent to exists (made on first use).
    private static void LogCall(string call)
    {
        if (s_agent == null)
        {
            GameObject go = new GameObject("MmediaAdAgent");
            DontDestroyOnLoad(go);
            s_agent = go.AddComponent<MmediaAdAgent>();
        }
        Debug.Log("MmediaAdAgent " + call);
    }

    public static void enableLogging(bool enable)
    {
        s_enableLogging = enable;
        LogCall("enableLogging(" + enable + ")");
    }

    public static void initialize(string apId)
    {
        LogCall("initialize(" + apId + ")");
    }

    public static void setAutoRefresh(bool enable, int intervalInSecs)
    {
        LogCall("setAutoRefresh(" + enable + ", " + intervalInSecs + ")");
    }

    public static void loadBannerAd(string apId, MmediaAd.AdLayout adLayout)
    {
        LogCall("loadBannerAd(" + apId + ", " + adLayout + ")");
    }

    public static void showBannerAd()
    {
        LogCall("showBannerAd()");
    }

    public static void hideBannerAd()
    {
        LogCall("hideBannerAd()");
    }

    public static void refreshBannerAd()
    {
        LogCall("refreshBannerAd()");
    }

    public static void fetchInterstitial(string apId)
    {
        LogCall("fetchInterstitial(" + apId + ")");
        s_fetchedInterstitialApId = apId;
    }

    public static bool isInterstitialReady(string apId)
    {
        return s_fetchedInterstitialApId != null && s_fetchedInterstitialApId == apId;
    }

    public static void showInterstitial(string apId)
    {
        LogCall("showInterstitial(" + apId + ")");
        if (!isInterstitialReady(apId))
        {
            Debug.Log("MmediaAdAgent showInterstitial: no interstitial fetched for " + apId);
            return;
        }
        s_fetchedInterstitialApId = null;
        Raise(OnPresentScreenInterstitial, "OnPresentScreenInterstitial");
    }

    private static void Raise(Action handlers, string eventName)
    {
        if (s_enableLogging)
            Debug.Log("MmediaAdAgent raises " + eventName);
        if (handlers != null)
            handlers();
    }

    // Messages from the device (UnitySendMessage("MmediaAdAgent", method, arg)).
    void onDismissScreenInterstitial(string empty)
    {
        Raise(OnDismissScreenInterstitial, "OnDismissScreenInterstitial");
    }

    void onPresentScreen(string empty)
    {
        Raise(OnPresentScreen, "OnPresentScreen");
    }

    void onDismissScreen(string empty)
    {
        Raise(OnDismissScreen, "OnDismissScreen");
    }

    void onLeaveApplication(string empty)
    {
        Raise(OnLeaveApplication, "OnLeaveApplication");
    }
}
