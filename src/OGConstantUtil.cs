/*
 * Builds one plain-text report of the game's identity by reading the static values of OGConstant
 * and then OGConfig into a single StringBuilder and returning it as one string.
 */
using System.Text;

public static class OGConstantUtil
{
    /// <summary>
    /// The game's identity from OGConstant and OGConfig, one "Name: value" a line.
    /// </summary>
    public static string GetGameInfo()
    {
        // Each chain writes the label, the value and "\n", so every entry takes one line and the
        // text ends with a newline after the last one.
        StringBuilder sb = new StringBuilder();
        sb.Append("Sku: ").Append(OGConstant.Sku).Append("\n");
        sb.Append("Bundle Id: ").Append(OGConstant.BundleId).Append("\n");
        sb.Append("Android Package Name: ").Append(OGConstant.AndroidPackageName).Append("\n");
        sb.Append("App Display Name: ").Append(OGConstant.AppDisplayName).Append("\n");
        sb.Append("Appstore App Name: ").Append(OGConstant.AppstoreAppName).Append("\n");
        sb.Append("App Version: ").Append(OGConstant.AppVersion).Append("\n");
        sb.Append("Build Number: ").Append(OGConstant.BuildNumber).Append("\n");
        sb.Append("Apple App Id: ").Append(OGConstant.AppleAppId).Append("\n");
        sb.Append("Deep Link Scheme: ").Append(OGConstant.DeepLinkScheme).Append("\n");
        sb.Append("Itunes Link: ").Append(OGConstant.ItunesLinkForWeb).Append("\n");
        sb.Append("Google Play Link: ").Append(OGConstant.GooglePlayLinkForWeb).Append("\n");
        sb.Append("Datastore Version: ").Append(OGConstant.AppDsVersion).Append("\n");
        sb.Append("Game Fps: ").Append(OGConstant.GameFps).Append("\n");
        // From here the values come from OGConfig, so entries such as the sku, bundle id, version
        // and build number appear twice, once from each source, one block after the other.
        sb.Append("Config Sku: ").Append(OGConfig.SKU).Append("\n");
        sb.Append("Config Bundle Id: ").Append(OGConfig.BUNDLE_ID).Append("\n");
        sb.Append("Config Display Name: ").Append(OGConfig.DISPLAY_NAME).Append("\n");
        sb.Append("Config App Version: ").Append(OGConfig.APP_VERSION).Append("\n");
        sb.Append("Config Build Number: ").Append(OGConfig.BUILD_NUMBER).Append("\n");
        sb.Append("Config iOS App Id: ").Append(OGConfig.IOS_APP_ID).Append("\n");
        sb.Append("Config Appstore App Name: ").Append(OGConfig.APPSTORE_APP_NAME).Append("\n");
        sb.Append("Config Deep Linking: ").Append(OGConfig.DEEP_LINKING).Append("\n");
        sb.Append("Config Target Frame Rate: ").Append(OGConfig.TARGET_FRAME_RATE).Append("\n");
        sb.Append("Company Name: ").Append(OGConfig.companyName).Append("\n");
        return sb.ToString();
    }
}
