public class GameDb
{
    //
    // IF YOU HAVE ANY CHANGES OF THE DATA STRUCTURE OF db (db == DATASTORE),
    // PLEASE INCREMENT THE VERSION HERE @dbDsVersion  ! :)
    //

    public int dbDsVersion = 0;

    /*
     * Game Stats
     */
    public float ROUND9_GAME_BEST_SCORE = 0;
    public int ROUND9_GAME_COIN = 0;
    public int ROUND9_GAME_LASTUSED = 0;
    public string ROUND9_GAME_UNLOCKABLES = string.Empty;

    /*
     * Settings
     */
    public bool ROUND9_BGM_TOGGLE = true; //bgm toggle
    public bool ROUND9_SFX_TOGGLE = true; //sfx toggle

    //MMedia Ads
    public bool showInterstitialAD = false;

    /// <summary>
    /// Seconds added up across result screens. Once past 270, OGRoot sets showInterstitialAD, which
    /// then stays true.
    /// </summary>
    public float totalPlayTime = 0;
    /// <summary>
    /// Holds Time.time at the last result screen. OGRoot.Awake resets it to 0.
    /// </summary>
    public float playTime = 0;
}
