/*
 * Bridges banner ad commands to a Java plug-in object on Android, and relays the plug-in's
 * callbacks to OAdBannerMgr tagged with the INMOBI type. Each command method returns at once in
 * the Editor and creates the shared Java object on first use. It then calls the Java method of the
 * same name. Each callback method forwards to the OAdBannerMgr observer method of the same name.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class OAdBannerInmobiLib : Singleton<OAdBannerInmobiLib>
{
	#region For Android Plug-In
	
	//Platform Object
	private static AndroidJavaObject jo;
	
	private void initAndroid()
	{
		
		if( Application.isEditor) 
		{ 
			return; 
		}
		else
		{
			Debug.Log ("OAdBannerInmobiLib initAndroid(Unity)");
			// The Java object is kept in a static field, so it is created once and reused by every
			// later command.
			jo = new AndroidJavaObject("com.rentelor.oad.OAdBannerInmobiLib");
		}
	}

	public void initAd()
	{
		if(Application.isEditor) { return; };
		if(jo == null) { initAndroid(); }
		
		// initAd is the only call that takes an argument: the Android banner ID read from
		// OAdBannerMgr.
		jo.Call("initAd",new object[]{
			Singleton<OAdBannerMgr>.Instance.ADBANNER_INMOBI_ANDROID_ID
		});
	}
	
	public void loadAd()
	{
		if(Application.isEditor) { return; };
		if(jo == null) { initAndroid(); }
		
		jo.Call("loadAd");
	}
	
	public void showAd()
	{
		if(Application.isEditor) { return; };
		if(jo == null) { initAndroid(); }
		
		jo.Call("showAd");
	}
	
	public void showAdBottom()
	{
		if(Application.isEditor) { return; };
		if(jo == null) { initAndroid(); }
		
		jo.Call("showAdBottom");
	}


	public void hideAd()
	{
		if(Application.isEditor) { return; };
		if(jo == null) { initAndroid(); }
		
		jo.Call("hideAd");
	}
	
	public void removeAd()
	{
		if(Application.isEditor) { return; };
		if(jo == null) { initAndroid(); }
		
		jo.Call("removeAd");
	}
	
	#endregion
	
	
	//
	//回調：關於廣告下載、失敗、狀態、成功、廣告點擊
	//
	
	//沒有廣告
	public void cacheNone()
	{
		Singleton<OAdBannerMgr>.Instance.cacheNone(OAD_BANNER_TYPE.INMOBI);
	}
	
	//廣告Init,知道有廣告但未下載
	public void cacheInit()
	{
		Singleton<OAdBannerMgr>.Instance.cacheInit(OAD_BANNER_TYPE.INMOBI);
	}
	
	//廣告下載完成
	public void cacheCompleted()
	{
		Singleton<OAdBannerMgr>.Instance.cacheCompleted(OAD_BANNER_TYPE.INMOBI);
	}
	
	//廣告下載失敗
	public void cacheFail()
	{
		Singleton<OAdBannerMgr>.Instance.cacheFail(OAD_BANNER_TYPE.INMOBI);
	}
	
	//廣告點擊
	public void clicked()
	{
		Singleton<OAdBannerMgr>.Instance.clicked(OAD_BANNER_TYPE.INMOBI);
	}
}
