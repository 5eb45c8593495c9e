/*
 * Holds one player's analytics state as plain data: seconds the app was active, the first and last
 * active dates, and nested groups for player, usage, last-game and custom-dimension values. Each
 * intervaled property passes its raw counter and a fixed ascending list of thresholds to
 * OGUtil.RoundUpToNearestNumber, so a report can send the bucketed value instead of the raw one.
 */
using UnityEngine;
using WellFired.Analytics;

public class AnalyticsDb 
{
    public class PlayerAttribute
    {
        public int highscore = 0;
        public int retries = 0;
        public int charactersUnlocked = 1;

        /// <summary>
        /// The threshold lists differ from property to property: highscore's list starts at 5 while
        /// retries' starts at 0, so the two bucketings are not interchangeable.
        /// </summary>
        public int highscoreIntervaled { get { return OGUtil.RoundUpToNearestNumber(highscore, 5, 10, 20, 30, 40, 50, 100, 200, 500, 1000); } }
        public int retriesIntervaled { get { return OGUtil.RoundUpToNearestNumber(retries, 0, 10, 25, 50, 75, 100, 200, 300, 400, 500, 1000, 5000, 10000); } }
    }

    public class GameAttributes
    {
        public int lastScore = 0;
        public int lastCharacterUsed;
        public bool lastIsNewHighscore;
    }

    public class UsageAttribute
    {
        public int daysSinceFirstActive = 0;
        public int daysActive = 0;
        public int minutesSpent = 0;

        public int daysSinceFirstActiveIntervaled { get { return OGUtil.RoundUpToNearestNumber(daysSinceFirstActive, 0, 1, 3, 5, 10, 15, 20, 25, 30, 60, 90, 180); } }
        public int daysActiveIntervaled { get { return OGUtil.RoundUpToNearestNumber( daysActive, 0, 1, 3, 5, 10, 15, 20, 25, 30, 60, 90, 180); } }
        public int minutesSpentIntervaled { get { return OGUtil.RoundUpToNearestNumber(minutesSpent, 0, 1, 3, 5, 10, 20, 30, 60, 120, 300, 600, 1800); } }
    }

    //every _custom_dimensions variable should have its intervaled declared for it to be value 
    public class CustomDimension
    {
        public int minutesSpent = 0;
        public int minutesSpentIntervaled { get { return OGUtil.RoundUpToNearestNumber(minutesSpent, 1, 3, 10, 60, 180); } }
    }

    public float secondsAppActive = 0;
    /// <summary>
    /// Both dates take the current UTC day with the time part dropped, so a new record starts with
    /// first and last active on the same day.
    /// </summary>
    public System.DateTime dateTimeFirstActive = System.DateTime.UtcNow.Date;
	public System.DateTime dateTimeLastActive = System.DateTime.UtcNow.Date;
    public PlayerAttribute playerAttributes = new PlayerAttribute();
    public UsageAttribute usageAttributes = new UsageAttribute();
    public GameAttributes gameAttributes = new GameAttributes();
    public CustomDimension customDimension = new CustomDimension();

    public string uniqueEventIds = "";
}
