/*
 * Keeps a cloud config JSON file in persistent storage and serves its sections as Hashtables keyed
 * by model type name. New copies are downloaded into a .new file beside the current one and moved
 * over it, either at once by the debug methods or asynchronously, in which case the move waits for
 * a later loadCCModelFromDisk call. Also defines the cross-sell models decoded from that config,
 * and asset classes that compare local files with expected MD5 hashes, download replacements when
 * they differ and build sprites from them.
 */
using UnityEngine;
using System.IO;
using System.ComponentModel;
using System.Net;
using System;
using System.Collections;
using System.Collections.Generic;

public class OGCloudConfigMgr : Singleton<OGCloudConfigMgr>
{
    /// <summary>
    /// Decoded config whose values are themselves JSON strings, one per model type; replaced only
    /// by a successful decode, so an unreadable file keeps the previous table.
    /// </summary>
    private Hashtable m_json_cc = null;

    /// <summary>
    /// Set while an async download runs; loadCCModelFromDisk skips updateConfig until the
    /// completion callback clears it.
    /// </summary>
    private bool m_is_downloading;
    /// <summary>
    /// True when a finished download waits in the .new file to be moved over the current config.
    /// </summary>
    private bool m_has_new_config = false;

    private string m_json_cc_name = string.Empty;
    private string m_json_cc_path = string.Empty;

    private string m_cc_server = string.Empty;
    private string m_cc_sku = string.Empty;
    private string m_cc_os = string.Empty;
    private string m_cc_src = string.Empty;

    public OGCloudConfigMgr()
    {
        m_json_cc_name = "OGCloudCfg";
        m_json_cc_path = Application.persistentDataPath + "/" + m_json_cc_name + ".json";

        m_cc_server = "http://203.0.113.10:8080/";
        m_cc_sku = "_Default";
        // Only Android maps to Android; iPhone and every other platform, the editor included, use
        // iOS.
        m_cc_os = (Application.platform == RuntimePlatform.IPhonePlayer) ? "iOS" :
               ((Application.platform == RuntimePlatform.Android) ? "Android" : "iOS");

        m_json_cc = new Hashtable();

        // A .new file left from an earlier run counts as pending, so the first updateConfig moves
        // it in without downloading.
        m_has_new_config = File.Exists(m_json_cc_path + ".new");
        m_is_downloading = false;
    }

    public Hashtable jsonTable
    {
        get { return m_json_cc; }
    }

    public string platform
    {
        get { return m_cc_os; }
        set { this.m_cc_os = value; }
    }

    public string sku
    {
        get { return m_cc_sku; }
        set { this.m_cc_sku = value; }
    }

    /// <summary>
    /// The URL is joined to the rest of the path without a separator, so it must end with a slash.
    /// </summary>
    public void setServerURL(string url)
    {
        this.m_cc_server = url;
    }

    /// <summary>
    /// Calls updateConfig unless a download is running, then decodes the entry named after T, e.g.
    /// GameCCModel; a missing or undecodable entry falls back to a new T's defaults, and a T that
    /// is not an IOGDataModel yields null. A download started by this call is only read on a later
    /// call, after its callback has run.
    /// </summary>
    public Hashtable loadCCModelFromDisk<T>() where T : class, new()
    {
        Hashtable ccTable = null;
        
        string typeName = typeof(T).Name;
        
        if (!m_is_downloading)
            updateConfig();

        if (m_json_cc.ContainsKey(typeName))
        {
            try
            {
                ccTable = OGJsonHelper.jsonDecode(m_json_cc[typeName].ToString()) as Hashtable;
            }
            catch (Exception e)
            {
                Debug.Log("[JsonException]: " + e.ToString());
            }
        }

        if (ccTable == null)
        {
            IOGDataModel data = new T() as IOGDataModel;

            if(data != null)
            {
                ccTable = data.toHashTable();
            }
            else
            {
                Debug.Log("[Error]: Cannot new " + typeName + " !");
            }
        }

        return ccTable;
    }

