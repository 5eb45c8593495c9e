/*
 * Tracks whether an interstitial ad is loaded and decides whether one may be shown. The cache
 * state starts at NONE and moves only through LoadAd, which sets PENDING, and the public observer
 * methods. cacheInit is the step that triggers the first load. ShowAd shows only when the cache is
 * SUCCESS and a click count persisted through ODBMgr is below a cap, and clicked raises that
 * count. Calls into the native library are skipped in the Editor, where the state logic still
 * runs.
 */
using UnityEngine;

public class OAdInterstitialMgr : Singleton<OAdInterstitialMgr>
{
	/// <summary>
	/// ShowAd and clicked both read this ODBMgr key, so the click count survives restarts.
	/// </summary>
	public const string AD_INTERSTITIAL_CLICK_COUNT_INMOBI = "AD_INTERSTITIAL_CLICK_COUNT_INMOBI";

	[HideInInspector]
	public string ADINTERSTITIAL_INMOBI_IOS_TESTID = "YOUR_INMOBI_INTERSTITIAL_IOS_TEST_ID";
	[HideInInspector]
	public string ADINTERSTITIAL_INMOBI_ANDROID_TESTID = "YOUR_INMOBI_INTERSTITIAL_ANDROID_TEST_ID";

	public string ADINTERSTITIAL_INMOBI_IOS_ID = "YOUR_INMOBI_INTERSTITIAL_IOS_ID";
	public string ADINTERSTITIAL_INMOBI_ANDROID_ID = "YOUR_INMOBI_INTERSTITIAL_ANDROID_ID";


	/// <summary>
	/// Click cap used by ShowAd. Once the stored click count reaches 3, the network is no longer
	/// shown.
	/// </summary>
	bool m_EnableInMobi = true;
	/// <summary>
	/// This is set to 3 in the constructor and is the cap ShowAd compares the stored count against.
	/// </summary>
	int m_MaxClickCountInmobi;

	OAD_INTERSTITIAL_CACHE_STATE m_CacheStateInmobi;

	/// <summary>
	/// The constructor leaves the cache at NONE, and from NONE LoadAd starts nothing. Loading
	/// therefore waits until cacheInit is called.
	/// </summary>
	OAdInterstitialMgr()
	{
		m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.NONE;
		m_EnableInMobi = true;
		m_MaxClickCountInmobi = 3;


		//TEST ID
		if(ADINTERSTITIAL_INMOBI_IOS_ID == string.Empty)
		{
			ADINTERSTITIAL_INMOBI_IOS_ID = ADINTERSTITIAL_INMOBI_IOS_TESTID;
			Debug.LogWarning("OAdInterstitialMgr :: Please Assign ADINTERSTITIAL_INMOBI_IOS_ID");
		}
		if(ADINTERSTITIAL_INMOBI_ANDROID_ID == string.Empty)
		{
			ADINTERSTITIAL_INMOBI_ANDROID_ID = ADINTERSTITIAL_INMOBI_ANDROID_TESTID;
			Debug.LogWarning("OAdInterstitialMgr :: Please Assign ADINTERSTITIAL_INMOBI_ANDROID_ID");
		}

	}

	// The lib has no bridge in the Editor, so it is only called off the Editor.
	public void InitAd()
	{
		Debug.Log("OAdInterstitialMgr InitAd (Unity)");
		// The native call needs both the enable flag and a non-Editor run.
		if (m_EnableInMobi && !Application.isEditor)
			OAdInterstitialInmobiLib.Instance.InitAd();
	}

	public void RemoveAd()
	{
		Debug.Log("OAdInterstitialMgr RemoveAd (Unity)");
		if (m_EnableInMobi && !Application.isEditor)
			OAdInterstitialInmobiLib.Instance.RemoveAd();
	}

	public bool HasAd()
	{
		// Only SUCCESS counts. NONE, INIT, PENDING, FAIL and EXPIRED all report no ad.
		bool hasAd = false;
		if (m_CacheStateInmobi == OAD_INTERSTITIAL_CACHE_STATE.SUCCESS)
			hasAd = true;

		Debug.Log("OAdInterstitialMgr HasAd " + hasAd);
		return hasAd;
	}

