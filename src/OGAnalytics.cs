using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using WellFired.Analytics;

/// <summary>
/// OGAnalytics. Tags sessions, events and screens through Localytics. The usage and player
/// statistics (db) are kept as JSON in persistentDataPath and saved after each session and tag
/// call. Events report the counts and times by their bucketed ("Intervaled") values, and the
/// characters unlocked and the last game's score, character and new-highscore flag as they are.
/// </summary>
public class OGAnalytics : Singleton<OGAnalytics>, IOGAnalytics
{
    public AnalyticsDb db;

    private bool m_enableLogging = false;

    // read-only properties (the Intervaled values) are left out of the file
    private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
    {
        IncludeFields = true,
        IgnoreReadOnlyProperties = true,
        WriteIndented = true
    };

    private static string DbPath
    {
        get { return Application.persistentDataPath + "/OGAnalyticsDb.json"; }
    }

    void Update()
    {
        if (db == null)
            return;

        // time the app is running, not game time
        db.secondsAppActive += Time.unscaledDeltaTime;
        UpdateMinutesSpent();
    }

    public void EnableLogging(bool enableLogging = true)
    {
        m_enableLogging = enableLogging;
    }

    /// <summary>
    /// Reads db from disk (a new one if there is none) and starts Localytics with the key.
    /// </summary>
    public void InitLocalytics(string localyticsIOSAppKey)
    {
        if (db == null)
            LoadDb();

        Log("InitLocalytics " + localyticsIOSAppKey);
        Localytics.Init(localyticsIOSAppKey);
    }

    public void SetCustomDimension(int dimension, string value)
    {
        Log("SetCustomDimension " + dimension + " = " + value);
        Localytics.SetCustomDimension(dimension, value);
    }

    /// <summary>
    /// Counts the days since the first active day, and one more active day when today (UTC) is
    /// past the last active day, then opens the session.
    /// </summary>
    public void StartSession()
    {
        DateTime today = DateTime.UtcNow.Date;

        db.usageAttributes.daysSinceFirstActive = (int)(today - db.dateTimeFirstActive.Date).TotalDays;
        if (today > db.dateTimeLastActive.Date)
        {
            db.usageAttributes.daysActive++;
            db.dateTimeLastActive = today;
        }
        UpdateMinutesSpent();

        Log("StartSession daysSinceFirstActive=" + db.usageAttributes.daysSinceFirstActive + " daysActive=" + db.usageAttributes.daysActive);
        Localytics.OpenSession();
        SaveDb();
    }

    public void TagEvent(string eventName, Dictionary<string, string> customAttributes = null, bool includeBasicAttributes = true)
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        if (includeBasicAttributes)
            AddBasicAttributes(attributes);
        if (customAttributes != null)
        {
            foreach (KeyValuePair<string, string> pair in customAttributes)
                attributes[pair.Key] = pair.Value;
        }

        Log("TagEvent " + eventName);
        Localytics.TagEvent(eventName, attributes);
        SaveDb();
    }

    /// <summary>
    /// Tags the event the first time for each event name and unique value; the tagged ids are
    /// kept in db.uniqueEventIds, separated by '|'.
    /// </summary>
    public void TagEventOnlyOnce(string eventName, string eventUniqueValue = null, Dictionary<string, string> extraAttributes = null, bool includeBasicAttributes = true)
    {
        string id = (eventUniqueValue == null) ? eventName : eventName + "::" + eventUniqueValue;

        if (Array.IndexOf(db.uniqueEventIds.Split('|'), id) >= 0)
        {
            Log("TagEventOnlyOnce [" + id + "] already tagged");
            return;
        }

        db.uniqueEventIds += (db.uniqueEventIds.Length > 0 ? "|" : "") + id;
        TagEvent(eventName, extraAttributes, includeBasicAttributes);
    }

    public void TagScreen(string screenName)
    {
        Log("TagScreen " + screenName);
        Localytics.TagScreen(screenName);
        SaveDb();
    }

    private void AddBasicAttributes(Dictionary<string, string> attributes)
    {
        attributes["highscore"] = Convert.ToString(db.playerAttributes.highscoreIntervaled);
        attributes["retries"] = Convert.ToString(db.playerAttributes.retriesIntervaled);
        attributes["charactersUnlocked"] = Convert.ToString(db.playerAttributes.charactersUnlocked);
        attributes["daysSinceFirstActive"] = Convert.ToString(db.usageAttributes.daysSinceFirstActiveIntervaled);
        attributes["daysActive"] = Convert.ToString(db.usageAttributes.daysActiveIntervaled);
        attributes["minutesSpent"] = Convert.ToString(db.usageAttributes.minutesSpentIntervaled);
        attributes["lastScore"] = Convert.ToString(db.gameAttributes.lastScore);
        attributes["lastCharacterUsed"] = Convert.ToString(db.gameAttributes.lastCharacterUsed);
        attributes["lastIsNewHighscore"] = Convert.ToString(db.gameAttributes.lastIsNewHighscore);
    }

    private void UpdateMinutesSpent()
    {
        int minutes = (int)(db.secondsAppActive / 60f);
        db.usageAttributes.minutesSpent = minutes;
        db.customDimension.minutesSpent = minutes;
    }

    private void LoadDb()
    {
        if (File.Exists(DbPath))
        {
            try
            {
                db = JsonSerializer.Deserialize<AnalyticsDb>(File.ReadAllText(DbPath), _jsonOptions);
            }
            catch (Exception e)
            {
                Debug.LogWarning("OGAnalytics :: Cannot read " + DbPath + ", a new AnalyticsDb is used. " + e.Message);
            }
        }

        if (db == null)
            db = new AnalyticsDb();
    }

    private void SaveDb()
    {
        File.WriteAllText(DbPath, JsonSerializer.Serialize(db, _jsonOptions));
    }

    private void Log(string msg)
    {
        if (m_enableLogging)
            Debug.Log("OGAnalytics :: " + msg);
    }
}
