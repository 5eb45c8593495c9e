/*
 * Tests for remote config lookup and fallbacks, TSV parsing, InMobi banner and interstitial cache
 * states, dragging, the backdoor password dialog, the rate-us prompt and the FPS display colour.
 * Most tests load the samples scene and then check the log lines, object positions or opened URLs
 * that the scripts produce. The helpers read Host.Logs under a lock, and ShowPrompt brings the
 * rate-us prompt into view for the tests that need it.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public partial class PluginRuleTests : SceneTest
{
	/// <summary>
	/// On an editor platform a failed lookup logs this line, where on Android it sends a Flurry
	/// crash event.
	/// </summary>
	const string EditorCrash = "OFlurryHandler:: Flurry Analytics does not run in Editor.";
	static string[] GuiButtons() => Host.GuiLines.Where(l => l.StartsWith("Button: ")).ToArray();
	/// <summary>
	/// Substring(14) strips the "DragLogger :: " prefix, which is 14 characters long.
	/// </summary>
	static string[] DragStates() { lock (Host.Logs) return Host.Logs.Where(l => l.StartsWith("DragLogger :: ")).Select(l => l.Substring(14)).ToArray(); }

	[Fact]
	public void RemoteConfig_StoredOverridesDefaultsAndParseFailures()
	{
		// Tab-separated key/value lines. "nope" is not a valid int, and DOT uses a dot as its
		// decimal separator.
		const string stored = "REMOTE_VER\t7\nRATEUS_ENABLED\tnope\nEXTRA\tx\nDOT\t7.5";
		PlayerPrefs.SetString("REMOTE_CONFIG", stored);
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		var rc = ORemoteConfigMgr.Instance;
		Assert.Equal(0, rc.getInt("RATEUS_ENABLED"));
		Assert.True(Logged("SendFlurryEventWithParams(Crash, ") && Logged("description\tORemoteConfigMgr :: Failed to getInt for RATEUS_ENABLED. Parsing failed."));
		Host.Platform = RuntimePlatform.LinuxEditor;

		// REMOTE_VER comes from the stored string, while the local version (1) and
		// RATEUS_URL_ANDROID come from the built-in defaults.
		Assert.Equal((7f, 1f, "x"), (rc.getRemoteConfigVer(), rc.getLocalConfigVer(), rc.getString("EXTRA")));
		Assert.StartsWith("https://play.google.com/", rc.getString("RATEUS_URL_ANDROID"));
		Assert.Equal((4, 2.5f, true), (rc.getInt("RATEUS_ENABLED", 4), rc.getFloat("EXTRA", 2.5f), rc.getBool("EXTRA", true)));
		Assert.Equal((0f, false), (rc.getFloat("EXTRA"), rc.getBool("EXTRA")));
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.Equal(7.5f, rc.getFloat("DOT")); }
		finally { CultureInfo.CurrentCulture = culture; }
		// There are five failures: RATEUS_ENABLED as int, then EXTRA as float and as bool, each
		// read both with and without a default. DOT parses under de-DE, so it adds none.
		Assert.Equal(5, Count(EditorCrash));
		Assert.Equal((9, 0, 0f, false), (rc.getInt("MISSING", 9), rc.getInt("MISSING"), rc.getFloat("MISSING"), rc.getBool("MISSING")));
		Assert.Equal(("d", ""), (rc.getString("MISSING", "d"), rc.getString("MISSING")));
		// Missing keys return the default, or 0, false or "", without reporting a failure.
		Assert.Equal(5, Count(EditorCrash));

		// loadLocalConfig drops the stored overrides from memory but leaves the PlayerPrefs string
		// as it was.
		rc.loadLocalConfig();
		Assert.Equal((1f, "gone", 1), (rc.getRemoteConfigVer(), rc.getString("EXTRA", "gone"), rc.getInt("RATEUS_ENABLED")));
		Assert.Equal(stored, PlayerPrefs.GetString("REMOTE_CONFIG"));
	}

	[Fact]
	public void TSVReader_LineRules()
	{
		// B has no tab and C has three fields, so both are logged as invalid. The blank line is
		// skipped, the second A replaces the first, and "D\t" gives an empty value.
		var d = TSVReader.ParseToDict("A\t1\nB\nC\t2\t3\n\nA\t9\nD\t");
		Assert.Equal(new[] { "A", "D" }, d.Keys.Cast<string>().OrderBy(k => k));
		Assert.Equal(("9", ""), ((string)d["A"], (string)d["D"]));
		Assert.True(Logged("TSVReader :: B is invalid.") && Logged("TSVReader :: C\t2\t3 is invalid."));

		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Hashtable t;
		// The third column picks the type. Floats parse with a dot even under de-DE, and the
		// two-column B line is left out, which leaves 4 entries.
		try { t = TSVReader.ParseToDictWithType("on\ttrue\tbool\nn\t-3\tint\nf\t1.5\tfloat\ns\t7\tstring\nB\t1\n"); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(4, t.Count);
		Assert.Equal<object>(true, t["on"]);
		Assert.Equal<object>(-3, t["n"]);
		Assert.Equal<object>(1.5f, t["f"]);
		Assert.Equal<object>("7", t["s"]);

		string tsv = TSVReader.ConvertToTSV(new Hashtable { ["k"] = "v", ["n"] = 2 });
		// Each pair is written as key, tab, value, newline, so the two pairs make 4 + 4
		// characters. Their order is not fixed, so the check uses Contains.
		Assert.Equal(8, tsv.Length);
		Assert.Contains("k\tv\n", tsv);
		var back = TSVReader.ParseToDict(tsv);
		Assert.Equal(("v", "2", 2), ((string)back["k"], (string)back["n"], back.Count));
	}

	[Fact]
	public void InMobiBanner_CacheStatesAndClickCap()
	{
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		var banner = OAdBannerMgr.Instance;
		var lib = OAdBannerInmobiLib.Instance;
		Assert.False(banner.HasAd());
		lib.cacheInit();
		Assert.True(Logged("OAdBannerInmobiLib.loadAd()"));
		Assert.False(banner.HasAd());
		lib.cacheFail();
		// After a failed cache there is no ad and no fake ad, and the banner is not shown. Unlike
		// the interstitial, the banner does not load again.
		Assert.False(banner.HasAd() || banner.ToFakeAd() || banner.ShowAdTop());
		Assert.Equal(1, Count("OAdBannerInmobiLib.loadAd()"));

		lib.cacheCompleted();
		Assert.True(banner.HasAd());
		lib.clicked();
		lib.clicked();
		Assert.True(banner.ToFakeAd());
		lib.clicked();
		// ToFakeAd stays true after two clicks and turns false at the third. The click count is
		// kept in PlayerPrefs.
		Assert.False(banner.ToFakeAd());
		Assert.Equal(3, PlayerPrefs.GetInt(OAdBannerMgr.AD_BANNER_CLICK_COUNT_INMOBI));
		lib.cacheNone();
		Assert.False(banner.HasAd());
	}

	[Fact]
	public void InMobiInterstitial_ReloadRuleAndClickCap()
	{
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		var inter = OAdInterstitialMgr.Instance;
		var lib = OAdInterstitialInmobiLib.Instance;
		const string load = "OAdInterstitialInmobiLib.loadAd()";
		Assert.False(inter.ShowAd());
		Assert.Equal(0, Count(load));
		lib.cacheInit();
		Assert.False(inter.ShowAd());
		Assert.Equal(1, Count(load));
		lib.cacheFail();
		Assert.False(inter.ShowAd());
		// Init, fail and expiry each trigger one more load.
		Assert.Equal(2, Count(load));
		lib.cacheExpired();
		Assert.False(inter.HasAd() || inter.ShowAd());
		Assert.Equal(3, Count(load));

		lib.cacheCompleted();
		Assert.True(inter.HasAd() && inter.ShowAd());
		for (int i = 0; i < 3; i++) lib.clicked();
		Assert.False(inter.ShowAd());
		Assert.Equal(1, Count("OAdInterstitialInmobiLib.showAd()"));
		// After three clicks ShowAd refuses, and no further show or load is logged.
		Assert.Equal(3, Count(load));
	}

	[Fact]
	public void Drag_ThresholdAndOnePieceHeld()
	{
		LoadSamples();
		Run("tapat -3 -3");
		Assert.Empty(DragStates());
		// The tap does not cross the drag threshold, so the piece goes from DRAGSTARTING straight
		// back to IDLE.
		Run("tapat 1.5 1.5");
		Assert.Equal(new[] { "DRAGSTARTING", "IDLE" }, DragStates());
		Assert.Equal(new Vector3(0, 1.5f, 0), Find("DragPiece").transform.position);

		var second = Object.Instantiate(Find("DragPiece"));
		second.name = "DragPiece2";
		second.transform.position = new Vector3(0.4f, 1.5f, 0);
		// One frame lets the new piece start before the logs are cleared, so the counts below
		// cover only the drag.
		Host.RunFrame();
		lock (Host.Logs) Host.Logs.Clear();
		Run("drag DragPiece 2 2");
		var moved = new[] { "DragPiece", "DragPiece2" }.Count(n => Vector3.Distance(Find(n).transform.position, new Vector3(2, 2, 0)) < 0.01f);
		Assert.Equal(1, moved);
		// Both overlapping pieces begin DRAGSTARTING, but only one reaches DRAGSTART and moves,
		// and nothing stays held after release.
		Assert.Equal(2, DragStates().Count(s => s == "DRAGSTARTING"));
		Assert.Equal(1, DragStates().Count(s => s == "DRAGSTART"));
		Assert.Null(ODragAndDrop.HeldObject);
	}

	[Fact]
	public void Backdoor_PasswordCheckAndClosing()
	{
		LoadSamples();
		Run("send PasswordDialog(Clone) onCancelButtonClick");
		Host.RunFrame();
		Assert.Null(Host.Find("PasswordDialog(Clone)"));
		Assert.Null(Host.Find("BackdoorCanvas(Clone)"));

		OGBackdoorMgr.Instance.showBackdoor();
		Host.RunFrame();
		Run("type InputText og-backdoor1");
		Run("send PasswordDialog(Clone) onSubmitButtonClick");
		// The typed text is rejected, and no backdoor buttons are drawn afterwards.
		Assert.True(RunUntil(() => Get<PasswordDialog>().m_label.text == "Wrong input"));
		Host.RunFrame();
		Assert.Empty(GuiButtons());
	}

	[Fact]
	public void RateUs_DisabledFewerStarsAndNextPrompt()
	{
		PlayerPrefs.SetString("REMOTE_CONFIG", "RATEUS_ENABLED\t0");
		LoadSamples();
		for (int i = 0; i < 5; i++) Run("key Space");
		// With RATEUS_ENABLED at 0 the prompt stays hidden at y -7 and nothing is logged.
		Assert.Equal(-7f, RateUsY, 2);
		Assert.False(Logged("Rating Counter"));

		ORemoteConfigMgr.Instance.loadLocalConfig();
		ShowPrompt();
		Run("tapat 0 -4");
		// A tap at x 0 gives a low rating. It shows the thanks label, hides the prompt, opens no
		// store and leaves RATING_DONE false.
		Assert.Equal("Submitted, Thank you!", Label("lblRateUs"));
		Host.RunSeconds(2.5f);
		Assert.Equal(-7f, RateUsY, 2);
		Assert.Empty(Host.OpenedUrls);
		Assert.False(ODBMgr.Instance.getBool("RATING_DONE"));

		Host.RunSeconds(10f);
		ShowPrompt();
		Host.RunSeconds(10f);
		// A prompt left untouched hides again within 10 s.
		Assert.Equal(-7f, RateUsY, 2);
	}

	static float RateUsY => Find("RateUs").transform.position.y;

	[Fact]
	public void RateUs_FiveStarsOnAnIPhoneOpenTheIOSStore()
	{
		Host.Platform = RuntimePlatform.IPhonePlayer;
		LoadSamples();
		ShowPrompt();
		// The tap at x 1.6 picks the rating that opens the store. On IPhonePlayer that is
		// RATEUS_URL_IOS.
		Run("tapat 1.6 -4");
		Host.RunSeconds(2f);
		Assert.Equal(new[] { Get<OGeniusRateUs>().RATEUS_URL_IOS }, Host.OpenedUrls);
	}

	[Fact]
	public void RateUs_PressReleasedOffTheStarsRatesNothingAndStillHides()
	{
		LoadSamples();
		ShowPrompt();
		Host.MouseDown(Host.WorldToScreen(new Vector3(0, -4)));
		Host.RunFrame();
		// The press starts on the stars but is released at y 2, so no rating is made and the
		// prompt still hides.
		Host.MouseUp(Host.WorldToScreen(new Vector3(0, 2)));
		Host.RunSeconds(10f);
		Assert.Equal(-7f, RateUsY, 2);
		Assert.Empty(Host.OpenedUrls);
	}

	static void ShowPrompt()
	{
		// Five Space presses plus 2.7 s bring the prompt to y -4. This needs the prompt to be
		// enabled, which it is by default.
		for (int i = 0; i < 5; i++) Run("key Space");
		Host.RunSeconds(2.7f);
		Assert.Equal(-4f, RateUsY, 2);
	}

	[Fact]
	public void HUDFPS_ColourFollowsFrameRate()
	{
		LoadSamples();
		Host.RunSeconds(1f);
		var hud = Find("HUDFPS").GetComponent<GUIText>();
		// Frames 0.05 s apart (about 20 per second) turn the text yellow, and frames 0.2 s apart
		// (5 per second) turn it red.
		Host.RunSeconds(2f, 0.05f);
		Assert.Equal(Color.yellow, hud.material.color);
		Host.RunSeconds(2f, 0.2f);
		Assert.Equal(Color.red, hud.material.color);
	}
}
