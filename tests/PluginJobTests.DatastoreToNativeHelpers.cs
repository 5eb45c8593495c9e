/*
 * Covers the data and native-helper plugins in the samples scene: the XML datastore and its sample
 * buttons, the JSON hashtable datastore, downloaded cloud config with staleness and staging,
 * cross-sell ads, a banner and interstitial ad agent, analytics events, an install-tracking
 * binding, and the store, share and screenshot helpers. Sample buttons are triggered by sending
 * their method names to scene objects, and results are read from logs, opened URLs, UI text and
 * files under the host's data path.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public partial class PluginJobTests : SceneTest
{
	/// <summary>
	/// The files these plugins write all sit under the host's data path.
	/// </summary>
	static string DataFile(string name) => Path.Combine(Host.DataPath, name);
	/// <summary>
	/// Reads the first UI Text under a named object, such as a button's caption.
	/// </summary>
	static string Text(string name) => Find(name).GetComponentInChildren<Text>().text;

	[Fact]
	public void P01_Datastore()
	{
		LoadSamples();
		// Modifying data before the store is initialized only logs a warning.
		Run("send OGDatastoreSample ModifyData");
		Assert.True(Logged("Initialize your datastore first"));

		Run("send OGDatastoreSample InitDatastore");
		Assert.True(Logged("Current OG.db.dbDsVersion=[ 1 ]"));
		Run("send OGDatastoreSample ModifyData");
		Assert.True(Logged("anIntVariable = [ 1 ]"));
		// Entering the result screen saves both models, and three frames are allowed before the
		// files are checked.
		Run("send OGDatastoreSample OnEnter_ResultScreen");
		Host.RunFrames(3);
		Assert.True(File.Exists(DataFile("OGDatastore_GameDb.xml")));
		Assert.Contains("New Object 3", File.ReadAllText(DataFile("OGDatastore_Sample2ndDsModel.xml")));
		Assert.Contains("<anIntVariable>1</anIntVariable>", OGDatastore.Instance.ReadModelFromDiskAsXmlString<Sample2ndDsModel>());

		Run("send OGDatastoreSample DebugAllData");
		Assert.True(Logged("OGDatastore_GameDb.xml:") && Logged("OGDatastore_Sample2ndDsModel.xml:"));

		// Deleting removes every datastore file and also uninitializes the store, so the next
		// modify warns again.
		Run("send OGDatastoreSample DeleteAllData");
		Assert.Empty(Directory.GetFiles(Host.DataPath, "OGDatastore_*"));
		Assert.Equal("", OGDatastore.Instance.ReadAllModelsFromDiskAsXmlString());
		Run("send OGDatastoreSample ModifyData");
		Assert.Equal(2, Count("Initialize your datastore first"));
	}

	[Fact]
	public void P02_DataStoreMgr()
	{
		LoadSamples();
		// A model that was never saved still loads with its keys present and default values, here
		// width 0.
		Hashtable first = OGDataStoreMgr.Instance.loadDSModelFromDisk<CrossImage>();
		Assert.True(first.ContainsKey("path") && System.Convert.ToInt32(first["width"]) == 0);
		var img = new CrossImage { path = "a.png", hash = "H", width = 7, height = 9 };
		OGDataStoreMgr.Instance.saveDSModelToDisk<CrossImage>(img.toHashTable());

		// After a host reset the saved image fields are read back unchanged.
		Host.Reset();
		LoadSamples();
		var back = new CrossImage();
		back.fromHashTable(OGDataStoreMgr.Instance.loadDSModelFromDisk<CrossImage>());
		Assert.Equal(("a.png", "H", 7, 9), (back.path, back.hash, back.width, back.height));
		var db = new GameDBModel();
		// By this point the app has opened before, so the first-open flag is false.
		db.fromHashTable(OGDataStoreMgr.Instance.loadDSModelFromDisk<GameDBModel>());
		Assert.False(db.isFirstAppOpen);
		Assert.Equal(OGConstant.BuildNumber, db.buildNumber);
		string dump = OGDataStoreMgr.Instance.debug_DumpJson();
		Assert.Contains("\"CrossImage\":", dump);
		Assert.Contains("\"GameDBModel\":", dump);
		Assert.NotNull(OGJsonHelper.jsonDecode(File.ReadAllText(DataFile("OGDataStore.json"))) as Hashtable);
	}

	[Fact]
	public void P03_CloudConfig()
	{
		LoadSamples();
		var cc = OGCloudConfigMgr.Instance;
		var model = new GameCCModel();
		Assert.True(RunUntil(() => Logged("[Download Success]")));
		// The sleep is real wall-clock time, so work outside the simulated frames can finish
		// before the file is read.
		System.Threading.Thread.Sleep(50);
		model.fromHashTable(cc.loadCCModelFromDisk<GameCCModel>());
		Assert.Equal(("live", false, 2), (model.configSource, model.inReview, model.crossSellImpressions));

		string cfg = DataFile("OGCloudCfg.json");
		// The model is stored as escaped JSON inside the file, so the escaped form of "live" is
		// replaced, and dating the file two hours back makes the manager download again.
		File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("\\\"live\\\"", "\\\"old\\\""));
		File.SetLastWriteTime(cfg, System.DateTime.Now.AddHours(-2));
		// The stale file is still used until the new download arrives as a .new file, which the
		// next load swaps in and removes.
		model.fromHashTable(cc.loadCCModelFromDisk<GameCCModel>());
		Assert.Equal("old", model.configSource);
		Assert.True(RunUntil(() => Count("[Download Success]") == 2));
		System.Threading.Thread.Sleep(50);
		Assert.True(File.Exists(cfg + ".new"));
		model.fromHashTable(cc.loadCCModelFromDisk<GameCCModel>());
		Assert.Equal("live", model.configSource);
		Assert.False(File.Exists(cfg + ".new"));

		// The debug calls switch the stored config to staging and then back to live.
		Assert.Contains("Games/Staging/CloudConfig/unicycle/iOS/OGCloudCfg.json", cc.debug_DownloadStagingConfig());
		model.fromHashTable(cc.loadCCModelFromDisk<GameCCModel>());
		Assert.Equal("staging", model.configSource);
		cc.debug_DownloadLiveConfig();
		model.fromHashTable(cc.loadCCModelFromDisk<GameCCModel>());
		Assert.Equal("live", model.configSource);

		string info = cc.debug_DumpInfo();
		Assert.Contains("SKU: unicycle", info);
		Assert.Contains("Server: " + OgServer.Url + "/", info);
		Assert.Contains("CrossSellModel : ", info);
	}

	[Fact]
	public void P04_CrossSell()
	{
		LoadSamples();
		Run("send OGCrossSellSample InitCrossSellButtonClicked");
		var mgr = OGCrossSellMgr.Instance;
		// Show requests are repeated while fewer than two apps are known, until both apps are
		// listed and ready.
		Assert.True(RunUntil(() =>
		{
			if (mgr.apps.Count < 2) Run("send OGCrossSellSample ShowAdButtonClicked");
			return mgr.apps.Count == 2 && mgr.apps.All(a => a.isReady);
		}));
		Run("send OGCrossSellSample ShowAdButtonClicked");
		Assert.NotNull(Host.Find("OGCrossSellFullAd", false));
		Assert.Equal("470304034F76D8438678068DB420C822", mgr.apps.First(a => a.sku == "tough2").adcreative.hash);
		Assert.True(File.Exists(DataFile("CrossSell_tough2_image.jpg")));
		// Tapping the middle of the screen closes the full ad, opens that app's store page and
		// runs the click callback with its analytics attributes.
		Run("tapat 0 0");
		Assert.Null(Host.Find("OGCrossSellFullAd", false));
		Assert.Contains("https://play.google.com/store/apps/details?id=org.rentelor.tough2", Host.OpenedUrls);
		Assert.True(Logged("OGCrossSellSample.OnAdClicked() :: This is the CallBack when ad is clicked. Analytics Attributes: \nsku: tough2\nappName: Tough Game 2\nincentiveLevel: 1"));

		var button = Find("UnderneathButton").GetComponent<Image>();
		// The underneath button turns grey on press and white on release.
		Run("send OGCrossSellSample UnderneathBtnPointerDown");
		Assert.Equal(Color.grey, button.color);
		Run("send OGCrossSellSample UnderneathBtnPointerUp");
		Assert.Equal(Color.white, button.color);

		// Clearing removes the cross-sell images and the cloud config file.
		Run("send OGCrossSellSample ClearDataButtonClicked");
		Assert.Empty(Directory.GetFiles(Host.DataPath, "CrossSell_*"));
		Assert.False(File.Exists(DataFile("OGCloudCfg.json")));
		Assert.True(Logged("Data cleared!"));
	}

	[Fact]
	public void P05_MmediaAd()
	{
		LoadSamples();
		// With no platform set, the agent starts at load with the iOS banner placeholder id.
		Assert.True(Logged("MmediaAdAgent initialize(YOUR_MMEDIA_IOS_BANNER_APID)"));
		Run("send OGMmediaAdSample Init");
		Assert.True(Logged("MmediaAdAgent fetchInterstitial(YOUR_SAMPLE_MMEDIA_IOS_INTERSTITIAL_APID)"));
		Run("send OGMmediaAdSample LoadBannerTopAd");
		Assert.True(Logged("loadBannerAd(YOUR_SAMPLE_MMEDIA_IOS_BANNER_APID, Top_Centered)"));
		Run("send OGMmediaAdSample HideBannerAd");
		Assert.True(Logged("MmediaAdAgent hideBannerAd()"));
		Assert.Matches(@"^\[ OGMmediaAd \d+ \]$", Text("Title"));

		// While the interstitial shows, the title gains a PAUSED suffix and dismissing it restores
		// the plain title, and the present and dismiss screen events do the same.
		Run("send OGMmediaAdSample ShowInterstitialAd");
		Assert.True(Logged("MmediaAdAgent showInterstitial(YOUR_SAMPLE_MMEDIA_IOS_INTERSTITIAL_APID)"));
		Assert.EndsWith(" - PAUSED ]", Text("Title"));
		Run("send MmediaAdAgent onDismissScreenInterstitial");
		Assert.True(Logged("OnInterstitialCloseFullPageAd()"));
		Assert.Matches(@"^\[ OGMmediaAd \d+ \]$", Text("Title"));
		Run("send MmediaAdAgent onPresentScreen");
		Assert.EndsWith(" - PAUSED ]", Text("Title"));
		Run("send MmediaAdAgent onDismissScreen");
		Assert.DoesNotContain("PAUSED", Text("Title"));

		// Reloading under Android picks the Android banner id, with the scene loaded directly and
		// one frame run for start-up.
		Host.Reset();
		Host.Platform = RuntimePlatform.Android;
		SamplesScene.Load(OgServer.Url);
		Host.RunFrame();
		Assert.True(Logged("MmediaAdAgent initialize(YOUR_MMEDIA_ANDROID_BANNER_APID)"));
	}

	[Fact]
	public void P06_Analytics()
	{
		LoadSamples();
		Assert.True(Logged("Localytics :: TagScreen [Home]"));
		Run("send OGAnalyticsSample InitBtnPressed");
		Assert.True(Logged("Localytics :: OpenSession"));
		Assert.True(Logged("Localytics :: SetCustomDimension [0] = 1"));
		Run("send OGAnalyticsSample OnGameEnded");
		// Event attributes are logged in key order, with values taken from the sample's analytics
		// data.
		Assert.True(Logged("Localytics :: TagEvent [Game Ended] {charactersUnlocked=1, daysActive=0, daysSinceFirstActive=0, highscore=5, lastCharacterUsed=3, lastIsNewHighscore=True, lastScore=1, minutesSpent=0, retries=10}"));
		Run("send OGAnalyticsSample OnCharacterUnlocked");
		Assert.True(Logged("Localytics :: TagEvent [Character Unlocked] {charactersUnlocked=2,"));
		Run("send OGAnalyticsSample OnSharedResult");
		// The second share event is dropped, so Result Shared is logged once.
		Run("send OGAnalyticsSample OnSharedResult");
		Assert.Equal(1, Count("TagEvent [Result Shared]"));
		Run("send OGAnalyticsSample OnEnterHomeScreen");
		Assert.True(Logged("TagScreen [Character Shop]"));
		// A null attribute table is logged as an empty set.
		OGAnalytics.Instance.TagEvent("Plain", null, false);
		Assert.True(Logged("Localytics :: TagEvent [Plain] {}"));

		// The analytics database is written as JSON that holds the shared-result record and no
		// Intervaled entry.
		string json = File.ReadAllText(DataFile("OGAnalyticsDb.json"));
		Assert.Contains("\"retries\": 1", json);
		Assert.Contains("Result Shared", json);
		Assert.DoesNotContain("Intervaled", json);
	}

	[Fact]
	public void P07_Mat()
	{
		LoadSamples();
		// The binding is set up at load with debug off, and the sample's Init turns debug on and
		// measures a second session.
		Assert.True(Logged("MATBinding :: Init advertiserId=YOUR_MAT_ADVERTISER_ID conversionKey=YOUR_MAT_CONVERSION_KEY"));
		Assert.True(Logged("MATBinding :: SetDebugMode False"));
		Run("send OGMatSample Init");
		Assert.True(Logged("OGMat :: Init advertiserId=YOUR_MAT_ADVERTISER_ID"));
		Assert.True(Logged("MATBinding :: SetDebugMode True"));
		Assert.Equal(2, Count("MATBinding :: MeasureSession"));
		Run("send OGMatSample MeasureEvent");
		Assert.True(Logged("MATBinding :: MeasureEvent samplesku Integrated Success"));
	}

	[Fact]
	public void P08_NativeHelpers()
	{
		LoadSamples();
		// The host records each store and app call as an opened URL, and the in-app store also
		// reports that it closed.
		Run("send OGNativeHelperSample OpenInAppAppStoreButtonClicked");
		Assert.Equal("https://play.google.com/store/apps/details?id=com.rentelor.noone", Host.OpenedUrls.Last());
		Assert.True(Logged("OnInAppAppStoreClosed() called received"));
		Run("send OGNativeHelperSample OpenDeviceAppStoreButtonClicked");
		Assert.Equal(2, Host.OpenedUrls.Count);
		Run("send OGNativeHelperSample DetectAppButtonClicked");
		// The target app is not installed on the host.
		Assert.Equal("Game Detected: [ No ]", Text("DetectAppButton"));
		Run("send OGNativeHelperSample OpenAppButtonClicked");
		Assert.Equal("tough2sd://", Host.OpenedUrls.Last());

		string shot = DataFile("OGNativeShare_screenshot.png");
		// The exact share line expected from the helper, with the screenshot path at the end.
		string shared = "OGNativeShare share msg: Think you can do better? Download Toughest Game Ever 2! #Games link: http://share.example/tough2 image: " + shot;
		Run("send OGNativeHelperSample TakeScreenshotButtonClicked");
		Assert.True(File.Exists(shot));
		Run("send OGNativeHelperSample ShareButtonClicked");
		Assert.Equal(1, Count(shared));
		// Deleting the screenshot first lets the combined button show that it takes a new one,
		// which appears after a frame, and a second identical share is logged.
		File.Delete(shot);
		Run("send OGNativeHelperSample TakeScreenshotAndShareButtonClicked");
		Host.RunFrame();
		Assert.True(File.Exists(shot));
		Assert.Equal(2, Count(shared));
		// A custom image is passed through as given, path included.
		OGNativeShare.Instance.ShareCustomImage("m", "l", "/x.png");
		Assert.True(Logged("OGNativeShare share msg: m link: l image: /x.png"));
	}
}
