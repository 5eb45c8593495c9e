/// <summary>
/// Compile-time constants; each value is inlined into every caller at build time.
/// </summary>
public static class GameCloudConfigModel
{
    public const string Sku = "unicycle";
    public const string ConfigSource = "local";
    public const int ConfigVersion = 1;
    public const bool InReview = true;
}
