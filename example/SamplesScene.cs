/*
 * Builds one scene holding every plug-in sample component, the objects that receive plug-in
 * callbacks, and two prefabs. The prefabs are the password dialog and the Backdoor canvas,
 * registered under "Prefabs/" paths. The server base is passed to OGRoot and the cross-sell
 * sample, and is prefixed onto the password and remote-config URLs, so it must arrive without a
 * trailing slash. DragLogger is the listener attached to the drag-and-drop sample piece.
 */
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The plug-ins' samples as their sample scenes would hold them, in one scene.
/// </summary>
public static class SamplesScene
{
	public static void Load(string server) => Host.LoadScene(() => Build(server));

	static void Build(string server)
	{
		// Unlike the game scene, this camera stays at the origin, so with size 5 it shows world y
		// -5 to 5.
		var cam = Obj("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 5f;

		Obj("OGRoot", null).AddComponent<OGRoot>().m_ogServerHost = server;
		Obj("OGAnalyticsSample", null).AddComponent<OGAnalyticsSampleScript>();
		var crossSell = Obj("OGCrossSellSample", null).AddComponent<OGCrossSellSample>();
		crossSell.m_serverHost = server;
		// The cross-sell sample is handed this object at y -4, which has an Image added.
		crossSell.underneathBtn = Obj("UnderneathButton", null, 0, -4f);
		crossSell.underneathBtn.AddComponent<Image>();
		Obj("OGDatastoreSample", null).AddComponent<OGDatastoreSample>();
		Obj("OGMatSample", null).AddComponent<OGMatSampleScript>();
		var mmedia = Obj("OGMmediaAdSample", null).AddComponent<OGMmediaAdSample>();
		mmedia.title = Obj("Title", null, 0, 4.5f);
		mmedia.title.AddComponent<Text>();
		var native = Obj("OGNativeHelperSample", null).AddComponent<OGNativeHelperSample>();
		native.detectAppButton = Obj("DetectAppButton", null, 0, 3f);
		// The button's caption lives on a child object named "Text".
		Obj("Text", native.detectAppButton.transform).AddComponent<Text>().text = "Detect App";

		// The dialog is made as a prefab, not placed in the scene, and is reachable only through
		// its registered path.
		var dialog = Host.NewPrefab("PasswordDialog");
		var password = dialog.AddComponent<PasswordDialog>();
		// This is plain concatenation, so a trailing '/' on the server would produce a double
		// slash.
		password.m_passwordUrl = server + "/Plugins/Backdoor/psd.json";
		password.m_inputField = Obj("InputText", dialog.transform).AddComponent<Text>();
		password.m_label = Obj("Label", dialog.transform).AddComponent<Text>();
		Host.RegisterPrefab("Prefabs/PasswordDialog", dialog);
		var canvas = Host.NewPrefab("BackdoorCanvas");
		canvas.AddComponent<Backdoor>();
		Host.RegisterPrefab("Prefabs/BackdoorCanvas", canvas);
		Obj("BackdoorSample", null).AddComponent<BackdoorSample>();

		Obj("InGameSceenMock", null).AddComponent<InGameSceenMock>();

		// The objects the native ad and analytics plug-ins send their callbacks to.
		Obj("OAdBannerMgr", null).AddComponent<OAdBannerMgr>();
		Obj("OAdBannerInmobiLib", null).AddComponent<OAdBannerInmobiLib>();
		Obj("OAdInterstitialMgr", null).AddComponent<OAdInterstitialMgr>();
		Obj("OAdInterstitialInmobiLib", null).AddComponent<OAdInterstitialInmobiLib>();
		Obj("OFlurryHandler", null).AddComponent<OFlurryHandler>();

		Obj("ORemoteConfigMgr", null).AddComponent<ORemoteConfigMgr>().m_debugUrl = server + "/mockserver/RemoteConfig/debug.txt";
		var rateUsGo = Obj("RateUs", null, 0, -7f);
		var rateUs = rateUsGo.AddComponent<OGeniusRateUs>();
		var container = Obj("RateUsContainer", rateUsGo.transform);
		// The container's 4.4 by 1 box covers all five stars: their centres run from -1.6 to 1.6
		// and each is 0.6 wide, so together they span -1.9 to 1.9, inside the box's ±2.2.
		container.AddComponent<BoxCollider2D>().size = new Vector2(4.4f, 1f);
		rateUs.m_objectContainer = container;
		// The order is star_off first, then star_on.
		rateUs.m_spriteStars = new[] { Blank("star_off", 0.6f, 0.6f), Blank("star_on", 0.6f, 0.6f) };
		for (int i = 0; i < 5; i++)
		{
			// Spacing: i 0 places a star at x -1.6 and i 4 at 1.6, in steps of 0.8.
			var star = SpriteObj("RateUsStar", container.transform, -1.6f + 0.8f * i, 0, 0.6f, 0.6f);
			star.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			star.AddComponent<GeniusRateStar>();
		}
		rateUs.m_objectHand = SpriteObj("Hand", rateUsGo.transform, 0, -0.5f, 0.4f, 0.4f);
		// The hand starts hidden.
		rateUs.m_objectHand.SetActive(false);
		rateUs.m_lblRateUs = Label("lblRateUs", rateUsGo.transform, 0, 1f);

		var piece = SpriteObj("DragPiece", null, 0, 1.5f, 1f, 1f);
		// The listener and the drag component share one GameObject.
		piece.AddComponent<DragLogger>();
		piece.AddComponent<ODragAndDrop>();

		Obj("HUDFPS", null).AddComponent<HUDFPS>();
	}
}

/// <summary>The drag-and-drop library's example listener: it logs each state it is told of.</summary>
public class DragLogger : ODragAndDropListener
{
	/// <summary>
	/// Each override writes one log line naming the state and does nothing else.
	/// </summary>
	public override void OnIdle() { Debug.Log("DragLogger :: IDLE"); }
	public override void OnDragStarting() { Debug.Log("DragLogger :: DRAGSTARTING"); }
	public override void OnDragStart() { Debug.Log("DragLogger :: DRAGSTART"); }
	public override void OnDragIdle() { Debug.Log("DragLogger :: DRAGIDLE"); }
	public override void OnDragMoving() { Debug.Log("DragLogger :: DRAGMOVING"); }
	public override void OnDragReleased() { Debug.Log("DragLogger :: DRAGRELEASED"); }
}
