/// <summary>
/// Static globals; analyticsDb must be set before any Retry press increments retries.
/// </summary>
public static class OG
{
    public static GameDb db;
    public static AnalyticsDb analyticsDb;
}
