/*
 * Shows a full-screen cross-sell ad for another app and reports whether it was clicked or
 * dismissed. Init reads the kept GameDBModel, stores the current build and loads the cloud config,
 * which gives OGCrossSellMgr its games. ShowFullAdIfLongerThan reloads the config, then shows
 * nothing while in review, before the minimum gap has passed, or when OGCrossSellMgr has no ready
 * app. Otherwise it builds a dimmed background and an ad sprite with a collider, and Update turns
 * the next touch into a click or a close. ClearData deletes the downloaded files and the kept
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class OGCrossSell : Singleton<OGCrossSell>, IOGCrossSell
{
    public delegate void OnFullAdClosedDelegate();
    public delegate void OnFullAdClickedDelegate();

    /// <summary>
    /// Invoked after the ad is removed and after a click has opened the store; when null, nothing
    /// is notified.
    /// </summary>
    public OnFullAdClosedDelegate onFullAdClosedDelegate { get; set; }
    public OnFullAdClickedDelegate onFullAdClickedDelegate { get; set; }

    private bool m_enableLogging = false;

    private string m_sku;
    private string m_serverHost;

    private GameDBModel m_dbModel;
    private GameCCModel m_ccModel;

    /// <summary>
    /// Needed because m_lastFullAdTime starts at 0: with a 60 s gap and no flag, a first request at
    /// Time.time 10 would be refused.
    /// </summary>
    private bool m_hasShownFullAd = false;
    private float m_lastFullAdTime = 0f;

    // the app of the full ad on screen (or the last one shown)
    private CrossApp m_shownApp;
    private GameObject m_fullAdBackground;
    private GameObject m_fullAd;
    // the full ad's object, which OInputMgr lets alone take a touch while it is up
    public const string FullAdName = "OGCrossSellFullAd";
    // a touch began while the full ad was up
    private bool m_touchBegan;

    public void EnableLogging(bool enableLogging)
    {
        m_enableLogging = enableLogging;
    }

    public void Init(string sku, string serverHost, string environment, bool isPortrait = true)
    {
        m_sku = sku;
        m_serverHost = serverHost;

        // the state kept between runs
        m_dbModel = new GameDBModel();
        // The log below shows the values from the previous run, since the flag and the build
        // number are overwritten only afterwards.
        m_dbModel.fromHashTable(OGDataStoreMgr.Instance.loadDSModelFromDisk<GameDBModel>());

        if (m_enableLogging)
            Debug.Log("OGCrossSell Init sku: " + m_sku + " server: " + m_serverHost + " environment: " + environment + " portrait: " + isPortrait
                      + " first app open: " + m_dbModel.isFirstAppOpen + " last build: " + m_dbModel.buildNumber);

        m_dbModel.isFirstAppOpen = false;
        m_dbModel.buildNumber = OGConstant.BuildNumber;
        // Saved right away, so the next run sees isFirstAppOpen false even if this one ends early.
        OGDataStoreMgr.Instance.saveDSModelToDisk<GameDBModel>(m_dbModel.toHashTable());

        LoadConfig(true);
    }

    // Reads the cloud config (GameCCModel and CrossSellModel) and hands the games to OGCrossSellMgr,
    // which downloads their assets. Handing games on restarts its rotation, so after Init only a
    // config with games it does not have yet is handed on.
    private void LoadConfig(bool handAllGames)
    {
        OGCloudConfigMgr.Instance.setServerURL(m_serverHost + "/");
        OGCloudConfigMgr.Instance.sku = m_sku;

        m_ccModel = new GameCCModel();
        m_ccModel.fromHashTable(OGCloudConfigMgr.Instance.loadCCModelFromDisk<GameCCModel>());

        CrossSellModel csModel = new CrossSellModel();
        csModel.fromHashTable(OGCloudConfigMgr.Instance.loadCCModelFromDisk<CrossSellModel>());

        // The impression setting is refreshed on every load, even when the games are not handed
        // on.
        OGCrossSellMgr.Instance.impressions = m_ccModel.crossSellImpressions;

        // For example, if OGCrossSellMgr holds A and B and the config lists A, B and C, C is
        // unknown and the whole config is handed on; a list of only A and B is not.
        bool hasNewGames = handAllGames;
        foreach (CrossGameModel game in csModel.Games)
        {
            bool known = false;
            foreach (CrossApp app in OGCrossSellMgr.Instance.apps)
            {
                if (app.sku == game.sku)
                {
                    known = true;
                    break;
                }
            }
            if (!known)
                hasNewGames = true;
        }

        if (hasNewGames)
            OGCrossSellMgr.Instance.downloadCrossSellAssetsAsync(csModel);

        if (m_enableLogging)
            Debug.Log("OGCrossSell LoadConfig source: " + m_ccModel.configSource + " inReview: " + m_ccModel.inReview
                      + " impressions: " + m_ccModel.crossSellImpressions + " games: " + csModel.Games.Count + " handed on: " + hasNewGames);
    }

    public bool ShowFullAdIfLongerThan(int secondsAfterPreviousShow)
    {
        // The config is read from disk again on every request, so a newer downloaded file changes
        // the review flag and the impressions for this call.
        LoadConfig(false);

        if (m_ccModel.inReview)
        {
            if (m_enableLogging)
                Debug.Log("OGCrossSell ShowFullAdIfLongerThan: in review, no ad");
            return false;
        }

        // Example: the last ad was at 100 s and the gap is 60, so at 130 s the difference is 30,
        // which is below 60, and no ad is shown.
        if (m_hasShownFullAd && Time.time - m_lastFullAdTime < secondsAfterPreviousShow)
        {
            if (m_enableLogging)
                Debug.Log("OGCrossSell ShowFullAdIfLongerThan(" + secondsAfterPreviousShow + "): last ad was " + (Time.time - m_lastFullAdTime) + " s ago, no ad");
            return false;
        }

        CrossApp app = OGCrossSellMgr.Instance.getNextCrossApp();
        // An app whose assets are not ready yet gives false and leaves the timestamp alone, so the
        // next call can try again.
        if (app == null || !app.isReady)
        {
            if (m_enableLogging)
                Debug.Log("OGCrossSell ShowFullAdIfLongerThan: no cross app ready");
            return false;
        }

        ShowFullAd(app);
        m_hasShownFullAd = true;
        m_lastFullAdTime = Time.time;
        return true;
    }

    private void ShowFullAd(CrossApp app)
    {
        m_shownApp = app;
        // Cleared for each new ad, so only a touch that begins after this ad appears can close or
        // click it.
        m_touchBegan = false;

        string layer = SortingLayer.NameOf(SORTING_LAYER.NOTIFICATION);
        Vector3 cameraPos = Camera.main.transform.position;
        // Both objects sit at the camera's x and y on the notification layer; the ad's sorting
        // order 1 draws it over the background's 0.
        Vector3 pos = new Vector3(cameraPos.x, cameraPos.y, 0f);

        m_fullAdBackground = OFullscreenSprite.InstantiateFullscreenSprite("OGCrossSellFullAdBackground", new Color(0f, 0f, 0f, 0.75f), layer, 0);
        m_fullAdBackground.transform.position = pos;

        m_fullAd = new GameObject(FullAdName);
        SpriteRenderer spriteRenderer = m_fullAd.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = app.adcreative.sprite;
        spriteRenderer.sortingLayerName = layer;
        spriteRenderer.sortingOrder = 1;
        BoxCollider2D box = m_fullAd.AddComponent<BoxCollider2D>();
        // The collider matches the sprite's bounds, so the touch test in Update covers the visible
        // picture.
        box.size = spriteRenderer.sprite.bounds.size;
        m_fullAd.transform.position = pos;

        if (m_enableLogging)
            Debug.Log("OGCrossSell ShowFullAd " + app.sku + " (" + app.appName + ")");
    }

    private void CloseFullAd()
    {
        Destroy(m_fullAd);
        Destroy(m_fullAdBackground);
        // Nulling the fields makes Update return at its first check from now on.
        m_fullAd = null;
        m_fullAdBackground = null;
    }

    void Update()
    {
        if (m_fullAd == null)
            return;

        // Only a touch that begins while the ad is up counts, not the release that opened it.
        if (OInputMgr.Instance.isTouchDown())
            m_touchBegan = true;

        if (OInputMgr.Instance.isTouchUp() && m_touchBegan)
        {
            // A release on the ad counts as a click; a release anywhere else closes it.
            if (OInputMgr.Instance.isSpriteTouch(m_fullAd))
                FullAdClicked();
            else
                FullAdClosed();
        }
    }

    public void FullAdClosed()
    {
        if (m_enableLogging)
            Debug.Log("OGCrossSell FullAdClosed");

        CloseFullAd();

        if (onFullAdClosedDelegate != null)
            onFullAdClosedDelegate();
    }

    public void FullAdClicked()
    {
        if (m_enableLogging)
            Debug.Log("OGCrossSell FullAdClicked " + m_shownApp.sku);

        // The clicked delegate runs before CloseFullAd, while the ad is still on screen, and the
        // closed delegate is not called on this path.
        OGNativeAppStore.Instance.OpenDeviceAppStore(m_shownApp.itunesAppId, m_shownApp.androidPackage);

        if (onFullAdClickedDelegate != null)
            onFullAdClickedDelegate();

        CloseFullAd();
    }

    public Dictionary<string, string> GetAnalyticsAttributes()
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        // Empty before any ad has been shown; after that it describes the last app shown, even
        // once its ad is closed.
        if (m_shownApp != null)
        {
            attributes.Add("sku", m_shownApp.sku);
            attributes.Add("appName", m_shownApp.appName);
            attributes.Add("incentiveLevel", m_shownApp.incentiveLevel.ToString());
        }
        return attributes;
    }

    public void ClearData()
    {
        string dataPath = Application.persistentDataPath;

        // downloaded config
        File.Delete(dataPath + "/OGCloudCfg.json");
        File.Delete(dataPath + "/OGCloudCfg.json.new");

        // downloaded assets
        foreach (string file in Directory.GetFiles(dataPath, "CrossSell_*"))
            File.Delete(file);

        // kept state
        m_dbModel = new GameDBModel();
        // A fresh model is written over the kept one, so the next Init reads its default values.
        OGDataStoreMgr.Instance.saveDSModelToDisk<GameDBModel>(m_dbModel.toHashTable());

        // the managers start afresh on their next use
        Destroy(OGCloudConfigMgr.Instance.gameObject);
        Destroy(OGCrossSellMgr.Instance.gameObject);

        if (m_enableLogging)
            Debug.Log("OGCrossSell ClearData done");
    }
}