    /// <summary>
    /// Builds server + Games/{Live|Staging}/CloudConfig/{sku}/{os}/OGCloudCfg.json; with the
    /// default sku on Android the live path ends
    /// Games/Live/CloudConfig/_Default/Android/OGCloudCfg.json.
    /// </summary>
    private string getCloudCfgPath(bool isLive)
    {
        string env = string.Empty;

        if (isLive)
            env = "Live";
        else
            env = "Staging";
        return m_cc_server + "Games/" + env + "/CloudConfig/" + m_cc_sku + "/" + m_cc_os + "/" + m_json_cc_name + ".json";
    }

    /// <summary>
    /// Blocks on a download of the staging file, which replaces the current config and is reloaded
    /// at once, and returns the URL as text; the debug_ prefix is the one Backdoor strips from
    /// button labels.
    /// </summary>
    public string debug_DownloadStagingConfig()
    {
        string result = string.Empty;

        string path = getCloudCfgPath(false);

        result += "[debug_DownloadStagingConfig]";
        result += "[URL]: " + path;

        downloadCfgFromWebImmed(path);
        loadFromDisk();
        
        Debug.Log("path = " + path);

        return result;
    }

    public string debug_DownloadLiveConfig()
    {
        string result = string.Empty;

        string path = getCloudCfgPath(true);

        result += "[debug_DownloadLiveConfig]";
        result += "[URL]: " + path;

        downloadCfgFromWebImmed(path);
        loadFromDisk();

        Debug.Log("path = " + path);

        return result;
    }

    public string debug_DumpInfo()
    {
        string result = string.Empty;

        result += "[" + this.GetType().Name + "] Dump Info >>\n";
        result += "SKU: " + m_cc_sku + "\n";
        result += "Platform: " + m_cc_os + "\n";
        result += "Server: " + m_cc_server + "\n";
        result += "Json File: " + m_json_cc_path + "\n";
        result += "Json Content: \n";

        // Hashtable enumeration order is unspecified, so entries may appear in any order.
        foreach (DictionaryEntry de in m_json_cc)
        {
            result += de.Key.ToString() + " : " + de.Value.ToString() + "\n";
        }

        result += "[" + this.GetType().Name + "] Dump Info <<\n";

        return result;
    }

    //----------------------------------------------------------------------------------------------------
    private void updateConfig()
    {
        // Either installs a pending download or, when none is pending, may start an async download
        // of a file over an hour old; either way the current file is reloaded, so a download
        // started now only shows on a later call.
        Debug.Log("updateConfig");
        if(m_has_new_config == true)
        {
            Debug.Log("updateConfig has new Config");
            if (File.Exists(m_json_cc_path + ".new"))
            {
                // Deleted first because File.Move fails when the destination exists.
                if (File.Exists(m_json_cc_path))
                    File.Delete(m_json_cc_path);

                File.Move(m_json_cc_path + ".new", m_json_cc_path);
                // If the flag is set but the .new file is gone, the flag stays set and no download
                // is started.
                m_has_new_config = false;
            }
        }else{
            Debug.Log("updateConfig downloadCfgFromWebPeriod");
            downloadCfgFromWebPeriod(1.0);
        }

        loadFromDisk();        
    }

