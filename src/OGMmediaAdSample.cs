using UnityEngine;
using UnityEngine.UI;

public class OGMmediaAdSample : MonoBehaviour {

    public GameObject title;

    private long frameCount = 0;
    private bool isPaused = false;

    // must call OGRoot_Awake() to initialized OGMmediaAd BEFORE calling OGRoot_Start(), You should do this at your initialization.
    public void OGRoot_Awake()
    {
        /* MMedia Ad Start */

        OGMmediaAd.Instance.EnableLogging(true);
        // These ids and gaps come from the nested OGConstant below, not the global one.
        OGMmediaAd.Instance.Init(OGConstant.MMediaAdIOSBannerApId,
            OGConstant.MMediaAdIOSRectangleApId,
            OGConstant.MMediaAdIOSInterstitialApId,
            OGConstant.MMediaAdAndroidBannerApId,
            OGConstant.MMediaAdAndroidRectangleApId,
            OGConstant.MMediaAdAndroidInterstitialApId,
            false,
            OGConstant.MMediaBannerAutoRefreshIntervalInSeconds
            );

        // register event handlers, once however often Init is pressed
        MmediaAdAgent.OnLeaveApplication -= OnBannerClickedLeavingApp;
        // Removing and then adding keeps one subscription per event however often Init is pressed.
        MmediaAdAgent.OnLeaveApplication += OnBannerClickedLeavingApp;
        MmediaAdAgent.OnPresentScreen -= OnBannerClickedLeavingApp;
        // Presenting a screen pauses the same way as leaving the app.
        MmediaAdAgent.OnPresentScreen += OnBannerClickedLeavingApp;
        MmediaAdAgent.OnDismissScreen -= OnBannerClickedReturningToApp;
        MmediaAdAgent.OnDismissScreen += OnBannerClickedReturningToApp;
        MmediaAdAgent.OnPresentScreenInterstitial -= OnInterstitialShowFullPageAd;
        MmediaAdAgent.OnPresentScreenInterstitial += OnInterstitialShowFullPageAd;
        MmediaAdAgent.OnDismissScreenInterstitial -= OnInterstitialCloseFullPageAd;
        MmediaAdAgent.OnDismissScreenInterstitial += OnInterstitialCloseFullPageAd;

        // load and show it first
        OGMmediaAd.Instance.LoadBannerAd(MmediaAd.AdLayout.Bottom_Centered);
        OGMmediaAd.Instance.LoadInterstitialAd();
        OGMmediaAd.Instance.ShowBannerAd();

        /* MMedia Ad End */
    }

    /*
     * HomeScreen_OnEnter()
     * This should be called in HomeScreen_OnEnter() for MMedia Ads
     * Only Banner Ads are called in HomeScreen
     */
    public void HomeScreen_OnEnter()
    {
        OGMmediaAd.Instance.HideBannerAd();
        // Hide and then show, so entering the home screen always ends with the banner shown.
        OGMmediaAd.Instance.ShowBannerAd();
    }

    /*
     * ResultScreen_OnEnter()
     * This should be called in ResultScreen_OnEnter() for MMedia Ads
     * Both Banner Ad & Interstitial Ad are called at Result Screen. 
     * Please set your OGConstant.MMediaSecondsBeforeNextXXX to a meaningful number.
     */
    public void ResultScreen_OnEnter()
    {
        // Both calls are gated by elapsed seconds. See the constants below.
        OGMmediaAd.Instance.RefreshBannerAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextBannerRefresh);

        OGMmediaAd.Instance.ShowInterstitialAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextInterstitial);
    }


    // when banner ad clicked, it should leave application
    // leave application here!!
    void OnBannerClickedLeavingApp()
    {
        Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedLeavingApp()");
        isPaused = true;
    }

    void OnBannerClickedReturningToApp()
    {
        Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedReturningToApp()");
        isPaused = false;
    }

    // interstitial show at full page view
    // Leave this Scene here!
    void OnInterstitialShowFullPageAd()
    {
        Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnInterstitialShowFullPageAd()");
        isPaused = true;
    }

    // resume when interstitial ad is closed
    void OnInterstitialCloseFullPageAd()
    {
        Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnInterstitialCloseFullPageAd()");
        isPaused = false;
    }

    public void Init()
    {
        OGRoot_Awake();
        // Init still runs without title, and Update then draws nothing.
        if (title == null)
        {
            Debug.LogError("Game Object (title) is not linked in Unity Editor. Please check sample scene.");
        }
    }

    public void LoadBannerTopAd()
    {
        OGMmediaAd.Instance.LoadBannerAd(MmediaAd.AdLayout.Top_Centered);
    }


    public void LoadBannerBottomAd()
    {
        OGMmediaAd.Instance.LoadBannerAd(MmediaAd.AdLayout.Bottom_Centered);
    }

    public void ShowBannerAd()
    {
        OGMmediaAd.Instance.ShowBannerAd();
    }

    public void HideBannerAd()
    {
        OGMmediaAd.Instance.HideBannerAd();
    }

    public void RefreshBannerAd()
    {
        OGMmediaAd.Instance.RefreshBannerAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextBannerRefresh);
    }

    public void LoadInterstitialAd()
    {
        OGMmediaAd.Instance.LoadInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        OGMmediaAd.Instance.ShowInterstitialAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextInterstitial);
    }

    void Update()
    {
        // title can be unset. It also needs a Text component, which is looked up every frame.
        if(title != null)
        {
            if(!isPaused)
                title.GetComponent<Text>().text = "[ OGMmediaAd " + (frameCount++) + " ]";
            else
                title.GetComponent<Text>().text = "[ OGMmediaAd " + (frameCount) + " - PAUSED ]";
        }
    }

    /// <summary>
    /// Inside this class, this shadows the global OGConstant.
    /// </summary>
    protected static class OGConstant
    {
        /*
        * Mmedia Ads Constants
        * 
        * Each Project will be assigned a new set of Banner App ID, Rectangular App ID, Interstitial App ID
        */
        public const string MMediaAdIOSBannerApId = "YOUR_SAMPLE_MMEDIA_IOS_BANNER_APID";
        public const string MMediaAdIOSRectangleApId = "YOUR_SAMPLE_MMEDIA_IOS_RECTANGLE_APID";
        public const string MMediaAdIOSInterstitialApId = "YOUR_SAMPLE_MMEDIA_IOS_INTERSTITIAL_APID";
        public const string MMediaAdAndroidBannerApId = "YOUR_SAMPLE_MMEDIA_ANDROID_BANNER_APID";
        public const string MMediaAdAndroidRectangleApId = "YOUR_SAMPLE_MMEDIA_ANDROID_RECTANGLE_APID";
        public const string MMediaAdAndroidInterstitialApId = "YOUR_SAMPLE_MMEDIA_ANDROID_INTERSTITIAL_APID";

        /// <summary>
        /// Debug builds wait 5 seconds and other builds 60.
        /// </summary>
        public static readonly int MMediaSecondsBeforeNextInterstitial = Debug.isDebugBuild ? 5: 60;
        public static readonly int MMediaSecondsBeforeNextBannerRefresh = Debug.isDebugBuild ? 5 : 45;
        /// <summary>
        /// Not switched by build type, unlike the two above.
        /// </summary>
        public static readonly int MMediaBannerAutoRefreshIntervalInSeconds = 45;
    }
}
