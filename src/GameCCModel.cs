/// <summary>
/// Each field's comment names its config key, and the initializer is its default.
/// </summary>
public class GameCCModel : IOGDataModel
{
    // Key - configSource
    public string configSource = "Default";
    // Key - inReview
    public bool inReview = true;
    // Key - refreshIntervalInHours
    public double refreshIntervalInHours = 1.0;
    // Key - crossSellImpressions
    public int crossSellImpressions = 3;
}
