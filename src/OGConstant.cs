public static class OGConstant {
    /*
     * OG Constants - These are all default constants.
     * These are hard-coded constants.
     */
    public const string Sku = "unicycle";
    /// <summary>
    /// The bundle id, the Android package name and the id in the Google Play links must stay the
    /// same.
    /// </summary>
    public const string BundleId = "com.rentelor.unicycle";
    public const string AndroidPackageName = "com.rentelor.unicycle";
    /// <summary>
    /// Must match the id inside both Itunes links below.
    /// </summary>
    public const string AppleAppId = "998274300";
    public const string AppDisplayName = "One Wheel";
    public const string AppstoreAppName = "One Wheel";
    public const string AppVersion = "1.0";
    public const int BuildNumber = 1;

    /// <summary>
    /// OGRoot.Awake uses this as Application.targetFrameRate.
    /// </summary>
    public const int GameFps = 60;

    /// <summary>
    /// This is the bundle id with its dots removed.
    /// </summary>
    public static readonly string DeepLinkScheme = "comrentelorunicycle";
    public static readonly string ItunesLinkForWeb = "https://itunes.apple.com/us/app/id998274300?mt=8";
    public static readonly string ItunesLinkForIOSDevice = "itms-apps://itunes.apple.com/us/app/id998274300?mt=8";
    public static readonly string GooglePlayLinkForWeb = "https://play.google.com/store/apps/details?id=com.rentelor.unicycle";
    public static readonly string GooglePlayLinkForAndroidDevice = "market://details?id=com.rentelor.unicycle";

    /// <summary>
    /// This is OGDatastore version control number, if you need to modify bunch of OBDatastore members, consider to raise version here,
    /// so that your previous users in field wont get error with new Datastore model!
    /// </summary>
    public static readonly int AppDsVersion = 1; //default to 1;

    /// <summary>
    /// string.Format fills {0} with the player's distance.
    /// </summary>
    public const string SocialShareMsg = "Keep Calm and Unicycle On! Beat my distance of {0} in One Wheel! #RentelorStudio";
    public const string SocialShareLink = "http://r.yoz.io/wB.c.k";

    /// <summary>
    /// Minimum gaps in seconds, passed to the IfLongerThan calls.
    /// </summary>
    public static readonly int MMediaSecondsBeforeNextInterstitial = 90;
    public static readonly int MMediaSecondsBeforeNextBannerRefresh = 45;
    public static readonly int MMediaBannerAutoRefreshIntervalInSeconds = 45;

    /// <summary>
    /// Seconds. OGRoot's home-screen cross-sell check passes this value.
    /// </summary>
    public static readonly int CrossSellFullAdIntervalInSecs = 120;

    //Mat
    public static string MatAdvertiserId = "YOUR_MAT_ADVERTISER_ID";
    public static string MatConversionKey = "YOUR_MAT_CONVERSION_KEY";

    /*
     * Analytics Constants
     */
    public static string LocalyticsIosAppKey = "YOUR_LOCALYTICS_IOS_APP_KEY";
    public static string LocalyticsAndroidAppKey = "YOUR_LOCALYTICS_ANDROID_APP_KEY";

    public const string EventCrossSellAdClicked = "CrossSell Ad Clicked";

    /*
     * Game Related Constants
     */
    public const string EventGameEnded = "Game Ended";
    public const string EventHighscoreReached = "Highscore Reached";
    public const string EventCharacterUnlocked = "Character Unlocked";
    public const string EventResultShared = "Result Shared";
    public const string EventRatedUs = "Rated Us";
    public const string ScreenHome = "Home";
    public const string ScreenInGame = "In Game";
    public const string ScreenResult = "Result";
    public const string ScreenCharacterShop = "Character Shop";

    /*
     * Mmedia Ads Constants
     * 
     * Each Project will be assigned a new set of Banner App ID, Rectangular App ID, Interstitial App ID
     */

    public const string MMediaAdIOSBannerApId = "YOUR_MMEDIA_IOS_BANNER_APID";
    public const string MMediaAdIOSRectangleApId = "YOUR_MMEDIA_IOS_RECTANGLE_APID";
    public const string MMediaAdIOSInterstitialApId = "YOUR_MMEDIA_IOS_INTERSTITIAL_APID";
    public const string MMediaAdAndroidBannerApId = "YOUR_MMEDIA_ANDROID_BANNER_APID";
    public const string MMediaAdAndroidRectangleApId = "YOUR_MMEDIA_ANDROID_RECTANGLE_APID";
    public const string MMediaAdAndroidInterstitialApId = "YOUR_MMEDIA_ANDROID_INTERSTITIAL_APID";

    /// <summary>
    /// Default for OGRoot.m_ogServerHost. A value saved in the inspector replaces it.
    /// </summary>
    public const string OGServerHostName = "http://ogserver-prod.example";
}
