/*
 * Decides when a banner may be shown and tracks the ad's cache state as the plug-in reports it.
 * Callbacks from OAdBannerInmobiLib move m_CacheStateInmobi between NONE, INIT, PENDING, SUCCESS
 * and FAIL, and cacheInit asks the plug-in to load straight away. m_NextShowAd holds the chosen ad
 * between calls and is cleared by HideAd. Clicks are counted persistently in ODBMgr under
 * AD_BANNER_CLICK_COUNT_INMOBI. ToFakeAd caps choices by that count.
 */
using UnityEngine;

public class OAdBannerMgr : Singleton<OAdBannerMgr>
{
	/// <summary>
	/// Key of the stored click count: clicked increments it, and ToFakeAd compares it with
	/// m_MaxClickCountInmobi.
	/// </summary>
	public const string AD_BANNER_CLICK_COUNT_INMOBI = "AD_BANNER_CLICK_COUNT_INMOBI";
	
	[HideInInspector]
	public string ADBANNER_INMOBI_IOS_TESTID = "YOUR_INMOBI_IOS_TEST_ID";
	[HideInInspector]
	public string ADBANNER_INMOBI_ANDROID_TESTID = "YOUR_INMOBI_ANDROID_TEST_ID";

	public string ADBANNER_INMOBI_IOS_ID = "YOUR_INMOBI_IOS_ID";
	public string ADBANNER_INMOBI_ANDROID_ID = "YOUR_INMOBI_ANDROID_ID";


	bool m_EnableInMobi = true;
	int m_MaxClickCountInmobi;

	OAD_BANNER_CACHE_STATE m_CacheStateInmobi;

	OAD_BANNER_TYPE m_NextShowAd;

	/// <summary>
	/// Sets the starting state: cache NONE, nothing chosen, and a click cap of 3. An empty
	/// production ID is replaced by the matching test ID, with a warning.
	/// </summary>
	OAdBannerMgr()
	{
		m_CacheStateInmobi = OAD_BANNER_CACHE_STATE.NONE;
		m_NextShowAd = OAD_BANNER_TYPE.NONE;
		m_EnableInMobi = true;
		m_MaxClickCountInmobi = 3;


		//TEST ID
		if(ADBANNER_INMOBI_IOS_ID == string.Empty)
		{
			ADBANNER_INMOBI_IOS_ID = ADBANNER_INMOBI_IOS_TESTID;
			Debug.LogWarning("OGameMgr :: Please Assign ADBANNER_INMOBI_IOS_ID");
		}
		if(ADBANNER_INMOBI_ANDROID_ID == string.Empty)
		{
			ADBANNER_INMOBI_ANDROID_ID = ADBANNER_INMOBI_ANDROID_TESTID;
			Debug.LogWarning("OGameMgr :: Please Assign ADBANNER_INMOBI_ANDROID_ID");
		}

	}

	public void InitAd()
	{
		Debug.Log("OAdBannerMgr InitAd (Unity)");
		if (m_EnableInMobi)
			OAdBannerInmobiLib.Instance.initAd();
	}

	public void RemoveAd()
	{
		Debug.Log("OAdBannerMgr RemoveAd (Unity)");
		if (m_EnableInMobi)
			OAdBannerInmobiLib.Instance.removeAd();
	}

	public bool ShowAdTop()
	{
		return ShowAd(OAD_BANNER_POSITION.TOP);
	}

	public bool ShowAdBottom()
	{
		return ShowAd(OAD_BANNER_POSITION.BOTTOM);
	}

	/// <summary>
	/// Hides without checking m_EnableInMobi, then clears the choice so the next ShowAd decides
	/// again from the current cache state.
	/// </summary>
	public void HideAd()
	{
		OAdBannerInmobiLib.Instance.hideAd();
		m_NextShowAd = OAD_BANNER_TYPE.NONE;
	}

	public bool HasAd()
	{
		bool hasAd = false;
		if (m_CacheStateInmobi == OAD_BANNER_CACHE_STATE.SUCCESS)
			hasAd = true;

		Debug.Log("OAdBanner HasAd " + hasAd);
		return hasAd;
	}

	/// <summary>
	/// Clears any earlier choice, then picks INMOBI only when the ad is cached and its stored click
	/// count is below the cap. With the cap of 3, counts 0 to 2 return true and 3 returns false. A
	/// false result leaves nothing chosen.
	/// </summary>
	public bool ToFakeAd()
	{
		m_NextShowAd = OAD_BANNER_TYPE.NONE;
		if(m_CacheStateInmobi == OAD_BANNER_CACHE_STATE.SUCCESS)
		{
			int value = ODBMgr.Instance.getInt(AD_BANNER_CLICK_COUNT_INMOBI, 0);
			Debug.Log("OAdInterstitialMgr INMOBI )" + value + " " + m_MaxClickCountInmobi);
			if(value < m_MaxClickCountInmobi)
			{
				m_NextShowAd = OAD_BANNER_TYPE.INMOBI;
			}
		}

		if(m_NextShowAd == OAD_BANNER_TYPE.INMOBI)
		{
			Debug.Log("OAdInterstitialMgr ToFakeAd true (Un ity) " + m_NextShowAd);
			return true;
		}

		Debug.Log("OAdInterstitialMgr ToFakeAd false(Unity)");
		return false;
	}

