/*
 * Exercises plugin utilities in the samples scene: the password-guarded debug menu drawn with
 * immediate-mode GUI, remote config download and reload, the rate-us panel, the analytics and ad
 * handlers under a device platform, drag and drop, the frame-rate display, and a few camera,
 * sprite and texture helpers. The tests read the GUI lines, log lines and opened URLs that the
 * host records, and move simulated time forward by frames or by seconds.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public partial class PluginJobTests : SceneTest
{
	/// <summary>
	/// Keeps only the recorded GUI button lines, so an empty result means the menu is closed.
	/// </summary>
	static string[] GuiButtons() => Host.GuiLines.Where(l => l.StartsWith("Button: ")).ToArray();
	/// <summary>
	/// World y of the rate-us panel, about -7 when hidden and -4 when shown.
	/// </summary>
	static float RateUsY => Find("RateUs").transform.position.y;

	[Fact]
	public void P09_Backdoor()
	{
		LoadSamples();
		// Typing the password and submitting it opens the menu, whose first two buttons are EXIT
		// and the first sample.
		Run("type InputText og-backdoor");
		Run("send PasswordDialog(Clone) onSubmitButtonClick");
		Assert.True(RunUntil(() => GuiButtons().Length > 0));
		Assert.Equal("Success", Get<PasswordDialog>().m_label.text);
		Assert.Equal(new[] { "Button: EXIT", "Button: thisIsBackdoorSample1" }, GuiButtons().Take(2));

		Run("gui thisIsBackdoorSample1");
		Host.RunFrame();
		Assert.Contains("Box: Sample1 return string", Host.GuiLines);
		Run("gui EXIT");
		// Closing takes two frames before the menu and the dialog are both gone.
		Host.RunFrames(2);
		Assert.Empty(GuiButtons());
		Assert.Null(Host.Find("PasswordDialog(Clone)"));

		// Calling showBackdoor directly opens the menu without the password dialog.
		OGBackdoorMgr.Instance.showBackdoor();
		Host.RunFrame();
		Assert.Contains("Button: EXIT", GuiButtons());
		Assert.Null(Host.Find("PasswordDialog(Clone)"));
		// A sample button other than EXIT also closes the menu.
		Run("gui thisIsBackdoorSample2");
		Host.RunFrames(2);
		Assert.Empty(GuiButtons());
	}

	[Fact]
	public void P10_RemoteConfig()
	{
		int loads = 0;
		// The counter is attached before LoadSamples so that the first load is counted, and it is
		// removed in finally so this static event does not reach later tests.
		ORemoteConfigMgr.Action onLoad = () => loads++;
		ORemoteConfigMgr.OnLoadRemoteConfig += onLoad;
		try
		{
			LoadSamples();
			var rc = ORemoteConfigMgr.Instance;
			Assert.Equal(1f, rc.getRemoteConfigVer());
			Assert.Equal("", rc.getString("REMOTE_GREETING"));

			// Before the first download the remote version is 1 and the greeting is empty. After 5
			// s the download lands, raises a load, stores key and value tab-separated in player
			// prefs, and queues the next download in 60 s.
			Host.RunFrame(5f);
			Assert.True(RunUntil(() => Logged("Queueing RemoteConfig Download: 60")));
			Assert.Equal(1, loads);
			Assert.Equal("Hello from the remote config", rc.getString("REMOTE_GREETING"));
			Assert.Equal((2f, 1f), (rc.getRemoteConfigVer(), rc.getLocalConfigVer()));
			Assert.Contains("REMOTE_GREETING\tHello", PlayerPrefs.GetString("REMOTE_CONFIG"));

			// The queued download raises the second load, loadLocalConfig then raises a third at
			// once and drops the remote version back to 1, and a manual DownloadRemote brings it
			// back to 2.
			Host.RunFrame(60f);
			Assert.True(RunUntil(() => loads == 2));
			rc.loadLocalConfig();
			Assert.Equal((3, 1f), (loads, rc.getRemoteConfigVer()));
			rc.DownloadRemote();
			Assert.True(RunUntil(() => loads == 4));
			Assert.Equal(2f, rc.getRemoteConfigVer());
			Assert.Equal(2, Count("Queueing RemoteConfig Download: 60"));
		}
		finally { ORemoteConfigMgr.OnLoadRemoteConfig -= onLoad; }
	}

	[Fact]
	public void P11_RateUs()
	{
		LoadSamples();
		// Four Space presses leave the panel hidden, and the fifth shows it after 1.2 s with at
		// least one star lit.
		for (int i = 0; i < 4; i++) Run("key Space");
		Assert.Equal(-7f, RateUsY, 2);
		Run("key Space");
		Host.RunSeconds(1.2f);
		Assert.Equal(-4f, RateUsY, 2);
		Assert.Equal("Help Rate Us", Label("lblRateUs"));
		var stars = Host.SceneObjects().Where(g => g.name == "RateUsStar").ToArray();
		Assert.Contains(stars, s => s.GetComponent<SpriteRenderer>().sprite.name == "star_on");

		Host.RunSeconds(1.5f);
		// Tapping the star at x 1.6 on the panel's row opens the store link and records
		// RATING_DONE.
		Run("tapat 1.6 -4");
		Host.RunSeconds(2f);
		Assert.Equal(new[] { OGConstant.GooglePlayLinkForWeb }, Host.OpenedUrls);
		Assert.True(ODBMgr.Instance.getBool("RATING_DONE"));
		// The thank-you text appears only after the app pauses and resumes, and the panel then
		// hides again within about 1.9 s.
		Run("pause");
		Run("resume");
		Host.RunSeconds(0.2f);
		Assert.Equal("Thank you!", Label("lblRateUs"));
		Host.RunSeconds(1.7f);
		Assert.Equal(-7f, RateUsY, 2);

		// Once the app is rated, five more presses do not show the panel, and Return clears the
		// flag.
		for (int i = 0; i < 5; i++) Run("key Space");
		Assert.Equal(-7f, RateUsY, 2);
		Run("key Return");
		Assert.False(ODBMgr.Instance.getBool("RATING_DONE"));
	}

	[Fact]
	public void P12_Flurry()
	{
		// The platform is set before loading, so the handler uses its Android key placeholder.
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		var flurry = OFlurryHandler.Instance;
		flurry.SendEvent("Start");
		flurry.SendTimedEvent("Level");
		flurry.EndTimedEvent("Level", new Hashtable { ["meters"] = 5 });
		flurry.SendEventOnce("Tutorial");
		// The second once-only event is dropped.
		flurry.SendEventOnce("Tutorial");
		flurry.SendCrash("boom", true);
		Assert.True(Logged("OFlurryHandler.SendFlurryEvent(Start, YOUR_FLURRY_ANDROID_API_KEY)"));
		Assert.True(Logged("OFlurryHandler.SendFlurryTimedEvent(Level, "));
		Assert.True(Logged("OFlurryHandler.EndFlurryTimedEventWithParams(Level, YOUR_FLURRY_ANDROID_API_KEY, meters\t5\n)"));
		Assert.Equal(1, Count("SendFlurryEvent(Tutorial_ONCE, "));
		Assert.True(Logged("SendFlurryEventWithParams(Crash, ") && Logged("description\tboom"));

		// After a quit and a reload the once-only record is still there, so the event is not sent
		// again, and on the editor platform nothing is sent at all.
		Host.Quit();
		Host.Reset();
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		OFlurryHandler.Instance.SendEventOnce("Tutorial");
		Assert.Equal(0, Count("Tutorial_ONCE"));
		Host.Platform = RuntimePlatform.LinuxEditor;
		OFlurryHandler.Instance.SendEvent("Start");
		Assert.True(Logged("OFlurryHandler:: Flurry cannot run in Editor."));
		Assert.Equal(0, Count("SendFlurryEvent(Start"));
	}

	[Fact]
	public void P13_InMobiAds()
	{
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		var banner = OAdBannerMgr.Instance;
		banner.InitAd();
		// cacheInit and cacheCompleted stand for the ad library's callbacks, and after them a
		// banner is available to show.
		OAdBannerInmobiLib.Instance.cacheInit();
		OAdBannerInmobiLib.Instance.cacheCompleted();
		Assert.True(banner.HasAd());
		Assert.True(banner.ShowAdTop());
		Assert.True(banner.ShowAdBottom());
		banner.HideAd();
		banner.RemoveAd();
		// One click is counted and, as the reload below shows, kept across a quit.
		OAdBannerInmobiLib.Instance.clicked();
		foreach (var call in new[] { "initAd(YOUR_INMOBI_ANDROID_ID)", "loadAd()", "showAd()", "showAdBottom()", "hideAd()", "removeAd()" })
			Assert.True(Logged("OAdBannerInmobiLib." + call), call);

		var inter = OAdInterstitialMgr.Instance;
		inter.InitAd();
		OAdInterstitialInmobiLib.Instance.cacheInit();
		OAdInterstitialInmobiLib.Instance.cacheCompleted();
		Assert.True(inter.ShowAd());
		inter.RemoveAd();
		foreach (var call in new[] { "initAd(YOUR_INMOBI_INTERSTITIAL_ANDROID_ID)", "loadAd()", "showAd()", "removeAd()" })
			Assert.True(Logged("OAdInterstitialInmobiLib." + call), call);

		Host.Quit();
		Host.Reset();
		// This reload does not set the Android platform again, and the test expects the ad
		// managers to create no Java object.
		LoadSamples();
		Assert.Equal(1, ODBMgr.Instance.getInt(OAdBannerMgr.AD_BANNER_CLICK_COUNT_INMOBI, 0));
		OAdBannerMgr.Instance.InitAd();
		OAdBannerMgr.Instance.ShowAdTop();
		Assert.Equal(0, Count("AndroidJavaObject"));
	}

	[Fact]
	public void P14_DragAndDrop()
	{
		LoadSamples();
		// Dragging to (2, 2) has to pass through these states in this order and clear the held
		// object at the end.
		Run("drag DragPiece 2 2");
		var pos = Find("DragPiece").transform.position;
		Assert.Equal(2f, pos.x, 2);
		Assert.Equal(2f, pos.y, 2);
		string[] states;
		// The log is read under its lock, and 14 is the length of the prefix "DragLogger :: ".
		lock (Host.Logs) states = Host.Logs.Where(l => l.StartsWith("DragLogger :: ")).Select(l => l.Substring(14)).ToArray();
		Assert.Equal(new[] { "DRAGSTARTING", "DRAGSTART", "DRAGIDLE", "DRAGRELEASED", "IDLE" }, states);
		Assert.Null(ODragAndDrop.HeldObject);
	}

	[Fact]
	public void P15_FrameRate()
	{
		LoadSamples();
		// At the default frame step the HUD reads 60 fps in green, and after about 5 s the
		// recorder stops and logs its average and lowest rate.
		Host.RunSeconds(5.1f);
		var hud = Find("HUDFPS").GetComponent<GUIText>();
		Assert.Equal("FPS 60.00", hud.text);
		Assert.Equal(Color.green, hud.material.color);
		Assert.Contains("Label: 16.7 ms (60 fps, lowest: 60)", Host.GuiLines);
		Assert.Equal("OGFpsRecorder", Find("FPS").transform.parent.name);
		Assert.True(Logged("OGFpsRecorder :: StopRecording - average 60.0 fps, lowest 60.0 fps"));

		// Frames of 0.05 s give 1 / 0.05 = 20 fps and 50 ms per frame, which both the HUD and the
		// recorder report.
		Host.RunSeconds(10.5f, 0.05f);
		Assert.Contains("Label: 50.0 ms (20 fps, lowest: 20)", Host.GuiLines);
		Assert.Equal("FPS 20.00", hud.text);
		Assert.True(Logged("OGFpsRecorder :: StopRecording - average 20.0 fps, lowest 20.0 fps"));
	}

	[Fact]
	public void P16_Utilities()
	{
		LoadSamples();
		var cam = Camera.main;
		cam.orthographic = false;
		cam.orthographicSize = 2f;
		cam.gameObject.AddComponent<OEditModeMgr>();
		// While the host is playing, the edit-mode manager leaves the camera as set, and once
		// playing stops it forces an orthographic camera of size 5.
		Host.RunFrame();
		Assert.Equal((false, 2f), (cam.orthographic, cam.orthographicSize));
		Host.IsPlaying = false;
		Host.RunFrame();
		Assert.Equal((true, 5f), (cam.orthographic, cam.orthographicSize));

		// A fullscreen sprite built on a 1-unit sprite is scaled to 20 on the popup layer at order
		// 3.
		var bg = OFullscreenSprite.InstantiateFullscreenSprite("Bg", Color.black, SortingLayer.NameOf(SORTING_LAYER.POPUP), 3);
		var sr = bg.GetComponent<SpriteRenderer>();
		Assert.Equal((20f, "Popup", 3, 1f), (bg.transform.localScale.x, sr.sortingLayerName, sr.sortingOrder, sr.sprite.bounds.size.x));

		var shot = new Texture2D(1, 1);
		// The camera capture comes back as base64 image bytes that decode to a texture 1024 pixels
		// wide.
		Assert.True(shot.LoadImage(System.Convert.FromBase64String(OUtil.getBytesForCameraTexture(cam))) && shot.width == 1024);
		OUtil.saveTexture(new Texture2D(4, 4), "shot.png");
		Assert.True(File.Exists(Path.Combine(Host.DataPath, "shot.png")));
	}
}
