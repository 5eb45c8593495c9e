/*
 * Forwards interstitial ad commands to a Java plug-in object and relays the plug-in's cache and
 * click callbacks to OAdInterstitialMgr tagged with the INMOBI type. Each command creates the
 * shared static Java object on first use. It then calls the Java method of the same name in lower
 * camel case.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class OAdInterstitialInmobiLib : Singleton<OAdInterstitialInmobiLib> 
{
	#region For Android Plug-In
	
	//Platform Object
	private static AndroidJavaObject jo;
	
	public void initAndroid()
	{
		if(Application.isEditor) 
		{ 
			return; 
		}
		else
		{
			Debug.Log ("OAdInterstitialInmobi initAndroid(Unity)");
			jo = new AndroidJavaObject("com.rentelor.oad.OAdInterstitialInmobiLib");
		}
	}
	#endregion

	public void InitAd()
	{
		if(jo == null) { initAndroid(); }
		
		// Passes the Android interstitial ID from OAdInterstitialMgr; the other commands take no
		// arguments.
		jo.Call("initAd",new object[]{
			Singleton<OAdInterstitialMgr>.Instance.ADINTERSTITIAL_INMOBI_ANDROID_ID
		});
	}
	
	public void LoadAd()
	{
		if(jo == null) { initAndroid(); }
		
		jo.Call("loadAd");
	}

	public void ShowAd()
	{
		if(jo == null) { initAndroid(); }
		
		jo.Call("showAd");
	}


	public void RemoveAd()
	{
		if(jo == null) { initAndroid(); }
		
		jo.Call("removeAd");
	}

	/// <summary>
	/// Each callback forwards one plug-in event to the OAdInterstitialMgr method of the same name,
	/// always with the INMOBI type.
	/// </summary>
	public void cacheInit()
	{
		Singleton<OAdInterstitialMgr>.Instance.cacheInit(OAD_INTERSTITIAL_TYPE.INMOBI);
	}
	
	public void cachePending()
	{
		Singleton<OAdInterstitialMgr>.Instance.cachePending(OAD_INTERSTITIAL_TYPE.INMOBI);
	}
	
	public void cacheCompleted()
	{
		Singleton<OAdInterstitialMgr>.Instance.cacheCompleted(OAD_INTERSTITIAL_TYPE.INMOBI);
	}
	
	public void cacheFail()
	{
		Singleton<OAdInterstitialMgr>.Instance.cacheFail(OAD_INTERSTITIAL_TYPE.INMOBI);
	}
	
	public void cacheExpired()
	{
		Singleton<OAdInterstitialMgr>.Instance.cacheExpired(OAD_INTERSTITIAL_TYPE.INMOBI);
	}

	public void cacheNone()
	{
		Singleton<OAdInterstitialMgr>.Instance.cacheNone(OAD_INTERSTITIAL_TYPE.INMOBI);
	}
	
	public void clicked()
	{
		Singleton<OAdInterstitialMgr>.Instance.clicked(OAD_INTERSTITIAL_TYPE.INMOBI);
	}
}