    private void loadFromDisk()
    {
        // A missing file leaves the table unchanged.
        if (File.Exists(m_json_cc_path))
        {
            FileInfo fi = new FileInfo(m_json_cc_path);

            // A zero-length file is taken as an interrupted download and deleted, leaving the
            // table unchanged.
            if (fi.Length > 0)
            {
                string json = File.ReadAllText(m_json_cc_path);
                try
                {
                    Hashtable hashTable = OGJsonHelper.jsonDecode(json) as Hashtable;
                    if (hashTable != null)
                    {
                        m_json_cc = hashTable;
                    }
                    else
                    {
                        Debug.Log("[JsonFailed] Deserialize failed !");
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("[JsonException]: " + e.ToString());
                }
            }
            else
            {
                File.Delete(m_json_cc_path);
                Debug.Log("[EmptyFile] Downloaded file not completed !");
            }
        }
    }

    /// <summary>
    /// Downloads the live config when no file exists or it is at least expiredHours old; a file
    /// written at 10:00 with 1 hour is refreshed from 11:00 on.
    /// </summary>
    private void downloadCfgFromWebPeriod(double expiredHours)
    {
        // Stored in the field because the async download and its callback read the URL from there.
        m_cc_src = getCloudCfgPath(true);

        if (File.Exists(m_json_cc_path))
        {
            DateTime lastWriteTime = File.GetLastWriteTime(m_json_cc_path);

            if (DateTime.Now >= lastWriteTime.AddHours(expiredHours))
                downloadCfgFromWebAsync(m_cc_src);
        }
        else
        {
            downloadCfgFromWebAsync(m_cc_src);
        }
    }

    /// <summary>
    /// Runs when the async download ends: failure deletes the partial .new file, success only sets
    /// the pending flag and leaves the move to the next updateConfig. Clearing m_is_downloading in
    /// both cases lets loadCCModelFromDisk call updateConfig again.
    /// </summary>
    private void downloadCompleteCallback(object sender, AsyncCompletedEventArgs e)
    {
        if (e.Cancelled || e.Error != null)
        {
            Debug.Log("[Download Failed]: Canceled:" + e.Cancelled + " Info:" + e.Error.ToString() + " " + m_cc_src);

            if (File.Exists(m_json_cc_path + ".new"))
                File.Delete(m_json_cc_path + ".new");
        }
        else
        {
            m_has_new_config = true;
            Debug.Log("[Download Success]: " + m_cc_src);
        }

        m_is_downloading = false;
    }

    private void downloadCfgFromWebAsync(string path)
    {
        Debug.Log("downloadCfgFromWebAsync " + path);
        WebClient wc = new WebClient();
        try
        {
            // Set before starting so loadCCModelFromDisk does not start a second download
            // meanwhile.
            m_is_downloading = true;
            Uri urlPath = new Uri(m_cc_src);
            wc.DownloadFileCompleted += new AsyncCompletedEventHandler(downloadCompleteCallback);
            wc.DownloadFileAsync(urlPath, m_json_cc_path + ".new");
        }
        catch (WebException e)
        {
            // Undoes the started state and removes any partial file.
            m_is_downloading = false;

            if (File.Exists(m_json_cc_path + ".new"))
                File.Delete(m_json_cc_path + ".new");

            Debug.Log("[Download Failed]: " + e.ToString() + " " + m_cc_src);
        }
    }

    /// <summary>
    /// Synchronous counterpart used by the debug methods: blocks until the file is written, moves
    /// it over the current config at once and leaves m_has_new_config and m_is_downloading
    /// untouched.
    /// </summary>
    private void downloadCfgFromWebImmed(string path)
    {
        using WebClient wc = new WebClient();
        try
        {
            Uri urlPath = new Uri(path);
            wc.DownloadFile(urlPath, m_json_cc_path + ".new");

            if (File.Exists(m_json_cc_path + ".new"))
            {
                if (File.Exists(m_json_cc_path))
                    File.Delete(m_json_cc_path);

                File.Move(m_json_cc_path + ".new", m_json_cc_path);
            }

            Debug.Log("[Download Success]: " + urlPath);

        }
        catch (WebException e)
        {
            if (File.Exists(m_json_cc_path + ".new"))
                File.Delete(m_json_cc_path + ".new");

            Debug.Log("[Download Failed]: " + e.ToString() + " " + m_cc_src);
        }
    }

    private string formatToJson(Hashtable cc)
    {
        if (cc == null)
            return null;

        string result = string.Empty;

        int counter = 0;

        foreach (DictionaryEntry de in cc)
        {
            result += "\"" + de.Key.ToString() + "\":" + de.Value.ToString();

            if (++counter < cc.Count)
                result += ",";
        }

        result = "{" + result + "}";

        return result;
    }

}

/// <summary>
/// Location, expected MD5 hash and pixel size of one cross-sell image.
/// </summary>
public class CrossImage : IOGDataModel
{
    public string path;
    public string hash;
    public int width;
    public int height;
}

/// <summary>
/// One cross-sell game entry; the constructor fills built-in defaults that fromHashTable overwrites
/// key by key.
/// </summary>
public class CrossGameModel : IOGDataModel
{
    public string sku;
    public string appName;
    public string itunesAppId;
    public string androidPackage;
    public string deepLink;

