using UnityEngine;

public class OGRoot : Singleton<OGRoot> {

    public static bool enableGameLogs = false;
    public string m_ogServerHost = OGConstant.OGServerHostName;

    private long frameCount = 0;
    private bool isPaused = false;

    void Awake()
    {
        // Set again on every Awake, so any earlier value is overwritten.
        enableGameLogs = false;

        /* OGDatastore */
        OGDatastore.Instance.gameDb.playTime = 0;
        // playTime was just set to 0, so the first result screen counts play from Time.time 0.
        OGDatastore.Instance.EnableLogging(false);
        OG.db = OGDatastore.Instance.gameDb;

        //Update ogds
        while (OG.db.dbDsVersion < OGConstant.AppDsVersion)
        {
            // Same migration as the datastore sample. 0 jumps to AppDsVersion, other versions go
            // up one at a time, and newer versions stay as they are.
            switch (OG.db.dbDsVersion)
            {
                case 0:
                    OG.db.dbDsVersion = OGConstant.AppDsVersion;
                    continue;
            }

            OG.db.dbDsVersion++;
        }

        /* MMedia Ad Start */
        OGMmediaAd.Instance.EnableLogging(false);
        OGMmediaAd.Instance.Init(OGConstant.MMediaAdIOSBannerApId,
            OGConstant.MMediaAdIOSRectangleApId,
            OGConstant.MMediaAdIOSInterstitialApId,
            OGConstant.MMediaAdAndroidBannerApId,
            OGConstant.MMediaAdAndroidRectangleApId,
            OGConstant.MMediaAdAndroidInterstitialApId,
            false,
            OGConstant.MMediaBannerAutoRefreshIntervalInSeconds);

        // register event handlers
        MmediaAdAgent.OnLeaveApplication += OnBannerClickedLeavingApp;
        // Presenting a screen pauses like leaving the app. These use += alone, so each Awake adds
        // one more subscription.
        MmediaAdAgent.OnPresentScreen += OnBannerClickedLeavingApp;
        MmediaAdAgent.OnDismissScreen += OnBannerClickedReturningToApp;
        MmediaAdAgent.OnPresentScreenInterstitial += OnInterstitialShowFullPageAd;
        MmediaAdAgent.OnDismissScreenInterstitial += OnInterstitialCloseFullPageAd;

        // load and show it first
        OGMmediaAd.Instance.LoadBannerAd(MmediaAd.AdLayout.Bottom_Centered);
        OGMmediaAd.Instance.LoadInterstitialAd();
        // The banner is set up and shown before OnEnter_HomeScreen below hides or shows it.
        OGMmediaAd.Instance.ShowBannerAd();
        /* MMedia Ad End */


        /* Cross Sell Ad Start */
        OGCrossSell.Instance.EnableLogging(false);
        OGCrossSell.Instance.Init(OGConstant.Sku,
                                    m_ogServerHost,
                                    "live",
                                    true);

        // register event handlers
        OGCrossSell.Instance.onFullAdClosedDelegate += OnAdClosed;
        // OnAdClosed shows the banner again after the full cross-sell ad hid it.
        OGCrossSell.Instance.onFullAdClickedDelegate += OnAdClicked;

        // call this inside OnEnter
        OnEnter_HomeScreen();
        /* Cross Sell Ad End */


        //MAT
        OGMat.Instance.EnableLogging(false);
        OGMat.Instance.Init(OGConstant.MatAdvertiserId, OGConstant.MatConversionKey);


        /* Analytics */
        OGAnalytics.Instance.EnableLogging(false);
        OGAnalytics.Instance.InitLocalytics(OGConstant.LocalyticsIosAppKey);

        OG.analyticsDb = OGAnalytics.Instance.db; //it is a JSON store
        // Reads customDimension only after analyticsDb is bound. Dimension 0 is set before
        // StartSession.
        OGAnalytics.Instance.SetCustomDimension(0, System.Convert.ToString(OG.analyticsDb.customDimension.minutesSpentIntervaled));

        OGAnalytics.Instance.StartSession();
        OGAnalytics.Instance.TagScreen(OGConstant.ScreenHome);

        // you should set this to at least OGConstant.GameFps if you use a lot of text items.
        Application.targetFrameRate = OGConstant.GameFps;
        Debug.Log("OGRoot of [ "+OGConstant.Sku + " ] Initialization Completed! See game info here:\n\n" + OGConstantUtil.GetGameInfo());
    }