	public bool ShowAd()
	{
		if(m_EnableInMobi)
		{
			if(m_CacheStateInmobi == OAD_INTERSTITIAL_CACHE_STATE.SUCCESS)
			{
				// Stored counts 0, 1 and 2 are below the cap of 3 and allow a show. Once clicked
				// raises the count to 3, this check fails on every later call.
				int value = ODBMgr.Instance.getInt(AD_INTERSTITIAL_CLICK_COUNT_INMOBI, 0);
				Debug.Log("OAdInterstitialMgr INMOBI " + value + " " + m_MaxClickCountInmobi);
				if(value < m_MaxClickCountInmobi)
				{
					Debug.Log("OAdInterstitialMgr ShowAd INMOBI (Unity)");
					// In the Editor this returns true without showing anything. The cache stays
					// SUCCESS after a show, because nothing here changes it.
					if (!Application.isEditor)
						OAdInterstitialInmobiLib.Instance.ShowAd();
					return true;
				}
			}
			else
			{
				// No ad ready: a failed or expired cache gets a new load here.
				LoadAd(OAD_INTERSTITIAL_TYPE.INMOBI);
			}
		}

		Debug.Log("OAdInterstitialMgr ShowAd false (Unity)");
		return false;
	}

	/// <summary>
	/// Only the INMOBI type acts. From NONE, PENDING or SUCCESS this does nothing, so the ShowAd
	/// fallback starts a load only after init, a failure or an expiry.
	/// </summary>
	private void LoadAd(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			// A load starts only from INIT, FAIL or EXPIRED. PENDING keeps a second load from
			// starting while one runs, and SUCCESS is not reloaded here.
			if(m_CacheStateInmobi == OAD_INTERSTITIAL_CACHE_STATE.INIT || m_CacheStateInmobi == OAD_INTERSTITIAL_CACHE_STATE.FAIL
			   || m_CacheStateInmobi == OAD_INTERSTITIAL_CACHE_STATE.EXPIRED)
			{
				Debug.Log("OAdInterstitialMgr LoadAd INMOBI (Unity)");
				// PENDING is set before the native load is requested, so a second LoadAd while
				// this one runs is ignored.
				m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.PENDING;
				if (!Application.isEditor)
					OAdInterstitialInmobiLib.Instance.LoadAd();
			}
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
		default:
			break;
		}
	}

	#region OAdInterstitial Observer
	/// <summary>
	/// State goes INIT and then straight to PENDING through LoadAd, so once this returns the cache
	/// reads PENDING, not INIT.
	/// </summary>
	public void cacheInit(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheInit(Unity)");
			m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.INIT;
			LoadAd(OAD_INTERSTITIAL_TYPE.INMOBI);
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}

	public void cachePending(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cachePending(Unity)");
			m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.PENDING;
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}

	public void cacheCompleted(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheCompleted(Unity)");
			// SUCCESS is the only state for which HasAd returns true and ShowAd can show.
			m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.SUCCESS;
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}

	public void cacheFail(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheFail(Unity)");
			// FAIL lets the next LoadAd start a new load.
			m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.FAIL;
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}

	public void cacheExpired(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheExpired(Unity)");
			// EXPIRED lets the next LoadAd start a new load.
			m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.EXPIRED;
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}

	public void cacheNone(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheNone(Unity)");
			m_CacheStateInmobi = OAD_INTERSTITIAL_CACHE_STATE.NONE;
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}

	public void clicked(OAD_INTERSTITIAL_TYPE interstitialType)
	{
		int value = 0;
		switch (interstitialType)
		{
		case OAD_INTERSTITIAL_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI clicked(Unity)");
			// A stored count of 2 becomes 3 here, which reaches the cap and stops ShowAd from
			// showing again.
			value = ODBMgr.Instance.getInt(AD_INTERSTITIAL_CLICK_COUNT_INMOBI, 0);
			ODBMgr.Instance.setInt(AD_INTERSTITIAL_CLICK_COUNT_INMOBI, value + 1);
			// The sync follows the set, so the new count is persisted through ODBMgr right away.
			ODBMgr.Instance.sync();
			break;
		case OAD_INTERSTITIAL_TYPE.NONE:
			break;
		}
	}
	#endregion
}
