/// <summary>
/// Data model with a build number, first-open flag and cross-app counters.
/// </summary>
public class GameDBModel : IOGDataModel
{
    public int buildNumber = 0;
    public bool isFirstAppOpen = true;
    public int currCrossAppIdx = 0;
    public int currCrossAppImpressions = 0;
}
