/*
 * Keeps a list of cross-promoted apps and picks which one to show next, asking an Android Java
 * object whether each app is already installed. downloadCrossSellAssetsAsync merges incoming games
 * by sku and rebuilds a copy sorted by incentive level. getNextCrossApp then walks that sorted
 * copy, returning each uninstalled app up to the impression limit before moving on, and wraps
 * around at the end. The debug methods format app details into strings and log them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OGCrossSellMgr : Singleton<OGCrossSellMgr> {

	private int m_maxImpressions = 1;
	/// <summary>
	/// Entries are added here but never removed; removeInstalledApps prunes only the sorted copy.
	/// </summary>
	private readonly List<CrossApp> m_asset_stat_list;
	private List<CrossApp> m_sorted_asset_stat_list;

	private int m_crossAppIdx;
	private int m_crossAppImpressions;

	private AndroidJavaObject jo;

	public OGCrossSellMgr() {
		
		m_asset_stat_list = new List<CrossApp>();
		m_sorted_asset_stat_list = new List<CrossApp>();

		// In the editor jo stays null, so isAppInstalled skips the Java call and reports false.
		if (!Application.isEditor)
			jo = new AndroidJavaObject("com.rentelor.OGCrossSellHandler.OGCrossSellHandler");
	}

	public List<CrossApp> apps { 
		get { 
			return m_asset_stat_list;
		}
	}

	public int impressions
	{
		get { return m_maxImpressions; }
		set { m_maxImpressions = value; }
	}

	public void downloadCrossSellAssetsAsync(CrossSellModel cs_model) {

		foreach(CrossGameModel g in cs_model.Games ) {
			bool bExists = false;
			foreach (CrossApp a in m_asset_stat_list) {
				if (a.sku == g.sku) {
					bExists = true;
					break;
				}
			}
			if (!bExists) {
				CrossApp a = new CrossApp(g);
				m_asset_stat_list.Add(a);
			}
		}

		// Rebuilding the sorted copy brings back apps that removeInstalledApps dropped. The cursor
		// is reset so the cycle restarts from the lowest incentive level.
		m_sorted_asset_stat_list = getOrderCrossApps(m_asset_stat_list);

		m_crossAppIdx = 0;
		m_crossAppImpressions = 0;
	}

	private List<CrossApp> getOrderCrossApps(List<CrossApp> appList) {
		return (appList.OrderBy(x => x.incentiveLevel)).ToList<CrossApp>();
	}

	public bool isAppInstalled(CrossApp app) {
		bool bInstalled = false;
		if (!Application.isEditor) {
			bInstalled = jo.Call<bool>("isAppInstalled",app.androidPackage);
		}
		return bInstalled;
	}
		
	public CrossApp getNextCrossApp() {
		if (m_crossAppIdx < m_sorted_asset_stat_list.Count) {
			CrossApp nextApp = m_sorted_asset_stat_list [m_crossAppIdx];
			if (!isAppInstalled (nextApp)) {
				// With m_maxImpressions at 3, the same app is returned three times: the counter
				// goes 0 to 1, then 1 to 2, and then 2+1 is not below 3, so the counter resets and
				// the index advances. A limit of 1 or less advances on every call.
				if (m_crossAppImpressions + 1 < m_maxImpressions) {
					m_crossAppImpressions += 1;
				} else {
					m_crossAppImpressions = 0;
					m_crossAppIdx += 1;
				}
				return nextApp;
			} else {
				m_crossAppImpressions = 0;
				m_crossAppIdx += 1;
				return getNextCrossApp ();
			}
		} else {
			// An empty list returns null. Otherwise the index wraps to 0 and installed apps are
			// pruned before retrying, so if every app is installed the list ends empty and this
			// call returns null.
			if (m_sorted_asset_stat_list.Count == 0)
				return null;
			m_crossAppImpressions = 0;
			m_crossAppIdx = 0;
			removeInstalledApps ();
			return getNextCrossApp ();
		}
	}

	private void removeInstalledApps() {
		for (int i = m_sorted_asset_stat_list.Count-1; i >= 0; i--) {
			CrossApp app = m_sorted_asset_stat_list[i];
			if (isAppInstalled(app)) {
				m_sorted_asset_stat_list.Remove (app);
			}
		}
	}

	public string debug_DumpNextApp() {
		CrossApp nextApp = getNextCrossApp ();

		string s = string.Empty;
		if (nextApp != null) {
			s += "SKU:" + nextApp.sku + "\n";
			s += "- Ready:" + nextApp.isReady + "\n";
			s += "- IncentiveLevel:" + nextApp.incentiveLevel + "\n";
			s += "- Icon:" + nextApp.icon.path + "\n";
			s += "--- Hash:" + nextApp.icon.hash + "\n";
			s += "--- Size:" + nextApp.icon.width + "x" + nextApp.icon.height + "\n";
			s += "- Adcreative:" + nextApp.adcreative.path + "\n";
			s += "--- Hash:" + nextApp.adcreative.hash + "\n";
			s += "--- Size:" + nextApp.adcreative.width + "x" + nextApp.adcreative.height + "\n";
		}

		Debug.Log ("nextApp = " + s);
		return s;
	}

	public string debug_DumpCrossAssets() {
		string s = string.Empty;

		s += "# of Assets:" + this.apps.Count + "\n";
		if (this.apps.Count > 0) {
			foreach (CrossApp a in this.apps) {
				s += "SKU:" + a.sku + "\n";
				s += "- Ready:" + a.isReady + "\n";
				s += "- IncentiveLevel:" + a.incentiveLevel + "\n";
				s += "- Icon:" + a.icon.path + "\n";
				s += "--- Hash:" + a.icon.hash + "\n";
				s += "--- Size:" + a.icon.width + "x" + a.icon.height + "\n";
				s += "- Adcreative:" + a.adcreative.path + "\n";
				s += "--- Hash:" + a.adcreative.hash + "\n";
				s += "--- Size:" + a.adcreative.width + "x" + a.adcreative.height + "\n";
			}
		}

		Debug.Log (s);
		return s;
	}
}
