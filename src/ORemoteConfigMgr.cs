/*
 * Keeps a table of string settings, starting from the bundled RemoteConfig text resource and
 * overlaying a downloaded copy, and serves typed reads from it. InitMgr parses the resource and
 * applies any copy saved in ODBMgr under REMOTE_CONFIG. Start then schedules a download after
 * m_downloadOnStartDelay seconds. Each background download saves and merges the text, then
 * schedules the next one m_updateIntervalSecs later, even after a failure. Getters parse on each
 * read and fall back to a zero value or a given default, reporting bad values through
 * OFlurryHandler.SendCrash.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

/// <summary>
/// ORemoteConfigMgr. 
/// </summary>
public class ORemoteConfigMgr : Singleton<ORemoteConfigMgr>
{
	private readonly bool USE_PRODUCTION = false;
	
	// Development Remote Config URL.
	public string m_debugUrl = "http://gamehost.example/mockserver/RemoteConfig/debug.txt";
	
	// Production Remote Config URL.
	public string m_productionUrl = "http://gamehost.example/mockserver/RemoteConfig/production.txt";
	
	// Public delegate methods. Callback when OnLoadRemoteConfig.
	public delegate void Action();
	/// <summary>
	/// Starts as an empty lambda so it can be invoked without a null check. It also fires inside
	/// InitMgr when a saved copy exists, so listeners added after Start miss that first call.
	/// </summary>
	public static Action OnLoadRemoteConfig = () => {};
	
	// How often to download the Remote again.
	public float m_updateIntervalSecs = 60f;
	
	// Begin downloading the Remote On Start?
	public bool m_beginDownloadOnStart = true;
	
	// Download on Start delay?
	public float m_downloadOnStartDelay = 5f;

	/// <summary>
	/// Maps each key to its raw string value, which is parsed only when a getter reads it. It is
	/// null until InitMgr or loadLocalConfig runs, so no getter may be called before then.
	/// </summary>
	private Hashtable m_keysDict;
	
	// Remote Config URL.
	public string m_url { get { return m_debugUrl; } }


	
	// Use this for initialization
	public void Start()
	{
		InitMgr();
		if (m_beginDownloadOnStart)
		{
			Debug.Log("ORemoteConfigMgr :: Queueing RemoteConfig Download OnStart: " + m_downloadOnStartDelay + " seconds");
			// Schedules the first background download through LeanTween; that download then
			// reschedules itself.
			LeanTween.delayedCall(m_downloadOnStartDelay, DownloadRemoteInBackground);
		}
	}
	
	/// <summary>
	/// Initializes the ORemoteConfigMgr class. 
	/// 1. Load local RemoteConfig
	/// 2. If local RemoteConfig has value, then use it.
	/// </summary>
	public void InitMgr()
	{
		m_keysDict = new Hashtable();
		TextAsset txt = (TextAsset)Resources.Load("RemoteConfig", typeof(TextAsset));
		m_keysDict = TSVReader.ParseToDict(txt.text);
		// Applies the last saved download on top of the bundled values at once, so those settings
		// are in force before any new download finishes. An empty saved string skips this.
		if (ODBMgr.Instance.getString("REMOTE_CONFIG") != String.Empty) {
			loadRemoteConfig(ODBMgr.Instance.getString("REMOTE_CONFIG"));
		}
		Debug.Log("ORemoteConfigMgr :: Remote Config: " + m_keysDict);
	}
	
	/// <summary>
	/// Drops every remote override by reparsing the bundled resource, then notifies listeners. The
	/// saved REMOTE_CONFIG text is kept, so the next InitMgr applies it again.
	/// </summary>
	public void loadLocalConfig() {
		TextAsset txt = (TextAsset)Resources.Load("RemoteConfig", typeof(TextAsset));
		m_keysDict = TSVReader.ParseToDict(txt.text);
		OnLoadRemoteConfig();
	}
	
	/// <summary>
	/// Queues the RemoteConfig update task.
	/// </summary>
	void QueueRemoteConfigUpdateTask()
	{
		Debug.Log("ORemoteConfigMgr :: Queueing RemoteConfig Download: " + m_updateIntervalSecs + " seconds");
		LeanTween.delayedCall(m_updateIntervalSecs, DownloadRemoteInBackground);
	}
	
	/// <summary>
	/// Fetches once without scheduling another fetch, unlike DownloadRemoteInBackground.
	/// </summary>
	public void DownloadRemote()
	{
		StartCoroutine("DownloadRemoteCoroutine");
	}
	
	public void DownloadRemoteInBackground()
	{
		StartCoroutine("DownloadRemoteInBackgroundCoroutine");
	}
	
	/// <summary>
	/// Downloads the RemoteConfig.
	/// </summary>
	IEnumerator DownloadRemoteCoroutine()
	{
		Debug.Log("ORemoteConfigMgr :: Downloading RemoteConfig");
		// m_url resolves to m_debugUrl.
		WWW www = new WWW(m_url);
		yield return www;
		
		// An empty error means success. The date and raw text are saved before merging; on error
		// nothing is stored or merged and listeners are not called.
		if (string.IsNullOrEmpty(www.error))
		{
			Debug.Log("ORemoteConfigMgr :: Finished downloading RemoteConfig");
			ODBMgr.Instance.setDateTime("REMOTE_DOWNLOAD_DATE", DateTime.UtcNow);
			string remoteConfig = www.text;
			
			Debug.Log("ORemoteConfigMgr :: RemoteConfig: "+remoteConfig);
			ODBMgr.Instance.setString("REMOTE_CONFIG", remoteConfig);
			loadRemoteConfig(remoteConfig);
			
		} else {
			Debug.Log("ORemoteConfigMgr :: Downloading RemoteConfig failed : "+www.error);
		}
	}
	
	/// <summary>
	/// Downloads the RemoteConfig in the background, then queues the next update.
	/// </summary>
	IEnumerator DownloadRemoteInBackgroundCoroutine() 
	{
		// Waits for the fetch to end, whether it succeeded or failed, before queuing the next one,
		// so fetches in this loop never overlap.
		yield return StartCoroutine("DownloadRemoteCoroutine");
		QueueRemoteConfigUpdateTask();
	}
	
	/// <summary>
	/// Override local parameters with remote parameters.
	/// </summary>
	void loadRemoteConfig(string remoteConfig)
	{
		Debug.Log("ORemoteConfigMgr :: Load RemoteConfig");
		// Remote keys overwrite local values and new keys are added, while keys missing remotely
		// keep their local value and nothing is removed. For example, local A=1,B=2 merged with
		// remote B=5,C=7 gives A=1,B=5,C=7.
		Hashtable remoteDict = TSVReader.ParseToDict(remoteConfig);
		
		foreach (string key in remoteDict.Keys) {
			if (m_keysDict.ContainsKey(key)) {
				// Override local with remote
				m_keysDict[key] = (string)remoteDict[key];
			} else {
				// Add if not exist locally.
				m_keysDict.Add(key,(string)remoteDict[key]);
			}
		}
		// Listeners run after every merge, including the one InitMgr makes from the saved copy.
		OnLoadRemoteConfig();
	}
	
	//
	// Core methods.
	//
	
	public float getRemoteConfigVer() { return getFloat ("REMOTE_VER"); }
	
	/// <summary>
	/// Reads REMOTE_VER from the bundled resource alone, ignoring remote overrides, while
	/// getRemoteConfigVer reads the merged table. A value that fails to parse is logged and
	/// reported, then falls through to the missing-key warning and returns 0.
	/// </summary>
	public float getLocalConfigVer()
	{
		TextAsset txt = (TextAsset)Resources.Load("RemoteConfig", typeof(TextAsset));
		Hashtable localDict = TSVReader.ParseToDict(txt.text);
		
		if (localDict.Contains("REMOTE_VER"))
		{
			float output = 0f;
			if (float.TryParse((string)localDict["REMOTE_VER"], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getLocalConfigVer. Parsing failed.";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
		}
		Debug.LogWarning("ORemoteConfigMgr :: Failed to getLocalConfigVer. Key doesn't exist.");
		return 0;
	}
	
	/// <summary>
	/// The one-argument getters return the type's zero value (empty string, 0, 0f, false) for a
	/// missing key and log an error.
	/// </summary>
	public string getString(string key) 
	{
		if(m_keysDict.ContainsKey(key))
		{
			return (string)m_keysDict[key];
		}
		else
		{
			Debug.LogError("ORemoteConfigMgr :: Failed to getString for "+key+". Key doesn't exist.");
			return string.Empty;
		}
	}
	
	public string getString(string key, string defaultValue) 
	{		
		if(m_keysDict.ContainsKey(key))
		{
			return (string)m_keysDict[key];
		}
		else
		{
			Debug.LogError("ORemoteConfigMgr :: Failed to getString for "+key+". Key doesn't exist. Returned defaultValue "+defaultValue+".");
			return defaultValue;
		}
	}
	
	/// <summary>
	/// int.TryParse here uses the current culture and integer style: "12" parses, but "12.0" or
	/// "1,200" fails, is reported through SendCrash, and gives 0.
	/// </summary>
	public int getInt(string key) 
	{
		if(m_keysDict.ContainsKey(key))
		{
			string value = (string)m_keysDict[key];
			int output = 0;
			if (int.TryParse(value, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getInt for "+key+". Parsing failed.";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
			return 0;
		} else { 
			Debug.LogError("ORemoteConfigMgr :: Failed to getInt for "+key+". Key doesn't exist.");
			return 0;
		}
	}
	
	/// <summary>
	/// A missing key and an unparsable value both return defaultValue, but only the parse failure
	/// is sent through SendCrash.
	/// </summary>
	public int getInt(string key, int defaultValue) 
	{		
		if(m_keysDict.ContainsKey(key) )
		{
			string value = (string)m_keysDict[key];
			int output = 0;
			if (int.TryParse(value, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getInt for "+key+". Parsing failed. Returned defaultValue "+defaultValue+".";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
			return defaultValue;
		} else { 
			Debug.LogError("ORemoteConfigMgr :: Failed to getInt for "+key+". Key doesn't exist. Returned defaultValue "+defaultValue+".");
			return defaultValue;
		}
	}
	
	/// <summary>
	/// float.TryParse reads table values with a dot as the decimal point, whatever the device's locale.
	/// </summary>
	public float getFloat(string key) 
	{
		if(m_keysDict.ContainsKey(key))
		{
			string value = (string)m_keysDict[key];
			float output = 0f;
			// AllowThousands with the invariant culture lets "1,250.5" read as 1250.5.
			if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getFloat for "+key+". Parsing failed.";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
			return 0f;
		} else { 
			Debug.LogError("ORemoteConfigMgr :: Failed to getFloat for "+key+". Key doesn't exist.");
			return 0;
		}
	}
	
	public float getFloat(string key, float defaultValue) 
	{		
		if(m_keysDict.ContainsKey(key))
		{
			string value = (string)m_keysDict[key];
			float output = 0f;
			if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getFloat for "+key+". Parsing failed. Returned defaultValue "+defaultValue+".";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
			return defaultValue;
		} else { 
			Debug.LogError("ORemoteConfigMgr :: Failed to getFloat for "+key+". Key doesn't exist. Returned defaultValue "+defaultValue+".");
			return defaultValue;
		}
	}
	
	public bool getBool(string key) 
	{
		if(m_keysDict.ContainsKey(key))
		{
			string value = (string)m_keysDict[key];
			bool output = false;
			// bool.TryParse accepts only "true" or "false" in any letter case; "1" or "yes" fails,
			// is reported, and returns false.
			if (bool.TryParse(value, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getBool for "+key+". Parsing failed.";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
			return false;
		} else { 
			Debug.LogError("ORemoteConfigMgr :: Failed to getBool for "+key+". Key doesn't exist.");
			return false;
		}
	}
	
	public bool getBool(string key, bool defaultValue) 
	{		
		if(m_keysDict.ContainsKey(key) )
		{
			string value = (string)m_keysDict[key];
			bool output = false;
			if (bool.TryParse(value, out output)) return output;
			string msg = "ORemoteConfigMgr :: Failed to getBool for "+key+". Parsing failed. Returned defaultValue "+defaultValue+".";
			Debug.LogError(msg);
			OFlurryHandler.Instance.SendCrash(msg, false);
			return defaultValue;
		} else { 
			Debug.LogError("ORemoteConfigMgr :: Failed to getBool for "+key+". Key doesn't exist. Returned defaultValue "+defaultValue+".");
			return defaultValue;
		}
	}
	
	/// <summary>
	/// Gets the config dict.
	/// Access configuration by dictionary["key"]
	/// </summary>
	/// <returns>The config dict.</returns>
	public Hashtable getConfigDict() { return m_keysDict; }
}
