/// <summary>
/// Compile-time build settings: identifiers, display name, version, build number, deep-link scheme,
/// frame-rate target and two server endpoints. Each is const and inlined into its callers, so a
/// changed value reaches a caller only when that assembly is rebuilt.
/// </summary>
public static class OGConfig
{
    public const string SKU = "unicycle";
    public const string BUNDLE_ID = "com.rentelor.unicycle";
    public const string DISPLAY_NAME = "One Wheel";
    public const string APP_VERSION = "1.0";
    public const int BUILD_NUMBER = 1;
    public const string IOS_APP_ID = "";
    public const string APPSTORE_APP_NAME = "";
    public const string DEEP_LINKING = "unicycle://";
    public const string REPOSITORY_URL = "https://developer@repo.example/gamedev/demogames.git";
    public const int TARGET_FRAME_RATE = 60;
    public const string companyName = "Rentelor Studio";
    public const bool iOSExitOnSuspend = false;
    public const bool iOSPrerenderedIcon = true;
    public const string TEST_SERVER_URL = "http://203.0.113.17:8080/";
    public const string PRODUCT_SERVER_URL = "http://203.0.113.188:8080/";
}