    public CrossImage icon;
    public CrossImage adcreative;

    public int incentiveLevel;

    public CrossGameModel()
    {
        sku = "tough2";
        appName = "30-in-1 Toughest Game Ever 2";
        itunesAppId = "YOUR_CROSS_SELL_APPLE_APP_ID";
        androidPackage = "org.rentelor.games";
        deepLink = string.Empty;

        icon = new CrossImage();
        icon.path = "http://203.0.113.10:8080/Games/Live/CrossSell/tough2/icon.jpg";
        icon.hash = "1D3C26DD97607F9640E8860CCA2FA988";
        icon.width = 100;
        icon.height = 100;

        adcreative = new CrossImage();
        adcreative.path = "http://203.0.113.10:8080/Games/Live/CrossSell/tough2/image.jpg";
        adcreative.hash = "1C3F359CE21FF95FA4D0F9D1DEEC0E84";
        adcreative.width = 480;
        adcreative.height = 850;

        incentiveLevel = 1;
    }

    /// <summary>
    /// Only keys present overwrite fields, so a partial entry keeps the remaining defaults; icon
    /// and adcreative arrive as JSON strings and are decoded again into CrossImage.
    /// </summary>
    public override void fromHashTable(Hashtable dic)
    {
        if (dic.ContainsKey("sku"))
        {
            this.sku = System.Convert.ToString(dic["sku"]);
        }
        if (dic.ContainsKey("appName"))
        {
            this.appName = System.Convert.ToString(dic["appName"]);
        }
        if (dic.ContainsKey("itunesAppId"))
        {
            this.itunesAppId = System.Convert.ToString(dic["itunesAppId"]);
        }
        if (dic.ContainsKey("androidPackage"))
        {
            this.androidPackage = System.Convert.ToString(dic["androidPackage"]);
        }
        if (dic.ContainsKey("deepLink"))
        {
            this.deepLink = System.Convert.ToString(dic["deepLink"]);
        }
        if (dic.ContainsKey("icon"))
        {
            CrossImage image = new CrossImage();
            image.fromHashTable(OGJsonHelper.jsonDecode(System.Convert.ToString(dic["icon"])) as Hashtable);
            this.icon = image;
        }
        if (dic.ContainsKey("adcreative"))
        {
            CrossImage image = new CrossImage();
            image.fromHashTable(OGJsonHelper.jsonDecode(System.Convert.ToString(dic["adcreative"])) as Hashtable);
            this.adcreative = image;
        }
        if (dic.ContainsKey("incentiveLevel"))
        {
            this.incentiveLevel = System.Convert.ToInt32(dic["incentiveLevel"]);
        }
    }

    /// <summary>
    /// Mirrors fromHashTable: images are nested as JSON strings rather than objects, so the result
    /// reads back through it.
    /// </summary>
    public override Hashtable toHashTable()
    {
        Hashtable hashTable = new Hashtable();

        hashTable.Add("sku", sku);
        hashTable.Add("appName", appName);
        hashTable.Add("itunesAppId", itunesAppId);
        hashTable.Add("androidPackage", androidPackage);
        hashTable.Add("deepLink", deepLink);
        hashTable.Add("icon", OGJsonHelper.jsonEncode(icon.toHashTable()));
        hashTable.Add("adcreative", OGJsonHelper.jsonEncode(adcreative.toHashTable()));
        hashTable.Add("incentiveLevel", incentiveLevel);

        return hashTable;
    }
}

public class CrossSellModel : IOGDataModel
{
    public List<CrossGameModel> Games;

