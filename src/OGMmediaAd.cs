/*
 * Forwards banner and interstitial ad calls to MmediaAdAgent, using the ad ids that Init picks for
 * the running platform. Init has to run first, because every load, show and fetch passes the
 * stored ids. Time.time stamps kept in fields throttle banner refreshes and interstitial shows. A
 * shown interstitial at once fetches the next one.
 */
using UnityEngine;

public class OGMmediaAd : Singleton<OGMmediaAd>, IOGMmediaAd
{
    private string m_bannerApId;
    private string m_interstitialApId;

    private bool m_enableLogging = false;

    private float m_lastBannerLoadTime = 0f;

    private bool m_hasShownInterstitial = false;
    private float m_lastInterstitialShowTime = 0f;

    public void Init(string iOSBannerApId, string iOSRectangleApId, string iOSInterstitialApId, string androidBannerApId, string androidRectangleApId, string androidInterstitialApId, bool enableAutoRefresh = true, int autoRefreshRateInSecs = 45)
    {
        string rectangleApId;
        // Any platform other than Android, the editor included, takes the iOS ids.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_bannerApId = androidBannerApId;
            rectangleApId = androidRectangleApId;
            m_interstitialApId = androidInterstitialApId;
        }
        else
        {
            m_bannerApId = iOSBannerApId;
            rectangleApId = iOSRectangleApId;
            m_interstitialApId = iOSInterstitialApId;
        }

        if (m_enableLogging)
            Debug.Log("OGMmediaAd Init banner: " + m_bannerApId + " rectangle: " + rectangleApId + " interstitial: " + m_interstitialApId);

        MmediaAdAgent.initialize(m_bannerApId);
        MmediaAdAgent.setAutoRefresh(enableAutoRefresh, autoRefreshRateInSecs);
    }

    public void LoadBannerAd(MmediaAd.AdLayout adLayout)
    {
        MmediaAdAgent.loadBannerAd(m_bannerApId, adLayout);
        // Stamped so that RefreshBannerAdIfLongerThan counts its interval from this load.
        m_lastBannerLoadTime = Time.time;
    }

    public void ShowBannerAd()
    {
        MmediaAdAgent.showBannerAd();
    }

    public void HideBannerAd()
    {
        MmediaAdAgent.hideBannerAd();
    }

    public void RefreshBannerAdIfLongerThan(int intervalInSeconds = 0)
    {
        // With the default of 0 the difference is never negative, so the banner always refreshes.
        // For example, a banner loaded at 100 s and called at 130 s with 45 is skipped, since 30 <
        // 45.
        if (Time.time - m_lastBannerLoadTime < intervalInSeconds)
        {
            if (m_enableLogging)
                Debug.Log("OGMmediaAd RefreshBannerAdIfLongerThan(" + intervalInSeconds + "): last refresh was " + (Time.time - m_lastBannerLoadTime) + " s ago, not refreshed");
            return;
        }

        MmediaAdAgent.refreshBannerAd();
        m_lastBannerLoadTime = Time.time;
    }

    public void LoadInterstitialAd()
    {
        MmediaAdAgent.fetchInterstitial(m_interstitialApId);
    }

    public bool ShowInterstitialAdIfLongerThan(int intervalInSeconds = 0)
    {
        // The flag lets the first show through even while Time.time is still under the interval.
        // For example, a call 20 s into the game with 60 would otherwise be blocked.
        if (m_hasShownInterstitial && Time.time - m_lastInterstitialShowTime < intervalInSeconds)
        {
            if (m_enableLogging)
                Debug.Log("OGMmediaAd ShowInterstitialAdIfLongerThan(" + intervalInSeconds + "): last one was shown " + (Time.time - m_lastInterstitialShowTime) + " s ago, not shown");
            return false;
        }

        if (!MmediaAdAgent.isInterstitialReady(m_interstitialApId))
        {
            if (m_enableLogging)
                Debug.Log("OGMmediaAd ShowInterstitialAdIfLongerThan(" + intervalInSeconds + "): no interstitial loaded");
            return false;
        }

        MmediaAdAgent.showInterstitial(m_interstitialApId);
        m_hasShownInterstitial = true;
        m_lastInterstitialShowTime = Time.time;

        // get the next one ready
        LoadInterstitialAd();
        return true;
    }

    public void EnableLogging(bool enableLogging = true)
    {
        m_enableLogging = enableLogging;
        // The flag gates this class's own logs. Init logs its ids only if this runs before it.
        MmediaAdAgent.enableLogging(enableLogging);
    }
}
