using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

public class PluginJobTests2 : SceneTest
{
	readonly ITestOutputHelper o;
	public PluginJobTests2(ITestOutputHelper o) { this.o = o; }
	void Dump(string tag) { o.WriteLine("=== " + tag); lock (Host.Logs) foreach (var l in Host.Logs) o.WriteLine(l); Host.Logs.Clear(); foreach (var e in Host.Exceptions) o.WriteLine("EXC " + e); }
	float Y => Find("RateUs").transform.position.y;

	[Fact]
	public void ExploreRate3()
	{
		LoadSamples();
		for (int i = 0; i < 5; i++) Run("key Space");
		Host.RunSeconds(2.7f);
		Run("tapat 0 -4");
		o.WriteLine("label " + Label("lblRateUs") + " y " + Y);
		Host.RunSeconds(2.5f);
		o.WriteLine("label " + Label("lblRateUs") + " y " + Y + " ts " + Time.timeScale);
		Host.RunSeconds(10f);
		o.WriteLine("later y " + Y);
		for (int i = 0; i < 5; i++) Run("key Space");
		Host.RunSeconds(1f);
		o.WriteLine("second show y " + Y);
		Dump("r3");
	}

	[Fact]
	public void ExploreRate5()
	{
		LoadSamples();
		for (int i = 0; i < 5; i++) Run("key Space");
		Host.RunSeconds(2.7f);
		Run("tapat 1.6 -4");
		Host.RunSeconds(2f);
		o.WriteLine("y " + Y);
		Run("pause"); Run("resume");
		Host.RunSeconds(0.2f);
		o.WriteLine("label " + Label("lblRateUs") + " y " + Y);
		Host.RunSeconds(3f);
		o.WriteLine("y " + Y);
		Host.RunSeconds(10f);
		o.WriteLine("later y " + Y);
		Dump("r5");
	}

	[Fact]
	public void ExploreAuto()
	{
		LoadSamples();
		for (int i = 0; i < 5; i++) Run("key Space");
		Host.RunSeconds(2.7f);
		o.WriteLine("y " + Y);
		Host.RunSeconds(8.5f);
		o.WriteLine("y " + Y + " " + Label("lblRateUs"));
		Host.RunSeconds(10f);
		o.WriteLine("y " + Y + " " + Label("lblRateUs"));
	}

	[Fact]
	public void ExploreAndroid()
	{
		LoadSamples();
		Host.Logs.Clear();
		Host.Platform = RuntimePlatform.Android;
		OAdBannerMgr.Instance.InitAd();
		OAdBannerInmobiLib.Instance.cacheInit();
		o.WriteLine("has " + OAdBannerMgr.Instance.HasAd());
		OAdBannerInmobiLib.Instance.cacheCompleted();
		o.WriteLine("has " + OAdBannerMgr.Instance.HasAd() + " fake " + OAdBannerMgr.Instance.ToFakeAd() + " top " + OAdBannerMgr.Instance.ShowAdTop()+ " bot " + OAdBannerMgr.Instance.ShowAdBottom());
		for (int i = 0; i < 3; i++) OAdBannerInmobiLib.Instance.clicked();
		o.WriteLine("fake " + OAdBannerMgr.Instance.ToFakeAd() + " top " + OAdBannerMgr.Instance.ShowAdTop());
		OAdInterstitialMgr.Instance.InitAd();
		OAdInterstitialInmobiLib.Instance.cacheInit();
		OAdInterstitialInmobiLib.Instance.cacheFail();
		o.WriteLine("show " + OAdInterstitialMgr.Instance.ShowAd());
		OAdInterstitialInmobiLib.Instance.cacheCompleted();
		o.WriteLine("show " + OAdInterstitialMgr.Instance.ShowAd());
		OFlurryHandler.Instance.SendEventOnce("Level2Tutorial");
		OFlurryHandler.Instance.SendEventOnce("Tutorial");
		OFlurryHandler.Instance.SendCrash("boom", true);
		Dump("android");
	}

	[Fact]
	public void ExploreHud()
	{
		LoadSamples();
		Host.RunSeconds(1f);
		var g = Find("HUDFPS").GetComponent<GUIText>();
		o.WriteLine(g.text + " " + g.material.color);
		Host.RunSeconds(3f, 0.05f);
		o.WriteLine(g.text + " " + g.material.color);
		Host.RunSeconds(3f, 0.2f);
		o.WriteLine(g.text + " " + g.material.color);
		o.WriteLine(string.Join("|", Host.GuiLines));
	}
}
