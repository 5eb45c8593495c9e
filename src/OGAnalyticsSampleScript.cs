/*
 * Drives the OGAnalytics plugin from sample buttons. OGRoot_Awake enables logging, initializes
 * Localytics with the iOS key, binds OG.analyticsDb to the plugin's store, sets custom dimension 0
 * and starts a session. The other handlers fill fields in that store and then tag events or
 * screens. OGRoot_Awake must run first, because the handlers that read OG.analyticsDb throw
 * NullReferenceException while it is still null.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * This is the sample code for the analytics plugin.
 * Please make sure you only tag would be funnels.
 * You may ask sales / PM about analytics strategy.
 */

public class OGAnalyticsSampleScript : MonoBehaviour
{   

    /// <summary>
    /// Fake score for the demo, starting at 1.
    /// </summary>
    int currentScore = 1;

    public void InitBtnPressed()
    {
        OGRoot_Awake();
    }

    public void OGRoot_Awake()
    {
        OGAnalytics.Instance.EnableLogging(true);
        OGAnalytics.Instance.InitLocalytics(OGConstant.LocalyticsIosAppKey);

        OG.analyticsDb = OGAnalytics.Instance.db; //it is a JSON store
        OGAnalytics.Instance.SetCustomDimension(0, System.Convert.ToString(OG.analyticsDb.customDimension.minutesSpentIntervaled));
        OGAnalytics.Instance.StartSession();
    }

    public void OnGameEnded()
    {
        // The score is recorded before it grows. The first call records 1, and int Random.Range(1,
        // 5) adds 1 to 4 because its upper bound is exclusive.
        OG.analyticsDb.gameAttributes.lastScore = currentScore;
        currentScore += Random.Range(1, 5);
        OG.analyticsDb.gameAttributes.lastCharacterUsed = 3;

        // The comparison is strict, so a score equal to the stored best is not a new highscore.
        if (OG.analyticsDb.playerAttributes.highscore < OG.analyticsDb.gameAttributes.lastScore)
        {
            OG.analyticsDb.playerAttributes.highscore = OG.analyticsDb.gameAttributes.lastScore;
            OG.analyticsDb.gameAttributes.lastIsNewHighscore = true;
        }
        else
        {
            OG.analyticsDb.gameAttributes.lastIsNewHighscore = false;
        }
        OG.analyticsDb.playerAttributes.retries += 1;

        OGAnalytics.Instance.TagEvent(OGConstant.EventGameEnded);
    }

    public void OnNewHighscore()
    {
        // Fakes a new best by adding 5 to the stored highscore and copying it into the last game's
        // attributes.
        int highscore = OG.analyticsDb.playerAttributes.highscore + 5;
        OG.analyticsDb.playerAttributes.highscore = highscore;
        OG.analyticsDb.gameAttributes.lastScore = highscore;
        OG.analyticsDb.gameAttributes.lastIsNewHighscore = true;
        // Tags the event through TagEventOnlyOnce, passing highscoreIntervaled as a string.
        OGAnalytics.Instance.TagEventOnlyOnce(OGConstant.EventHighscoreReached, System.Convert.ToString(OG.analyticsDb.playerAttributes.highscoreIntervaled));
    }

    public void OnCharacterUnlocked()
    {
        // The int overload excludes the upper bound, so the index is 0 to 4.
        int unlockedCharacterIndex = Random.Range(0, 5);
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add("unlockedCharacterIndex", System.Convert.ToString(unlockedCharacterIndex));
        OG.analyticsDb.playerAttributes.charactersUnlocked += 1;
        OGAnalytics.Instance.TagEvent(OGConstant.EventCharacterUnlocked, attributes);
    }

    public void OnSharedResult()
    {
        OGAnalytics.Instance.TagEventOnlyOnce(OGConstant.EventResultShared);
    }

    // numOfStars must be between 1 to 5 
    public void OnRatedUs()
    {
        // An exclusive bound of 6 keeps the result within 1 to 5.
        int numOfStars = Random.Range(1, 6);
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add("numOfStars", System.Convert.ToString(numOfStars));
        OGAnalytics.Instance.TagEventOnlyOnce(OGConstant.EventRatedUs, System.Convert.ToString(numOfStars), attributes);
    }

    public void OnEnterHomeScreen()
    {
        // Four separate TagScreen calls, one for each screen name.
        OGAnalytics.Instance.TagScreen(OGConstant.ScreenHome);
        OGAnalytics.Instance.TagScreen(OGConstant.ScreenInGame);
        OGAnalytics.Instance.TagScreen(OGConstant.ScreenResult);
        OGAnalytics.Instance.TagScreen(OGConstant.ScreenCharacterShop);
    }

    /// <summary>
    /// This nested class shadows the global OGConstant inside this class, so these sample keys and
    /// names are used here, not the game's.
    /// </summary>
    protected static class OGConstant
    {
        public const string EventGameEnded = "Game Ended";
        public const string EventHighscoreReached = "Highscore Reached";
        public const string EventCharacterUnlocked = "Character Unlocked";
        public const string EventResultShared = "Result Shared";
        public const string EventRatedUs = "Rated Us";
        public const string ScreenHome = "Home";
        public const string ScreenInGame = "In Game";
        public const string ScreenResult = "Result";
        public const string ScreenCharacterShop = "Character Shop";

        public static string LocalyticsIosAppKey = "YOUR_SAMPLE_LOCALYTICS_IOS_APP_KEY";
        public static string LocalyticsAndroidAppKey = "YOUR_SAMPLE_LOCALYTICS_ANDROID_APP_KEY";
    }

    // GLOBAL VARIABLES
    protected static class OG
    {
        /// <summary>
        /// Static, so it is shared by all instances of this component. It stays null until
        /// OGRoot_Awake assigns it.
        /// </summary>
        public static AnalyticsDb analyticsDb;
    }
}