    public CrossSellModel()
    {
        Games = new List<CrossGameModel>();
    }   

    public override void fromHashTable(Hashtable dic)
    {

        if(dic.ContainsKey("CrossGameModel"))
        {
            // The key holds a JSON string of an object whose values are JSON strings of games; the
            // object's own keys are ignored when reading.
            Hashtable crossAppsHashTable = OGJsonHelper.jsonDecode(System.Convert.ToString(dic["CrossGameModel"])) as Hashtable;

            if(crossAppsHashTable != null)
            {
                List<CrossGameModel> cgms = new List<CrossGameModel>();
                // Games follow Hashtable enumeration order, which is unspecified, not the order in
                // the source JSON.
                foreach(DictionaryEntry de in crossAppsHashTable)
                {
                    CrossGameModel cgm = new CrossGameModel();
                    cgm.fromHashTable(OGJsonHelper.jsonDecode(System.Convert.ToString(de.Value)) as Hashtable);
                    cgms.Add(cgm);
                }

                // An empty set keeps the current Games list.
                if(cgms.Count > 0)
                {
                    Games = cgms;
                }
            }
        }
    }

    public override Hashtable toHashTable()
    {
        Hashtable hashTable = new Hashtable();
		Hashtable subTable = new Hashtable();
		
        foreach(CrossGameModel cgm in Games)
        {
			// Keyed by sku, so two games sharing a sku make Hashtable.Add throw ArgumentException.
			subTable.Add(cgm.sku, OGJsonHelper.jsonEncode(cgm.toHashTable()));
        }
        
		hashTable.Add("CrossGameModel", OGJsonHelper.jsonEncode(subTable));
		
        return hashTable;
    }
}





/// <summary>
/// Local copy of a remote file checked by MD5: the constructor hashes the existing file and, if it
/// differs from the expected hash, starts an async download into a .new file that the callback
/// moves in and rehashes.
/// </summary>
public class Asset
{
    public bool isDirty
    {
        get;
        private set;
    }
    
    public string path
    {
        get;
        private set;
    }

    public string hash
    {
        get;
        private set;
    }

    private string m_expectedHash;

    public Asset(string srcPath, string dstPath, string expectedHash)
    {
        path = dstPath;
        m_expectedHash = expectedHash;

        hash = CalcMD5Hash(path);

        // Compared case-sensitively with the 32 uppercase hex characters CalcMD5Hash returns, so
        // expected hashes must be uppercase.
        isDirty = (hash != expectedHash);

        if (isDirty)
        {
            downloadFileFromWebAsync(srcPath);
        }
    }

    /// <summary>
    /// The completion callback is the only place isDirty can later turn false.
    /// </summary>
    private void downloadFileFromWebAsync(string srcPath)
    {
        Uri urlPath = new Uri(srcPath);
        WebClient wc = new WebClient();
        try
        {
            wc.DownloadFileCompleted += new AsyncCompletedEventHandler(downloadCompleteCallback);
            wc.DownloadFileAsync(urlPath, path + ".new");
        }
        catch (WebException e)
        {
            Debug.Log("[Download Failed]: " + e.ToString());
        }
    }

    private void downloadCompleteCallback(object sender, AsyncCompletedEventArgs e)
    {
        // A failed download leaves the old file; either way the asset is clean only if the hash matches.
        if (e.Error == null && File.Exists(path + ".new"))
        {
            if (File.Exists(path))
                File.Delete(path);

            File.Move(path + ".new", path);
        }

        hash = CalcMD5Hash(path);
        isDirty = (hash != m_expectedHash);

        Debug.Log((isDirty ? "[Download Failed]: " : "[Download Success]: ") + path);
    }