    void Start()
    {

    }

    //********************
    // EXAMPLES
    //********************

    /*
     * HomeScreen_OnEnter()
     * This should be called in HomeScreen_OnEnter() for MMedia Ads
     * Only Banner Ads are called in HomeScreen
     */ 
	public void HomeScreen_OnEnter() {
        OGMmediaAd.Instance.HideBannerAd();
        OGMmediaAd.Instance.ShowBannerAd();
	}

    /*
     * ResultScreen_OnEnter()
     * This should be called in ResultScreen_OnEnter() for MMedia Ads
     * Both Banner Ad & Interstitial Ad are called at Result Screen. 
     * Please set your OGConstant.MMediaSecondsBeforeNextXXX to a meaningful number.
     */ 
	public void ResultScreen_OnEnter() {
        OGMmediaAd.Instance.RefreshBannerAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextBannerRefresh);

        // Show interstitial ad, in this example we show after game play time over 4 min 30 seconds
        if (OGDatastore.Instance.gameDb.showInterstitialAD)
        {
            OGMmediaAd.Instance.ShowInterstitialAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextInterstitial);
        }
        else
        {
            // Adds the seconds since the last result screen. For example, playTime 100 and
            // Time.time 250 add 150 and move playTime to 250.
            OGDatastore.Instance.gameDb.totalPlayTime += Time.time - OGDatastore.Instance.gameDb.playTime;
            OGDatastore.Instance.gameDb.playTime = Time.time;

            // 270 seconds is 4 min 30. Once passed, the flag stays set and later result screens
            // skip this tally.
            if (OGDatastore.Instance.gameDb.totalPlayTime > 270)
            {
                OGMmediaAd.Instance.ShowInterstitialAdIfLongerThan(OGConstant.MMediaSecondsBeforeNextInterstitial);
                OGDatastore.Instance.gameDb.showInterstitialAD = true;
            }
        }

        // Saved on every call so the tally and the flag survive restarts.
        OGDatastore.Instance.SaveAllModelsToDisk(true);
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
        // Hidden while the interstitial covers the screen and shown again in
        // OnInterstitialCloseFullPageAd.
        OGMmediaAd.Instance.HideBannerAd(); //please hide Banner here!

        Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnInterstitialShowFullPageAd()");
        isPaused = true;
    }

    // resume when interstitial ad is closed
    void OnInterstitialCloseFullPageAd()
    {
        OGMmediaAd.Instance.ShowBannerAd(); //please show Banner here

        Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnInterstitialCloseFullPageAd()");
        isPaused = false;
    }

    //********************************************   

    public void OnAdClosed()
    {
        OGMmediaAd.Instance.ShowBannerAd();

        Debug.Log("In OGCrossSellSample.OnAdClosed() :: This is the CallBack when ad is closed.");
    }



    public void OnAdClicked()
    {
        var dic = OGCrossSell.Instance.GetAnalyticsAttributes();

        Debug.Log("In OGCrossSellSample.OnAdClicked() :: This is the CallBack when ad is clicked. Analytics Attributes: \n" + OGUtil.ConvertDictionaryToString(dic));
    }

    public void OnEnter_HomeScreen()
    {
        // When the full cross-sell ad is shown, the banner is hidden. OnAdClosed brings it back.
        if(OGCrossSell.Instance.ShowFullAdIfLongerThan(OGConstant.CrossSellFullAdIntervalInSecs))
        {
            OGMmediaAd.Instance.HideBannerAd();
        }
        else
        {
            OGMmediaAd.Instance.ShowBannerAd();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Passes app pause and resume to Game, which notifies the IOGPausable objects it finds.
        if (pauseStatus)
        {
            Game.Pause();
        }
        else
        {
            Game.Resume();
        }
    }
}