	/// <summary>
	/// Keeps a choice already made by ToFakeAd; otherwise it picks INMOBI when enabled and cached.
	/// m_NextShowAd is NONE inside that branch, so the first half of the test always holds and the
	/// click count does not block the pick here.
	/// </summary>
	private bool ShowAd(OAD_BANNER_POSITION adPosition)
	{
		//FIND NextShowAd
		if(m_NextShowAd == OAD_BANNER_TYPE.NONE)
		{
			int minClickCount = 0;
			if(m_EnableInMobi)
			{
				if(m_CacheStateInmobi == OAD_BANNER_CACHE_STATE.SUCCESS)
				{
					int value = ODBMgr.Instance.getInt(AD_BANNER_CLICK_COUNT_INMOBI, 0);
					if(m_NextShowAd == OAD_BANNER_TYPE.NONE || value < minClickCount)
					{
						m_NextShowAd = OAD_BANNER_TYPE.INMOBI;
						minClickCount = value;
					}
				}
			}
		}
		
		
		if(m_NextShowAd == OAD_BANNER_TYPE.INMOBI)
		{
			// HideAd removes the current banner and clears m_NextShowAd before the new one is
			// shown, so each show call uses up the choice.
			HideAd();
			if(adPosition == OAD_BANNER_POSITION.TOP)
			{
				OAdBannerInmobiLib.Instance.showAd();
			}
			else
			{
				OAdBannerInmobiLib.Instance.showAdBottom();
			}
			return true;
		}
		
		return false;
	}

	private void LoadAd(OAD_BANNER_TYPE bannerType)
	{
		switch (bannerType)
		{
		case OAD_BANNER_TYPE.INMOBI:
			// Loads only from INIT or FAIL. Setting PENDING before the plug-in call makes any
			// further LoadAd do nothing until a callback changes the state, and a cached SUCCESS
			// is never reloaded here.
			if(m_CacheStateInmobi == OAD_BANNER_CACHE_STATE.INIT || m_CacheStateInmobi == OAD_BANNER_CACHE_STATE.FAIL)
			{
				Debug.Log("OAdBannerMgr LoadAd INMOBI (Unity)");
				m_CacheStateInmobi = OAD_BANNER_CACHE_STATE.PENDING;
				OAdBannerInmobiLib.Instance.loadAd();
			}
			break;
		case OAD_BANNER_TYPE.NONE:
		default:
			break;
		}
	}

	#region OAdBanner Observer
	public void cacheInit(OAD_BANNER_TYPE bannerType)
	{
		switch (bannerType)
		{
		case OAD_BANNER_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheInit(Unity)");
			m_CacheStateInmobi = OAD_BANNER_CACHE_STATE.INIT;
			LoadAd(OAD_BANNER_TYPE.INMOBI);
			break;
		case OAD_BANNER_TYPE.NONE:
			break;
		}
	}

	public void cacheCompleted(OAD_BANNER_TYPE bannerType)
	{
		switch (bannerType)
		{
		case OAD_BANNER_TYPE.INMOBI:
			Debug.Log("OAdBannerMgr Inmobi cacheCompleted(Unity)");
			m_CacheStateInmobi = OAD_BANNER_CACHE_STATE.SUCCESS;
			break;
		case OAD_BANNER_TYPE.NONE:
			break;
		}
	}

	public void cacheFail(OAD_BANNER_TYPE bannerType)
	{
		switch (bannerType)
		{
		case OAD_BANNER_TYPE.INMOBI:
			Debug.Log("OAdBannerMgr INMOBI cacheFail(Unity)");
			m_CacheStateInmobi = OAD_BANNER_CACHE_STATE.FAIL;
			break;
		case OAD_BANNER_TYPE.NONE:
			break;
		}
	}
	public void cacheNone(OAD_BANNER_TYPE bannerType)
	{
		switch (bannerType)
		{
		case OAD_BANNER_TYPE.INMOBI:
			Debug.Log("OAdInterstitialMgr INMOBI cacheNone(Unity)");
			m_CacheStateInmobi = OAD_BANNER_CACHE_STATE.NONE;
			break;
		case OAD_BANNER_TYPE.NONE:
			break;
		}
	}

	/// <summary>
	/// Reads, increments and writes back the stored count, then calls sync. This persisted count is
	/// what ToFakeAd checks against the cap.
	/// </summary>
	public void clicked(OAD_BANNER_TYPE bannerType)
	{
		int value = 0;
		switch (bannerType)
		{
		case OAD_BANNER_TYPE.INMOBI:
			Debug.Log("OAdBannerMgr Inmobi clicked(Unity)");
			value = ODBMgr.Instance.getInt(AD_BANNER_CLICK_COUNT_INMOBI, 0);
			ODBMgr.Instance.setInt(AD_BANNER_CLICK_COUNT_INMOBI, value + 1);
			ODBMgr.Instance.sync();
			break;
		case OAD_BANNER_TYPE.NONE:
			break;
		}
	}
	#endregion
}