    /// <summary>
    /// Absent files give an empty string; otherwise the 16-byte digest comes out of BitConverter as
    /// XX-XX-... and loses its dashes, leaving 32 uppercase hex characters.
    /// </summary>
    private string CalcMD5Hash(string file)
    {
        if(!File.Exists(file))
            return string.Empty;

        System.IO.FileStream stream = new System.IO.FileStream(file, System.IO.FileMode.Open);
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

        byte[] hash = md5.ComputeHash(stream);
        stream.Close();

        return System.BitConverter.ToString(hash).Replace("-", string.Empty);
    }
}



/// <summary>
/// Asset that can be turned into a sprite of the configured size once its file matches the hash.
/// </summary>
public class AssetSprite : Asset
{
    public AssetSprite(string srcPath, string dstPath, string expectedHash, int w, int h) 
        : base(srcPath, dstPath, expectedHash)
    { 
        width = w;
        height = h;
    }

    public int width
    {
        get;
        private set;
    }

    public int height
    {
        get;
        private set;
    }

    private Sprite spr;
    public Sprite sprite
    {
        get
        {
            // Built once, on the first access after the file matches; while dirty this returns
            // null and tries again on the next access.
            if (null == spr && !isDirty)
            {
                Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
                tex.LoadImage(System.IO.File.ReadAllBytes(path));
                // Pivot is the centre; the rect uses the configured width and height, not the
                // loaded image's size.
                spr = UnityEngine.Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            }

            return spr;
        }
    }
}



/// <summary>
/// Runtime form of a CrossGameModel: copies its text fields and creates icon and ad image assets
/// under persistentDataPath as CrossSell_&lt;sku&gt;_icon.jpg and CrossSell_&lt;sku&gt;_image.jpg,
/// which start downloading if their hashes differ.
/// </summary>
public class CrossApp
{
    public CrossApp(CrossGameModel model)
    {
        // With a null model every property stays null or zero.
        if (null != model)
        {
            string prefix = Application.persistentDataPath + "/CrossSell_" + toFileNamePart(model.sku);

            sku = model.sku;
            appName = model.appName;
            itunesAppId = model.itunesAppId;
            androidPackage = model.androidPackage;

            icon = new AssetSprite(model.icon.path, prefix + "_icon.jpg", model.icon.hash, model.icon.width, model.icon.height);
            adcreative = new AssetSprite(model.adcreative.path, prefix + "_image.jpg", model.adcreative.hash, model.adcreative.width, model.adcreative.height);

            deepLink = model.deepLink;
            incentiveLevel = model.incentiveLevel;
        }
    }

    /// <summary>
    /// Replaces slashes and any character the platform forbids in file names with an underscore, so
    /// a sku like a/b becomes a_b; null or empty is returned unchanged.
    /// </summary>
    private static string toFileNamePart(string name)
    {
        if (string.IsNullOrEmpty(name))
            return name;

        char[] chars = name.ToCharArray();
        char[] invalid = Path.GetInvalidFileNameChars();
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] == '/' || chars[i] == '\\' || Array.IndexOf(invalid, chars[i]) >= 0)
                chars[i] = '_';
        }
        return new string(chars);
    }

    public bool isReady
    {
        // True only once both images match their expected hashes.
        get { return !icon.isDirty && !adcreative.isDirty; }
    }

    public string sku
    {
        get;
        private set;
    }
    public string appName
    {
        get;
        private set;
    }
    public string itunesAppId
    {
        get;
        private set;
    }
    public string androidPackage
    {
        get;
        private set;
    }
    public string deepLink
    {
        get;
        private set;
    }

    public AssetSprite icon
    {
        get;
        private set;
    }
    public AssetSprite adcreative
    {
        get;
        private set;
    }

    public int incentiveLevel
    {
        get;
        private set;
    }
}
