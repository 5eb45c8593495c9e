/*
 * Tests for datastore round trips, one-time analytics tags, interval bucketing, ad timing and
 * cross-sell rotation and display, each run against a fresh simulated scene. Game and WriteConfig
 * build cross-sell entries and write a cloud config into Host.DataPath before LoadSamples, so the
 * scene reads that config when it starts. AppsReady then runs frames until the downloaded assets
 * report ready, and only after that can a full ad appear.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public partial class PluginRuleTests : SceneTest
{
	/// <summary>
	/// Game assets are fetched from this folder on the loopback server; pointing a path at
	/// missing.png makes that download return 404.
	/// </summary>
	const string Assets = OgServer.Url + "/Games/Live/CrossSell/tough2/";

	/// <summary>
	/// Any imageHash other than the default makes the creative fail its hash check, as the
	/// download-failure test relies on.
	/// </summary>
	static CrossGameModel Game(string sku, int level, string imageHash = "470304034F76D8438678068DB420C822")
	{
		var g = new CrossGameModel { sku = sku, appName = sku, androidPackage = "org.test." + sku, incentiveLevel = level };
		g.icon.path = Assets + "icon.png";
		g.icon.hash = "446BC694A6222B3346F5C2C23146AF08";
		g.adcreative.path = Assets + "image.png";
		g.adcreative.hash = imageHash;
		return g;
	}

	/// <summary>A fresh downloaded cloud config (no download is due), read at the next scene start.</summary>
	static void WriteConfig(bool inReview, int impressions, params CrossGameModel[] games)
	{
		// Each model is JSON-encoded on its own and stored as a string value in the outer table,
		// so the file holds JSON strings nested inside JSON.
		var cs = new CrossSellModel();
		cs.Games.AddRange(games);
		var cc = new GameCCModel { configSource = "test", inReview = inReview, crossSellImpressions = impressions };
		var cfg = new Hashtable { ["GameCCModel"] = OGJsonHelper.jsonEncode(cc.toHashTable()), ["CrossSellModel"] = OGJsonHelper.jsonEncode(cs.toHashTable()) };
		// Each test gets a new, not yet created data path, so the directory must be made before
		// writing.
		Directory.CreateDirectory(Host.DataPath);
		File.WriteAllText(Path.Combine(Host.DataPath, "OGCloudCfg.json"), OGJsonHelper.jsonEncode(cfg));
	}

	/// <summary>
	/// The Count &gt; 0 check matters because All on an empty list is true, which would report
	/// ready before any app exists.
	/// </summary>
	static bool AppsReady() => RunUntil(() => OGCrossSellMgr.Instance.apps.Count > 0 && OGCrossSellMgr.Instance.apps.All(a => a.isReady));
	static bool AdShown => Host.Find("OGCrossSellFullAd", false) != null;

	static string DsFile(string type) => Path.Combine(Host.DataPath, "OGDatastore_" + type + ".xml");

	[Fact]
	public void Datastore_ModelsRoundTripAndDelete()
	{
		LoadSamples();
		var ds = OGDatastore.Instance;
		var db = ds.gameDb;
		db.ROUND9_GAME_BEST_SCORE = 12.5f; db.ROUND9_GAME_UNLOCKABLES = "1,3"; db.ROUND9_BGM_TOGGLE = false;
		// The Assert.Same on the next line checks that GetModel hands back one cached instance per
		// type.
		var s = (Sample2ndDsModel)ds.GetModel<Sample2ndDsModel>();
		Assert.Same(s, ds.GetModel<Sample2ndDsModel>());
		// The angle brackets and ampersand check that XML escaping survives the round trip.
		s.anIntVariable = 4; s.aFloatVariable = 1.5f; s.aBoolVariable = false; s.aStringVariable = "<x&y>";
		s.anEnumVariable = Sample2ndDsModel.AnEnumType.EmumType3;
		s.listOfInnerClasses.Add(new Sample2ndDsModel.InnerClass("one"));
		s.listOfInnerClasses.Add(new Sample2ndDsModel.InnerClass());
		ds.SaveAllModelsToDisk();
		// Host.Reset and LoadSamples below stand in for a restart, so everything asserted after
		// them was read back from the files.
		Host.RunFrames(3);

		Host.Reset();
		LoadSamples();
		ds = OGDatastore.Instance;
		db = ds.gameDb;
		Assert.Equal((12.5f, "1,3", false), (db.ROUND9_GAME_BEST_SCORE, db.ROUND9_GAME_UNLOCKABLES, db.ROUND9_BGM_TOGGLE));
		s = (Sample2ndDsModel)ds.GetModel<Sample2ndDsModel>();
		Assert.Equal((4, 1.5f, false, "<x&y>", Sample2ndDsModel.AnEnumType.EmumType3), (s.anIntVariable, s.aFloatVariable, s.aBoolVariable, s.aStringVariable, s.anEnumVariable));
		// The default-constructed InnerClass reads back as "Inner Class String".
		Assert.Equal(new[] { "one", "Inner Class String" }, s.listOfInnerClasses.Select(i => i.anInnerClassStringVariable));

		// Deleting one model removes only its file and resets that model to defaults (best score
		// 0). The other model keeps both its file and its cached instance.
		ds.DeleteModelFromDisk<GameDb>();
		Assert.False(File.Exists(DsFile("GameDb")));
		Assert.True(File.Exists(DsFile("Sample2ndDsModel")));
		Assert.Equal(0f, ds.gameDb.ROUND9_GAME_BEST_SCORE);
		Assert.Same(s, ds.GetModel<Sample2ndDsModel>());

		ds.SaveAllModelsToDisk(false);
		// DeleteAllModelsFromDisk also clears the in-memory models, which is why the inner list
		// reads back empty.
		ds.DeleteAllModelsFromDisk();
		Assert.Empty(Directory.GetFiles(Host.DataPath, "OGDatastore_*"));
		Assert.Empty(((Sample2ndDsModel)ds.GetModel<Sample2ndDsModel>()).listOfInnerClasses);
		ds.SaveAllModelsToDisk();
		ds.DeleteAllModelsFromDisk();
		Host.RunFrames(3);
		// Even when a save runs just before the delete, no file reappears after three more frames.
		Assert.Empty(Directory.GetFiles(Host.DataPath, "OGDatastore_*"));
	}

	[Fact]
	public void TagEventOnlyOnce_PerNameAndValue_RememberedAcrossRestart()
	{
		LoadSamples();
		var a = OGAnalytics.Instance;
		a.TagEventOnlyOnce("Rated Us", "3");
		a.TagEventOnlyOnce("Rated Us", "3");
		a.TagEventOnlyOnce("Rated Us", "4");
		a.TagEventOnlyOnce("Rated Us");
		a.TagEventOnlyOnce("Rated Us");
		a.TagEventOnlyOnce("Rated");
		// "3" logs, the repeated "3" is skipped, "4" logs, the first call without a value logs and
		// the second is skipped, which gives 3. The bracket keeps "TagEvent [Rated]" from matching
		// "Rated Us" lines.
		Assert.Equal(3, Count("TagEvent [Rated Us]"));
		Assert.Equal(1, Count("TagEvent [Rated]"));

		Host.Quit();
		Host.Reset();
		LoadSamples();
		a = OGAnalytics.Instance;
		a.TagEventOnlyOnce("Rated Us", "3");
		a.TagEventOnlyOnce("Rated Us");
		// After the restart the log is empty, and the remembered name/value pairs still suppress
		// the repeats. Only a new value such as "5" logs.
		Assert.Equal(0, Count("TagEvent [Rated Us]"));
		a.TagEventOnlyOnce("Rated Us", "5");
		Assert.Equal(1, Count("TagEvent [Rated Us]"));
	}

	/// <summary>
	/// A raw value of 10 sits on a bucket bound and stays 10. A raw value of 20000 lands in each
	/// field's top bucket: 1000, 10000, 180 and 180.
	/// </summary>
	[Theory]
	[InlineData(10, 10, 10, 10, 10)]
	[InlineData(20000, 1000, 10000, 180, 180)]
	public void Intervaled_BucketsOnABoundAndPastTheLast(int raw, int highscore, int retries, int daysActive, int minutesDimension)
	{
		var db = new AnalyticsDb();
		db.playerAttributes.highscore = db.playerAttributes.retries = db.usageAttributes.daysActive = db.customDimension.minutesSpent = raw;
		Assert.Equal((highscore, retries, daysActive, minutesDimension),
			(db.playerAttributes.highscoreIntervaled, db.playerAttributes.retriesIntervaled, db.usageAttributes.daysActiveIntervaled, db.customDimension.minutesSpentIntervaled));
	}

	[Fact]
	public void MmediaAd_RefreshAndInterstitialOnlyAfterTheirInterval()
	{
		LoadSamples();
		var ad = OGMmediaAd.Instance;
		// The first request shows because nothing has been shown yet. It does not show at 89 s,
		// and it shows again once 91 s have passed.
		Assert.True(ad.ShowInterstitialAdIfLongerThan(90));
		Host.RunFrame(89f);
		Assert.False(ad.ShowInterstitialAdIfLongerThan(90));
		Host.RunFrame(2f);
		Assert.True(ad.ShowInterstitialAdIfLongerThan(90));
		Assert.Equal(2, Count("MmediaAdAgent showInterstitial("));

		ad.LoadBannerAd(MmediaAd.AdLayout.Top_Centered);
		// A refresh right after LoadBannerAd does nothing, so the load starts the interval. After
		// 46 s it refreshes and restarts the interval, so 44 s later it does not refresh, and 2 s
		// after that it does.
		ad.RefreshBannerAdIfLongerThan(45);
		Assert.Equal(0, Count("MmediaAdAgent refreshBannerAd()"));
		Host.RunFrame(46f);
		ad.RefreshBannerAdIfLongerThan(45);
		Host.RunFrame(44f);
		ad.RefreshBannerAdIfLongerThan(45);
		Assert.Equal(1, Count("MmediaAdAgent refreshBannerAd()"));
		Host.RunFrame(2f);
		ad.RefreshBannerAdIfLongerThan(45);
		Assert.Equal(2, Count("MmediaAdAgent refreshBannerAd()"));
	}

	[Fact]
	public void CrossSell_RotationByImpressionsInIncentiveOrder()
	{
		LoadSamples();
		var mgr = new GameObject("mgr").AddComponent<OGCrossSellMgr>();
		// With no downloaded games the manager returns null.
		Assert.Null(mgr.getNextCrossApp());
		var cs = new CrossSellModel();
		cs.Games.AddRange(new[] { Game("c", 3), Game("a", 1), Game("b", 2) });
		mgr.downloadCrossSellAssetsAsync(cs);
		mgr.impressions = 2;
		// The games were added as c, a, b but are served in incentiveLevel order. Each game is
		// served `impressions` (2) times, and the rotation wraps from c back to a.
		Assert.Equal("a,a,b,b,c,c,a", string.Join(",", Enumerable.Range(0, 7).Select(_ => mgr.getNextCrossApp().sku)));
	}

	[Fact]
	public void CrossSell_OnADeviceInstalledAppsAreSkipped()
	{
		Host.Platform = RuntimePlatform.Android;
		LoadSamples();
		var mgr = new GameObject("mgr").AddComponent<OGCrossSellMgr>();
		var cs = new CrossSellModel();
		cs.Games.AddRange(new[] { Game("a", 1), Game("b", 2) });
		mgr.downloadCrossSellAssetsAsync(cs);
		Assert.Equal("a", mgr.getNextCrossApp().sku);
		// On Android the manager asks the Java side whether each app is installed. Once that
		// answer is true, every game is skipped and the result is null.
		Host.JavaAnswers["isAppInstalled"] = true;
		Assert.Null(mgr.getNextCrossApp());
	}

	[Fact]
	public void CrossSell_NoAdInReview()
	{
		WriteConfig(true, 1, Game("a", 1));
		LoadSamples();
		Assert.True(AppsReady());
		// With inReview set, no ad shows even though the assets are ready.
		Assert.False(OGCrossSell.Instance.ShowFullAdIfLongerThan(0));
		Assert.False(AdShown);
		WriteConfig(false, 1, Game("a", 1));
		// The test expects the flag from the rewritten file to apply without the scene being
		// reloaded.
		Assert.True(OGCrossSell.Instance.ShowFullAdIfLongerThan(0));
	}

	[Fact]
	public void CrossSell_AdOnlyWhenAssetsReadyAndAfterTheInterval()
	{
		WriteConfig(false, 1, Game("a", 1));
		LoadSamples();
		Assert.False(AdShown);
		Assert.True(AppsReady());
		var cs = OGCrossSell.Instance;
		Assert.True(cs.ShowFullAdIfLongerThan(60));
		Assert.True(AdShown);
		// The next wait is measured from this close, so the ad is refused at 59 s and allowed at
		// 61 s.
		cs.FullAdClosed();
		Host.RunFrame(59f);
		Assert.False(cs.ShowFullAdIfLongerThan(60));
		Host.RunFrame(2f);
		Assert.True(cs.ShowFullAdIfLongerThan(60));
	}

	[Fact]
	public void CrossSell_NoAdWhenAnAssetFailsToDownloadOrMissesItsHash()
	{
		var missing = Game("b", 2);
		missing.icon.path = Assets + "missing.png";
		WriteConfig(false, 1, Game("a", 1, "00"), missing);
		LoadSamples();
		// Game a fails its creative hash and game b gets a 404 for its icon, which makes two
		// failure logs.
		Assert.True(RunUntil(() => Count("[Download Failed]: ") == 2));
		Assert.DoesNotContain(OGCrossSellMgr.Instance.apps, a => a.isReady);
		Assert.False(OGCrossSell.Instance.ShowFullAdIfLongerThan(0));
	}

	[Fact]
	public void CrossSell_TouchBesideTheCreativeCloses()
	{
		WriteConfig(false, 1, Game("a", 1));
		LoadSamples();
		Assert.True(AppsReady());
		var cs = OGCrossSell.Instance;
		int clicked = 0, closed = 0;
		cs.onFullAdClickedDelegate += () => clicked++;
		cs.onFullAdClosedDelegate += () => closed++;

		cs.ShowFullAdIfLongerThan(0);
		// The tap at (0, 4.8) falls outside the creative. It only closes the ad: the clicked
		// delegate does not fire and no URL is opened.
		Run("tapat 0 4.8");
		Assert.Equal((0, 1), (clicked, closed));
		Assert.Empty(Host.OpenedUrls);
		Assert.False(AdShown);
	}

	[Fact]
	public void CrossSell_TheFullAdOnTheTitleTakesTheTouchFromTheButtonBeneath()
	{
		WriteConfig(false, 1, Game("a", 1));
		LoadGame();
		Assert.True(AppsReady());
		// The restart runs on the same data, so the cached assets let the full ad appear on the
		// title screen.
		Restart();
		Assert.True(AdShown);
		// The ad takes this first tap. The title popup stays, and only the second tap reaches the
		// start button and opens PlayRoot.
		Run("tap btn_Start");
		Assert.True(Logged("OnAdClicked()"));
		Assert.Equal("OPopupTitle", Popups);
		Assert.False(AdShown);
		Run("tap btn_Start");
		Assert.True(Active("PlayRoot"));
	}
}
