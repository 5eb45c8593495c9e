/*
 * Builds the whole game scene in code when Host.LoadScene runs the Build callback, and registers
 * the level chunk and background prefabs under "R9/" paths. Build makes each object before the
 * components that point at it: the camera with its HUD and three inactive popups, the OGRoot and
 * OGameMgr managers, and the rider with its physics parts and seat. It then wires those same
 * instances into CharacterController, OMainGameScene, LevelManager, BackgroundManager and
 * MileageSystemManager. Some objects are shared: the seat's labels double as the level's game-over
 * labels, and the popups' sound toggles also go to OMainGameScene. Chunk and Background make the
 * prefabs, and Rider makes each shop item.
 */
using talretec;
using UnityEngine;
using UnityEngine.StandIn;
using static SceneKit;

/// <summary>
/// The game scene as its scene file would hold it: camera with the HUD and the popups, OGRoot,
/// OGameMgr, OMainGameScene, the rider with its seat and the result buttons, the level, the
/// backgrounds and the rider shop. The chunk and background prefabs are registered with Resources.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Each entry becomes the prefab path "R9/" plus the name and fills the same index of the chunk
	/// array given to LevelManager. Chunk reads "Down" or "Up" in the name to pick the slope, so a
	/// rename changes the geometry too.
	/// </summary>
	public static readonly string[] ChunkNames =
		{ "Chunk_Start", "Chunk_Down1", "Chunk_Down2", "Chunk_Down3", "Chunk_Up1", "Chunk_Up2", "Chunk_Up3", "Chunk_Flat1", "Chunk_Flat2", "Chunk_Flat3" };

	/// <summary>
	/// The server, with no trailing slash, reaches OGRoot. Nothing is built until the host runs
	/// this callback.
	/// </summary>
	public static void Load(string server) => Host.LoadScene(() => Build(server));

	static void Build(string server)
	{
		// Prefabs: the chunks in ChunkDifficulties order and the first background layer.
		var chunks = new GameObject[ChunkNames.Length];
		// The array keeps ChunkNames' indexes, so chunks[i] is always the prefab for
		// ChunkNames[i].
		for (int i = 0; i < chunks.Length; i++)
		{
			chunks[i] = Chunk(ChunkNames[i]);
			Host.RegisterPrefab("R9/" + ChunkNames[i], chunks[i]);
		}
		Host.RegisterPrefab("R9/BGLayer1", Background());

		// Camera, with the HUD (the play root) and the popups in front of it.
		var cam = Obj("Main Camera", null, 0, 1);
		cam.tag = "MainCamera";
		// With the camera at y 1 and a half-height of 5, the view spans world y -4 to 6. A HUD
		// child at local y 4.4 therefore sits at world y 5.4, just inside the top edge.
		cam.AddComponent<Camera>().orthographicSize = 5f;
		var camCtl = cam.AddComponent<CameraController>();
		camCtl.m_bShouldFollowX = true;
		camCtl.m_fCameraMaxXOffset = 1.5f;

		var playRoot = Obj("PlayRoot", cam.transform);
		// The two tap pads are each 2.7 wide, centred at x -1.4 and 1.4, so they cover -2.75 to
		// -0.05 and 0.05 to 2.75 with a 0.1 gap in the middle. At height 4.5 around y -2.5 they
		// span local y -4.75 to -0.25.
		var btnLeft = Button("btnTap_Left", playRoot.transform, -1.4f, -2.5f, 2.7f, 4.5f);
		var btnRight = Button("btnTap_Right", playRoot.transform, 1.4f, -2.5f, 2.7f, 4.5f);
		Button("btn_pause", playRoot.transform, 2.2f, 4.4f, 0.8f, 0.8f);
		var lblBestHud = Label("lblBestHud", playRoot.transform, -1.5f, 4.4f);
		var lblSpeed = Label("lblSpeed", playRoot.transform, 0, 4.4f);
		// This is a child of the camera rather than of PlayRoot, and its GameObject is handed to
		// the CharacterController below.
		var instructions = Label("Instructions", cam.transform, 0, 2f, "Tap left and right to ride").gameObject;

		var title = Obj("OPopupTitle", cam.transform);
		// The popup is made inactive before its component is added, so under Unity's rules that
		// component's Awake waits until the popup is first activated.
		title.SetActive(false);
		var popupTitle = title.AddComponent<OPopupTitle>();
		Label("lblTitle", title.transform, 0, 3.2f, OGConstant.AppDisplayName);
		Button("btn_info", title.transform, -2.2f, 4.4f, 0.8f, 0.8f);
		// The title and pause popups both create "btn_sfx" and "btn_bgm", so the id alone does not
		// tell them apart. The stored references do, and both pairs go to OMainGameScene.
		popupTitle.toggleSfx = Toggle("btn_sfx", title.transform, 1.4f, 4.4f);
		popupTitle.toggleBgm = Toggle("btn_bgm", title.transform, 2.3f, 4.4f);
		// These title controls are kept in locals and handed to the rider shop at the end of
		// Build.
		var btnPrev = Button("btn-left", title.transform, -2f, 0.9f, 0.8f, 0.8f);
		var btnNext = Button("btn-right", title.transform, 2f, 0.9f, 0.8f, 0.8f);
		var lblUnlock = Label("lblUnlock", title.transform, 0, -0.8f);
		var btnDownload = Button("btn_download", title.transform, 0, -1.6f, 1.6f, 0.6f);
		var btnStart = Button("btn_Start", title.transform, 0, -3f, 1.8f, 0.8f);

		var pause = Obj("OPopupPauseMenu", cam.transform);
		pause.SetActive(false);
		var popupPause = pause.AddComponent<OPopupPauseMenu>();
		Label("lblPaused", pause.transform, 0, 3f, "Paused");
		Button("btn_resume", pause.transform, 0, 1f);
		Button("btn_Retry", pause.transform, 0, 0f);
		Button("btn_home", pause.transform, 0, -1f);
		popupPause.toggleSfx = Toggle("btn_sfx", pause.transform, -0.6f, -2.2f);
		popupPause.toggleBgm = Toggle("btn_bgm", pause.transform, 0.6f, -2.2f);

		var about = Obj("OPopupAbout", cam.transform);
		about.SetActive(false);
		about.AddComponent<OPopupAbout>();
		Label("lblAbout", about.transform, 0, 2f, OGConstant.AppDisplayName + " " + OGConstant.AppVersion + " - " + OGConfig.companyName);
		Button("btn_home", about.transform, 0, -2f);

		// Managers.
		var ogRoot = Obj("OGRoot", null).AddComponent<OGRoot>();
		// Program trims any trailing '/' from the server before it gets here.
		ogRoot.m_ogServerHost = server;
		Obj("OGameMgr", null).AddComponent<OGameMgr>();

		// The rider: wheel, body, seat (with the result buttons and labels that travel with it).
		var uniRoot = Obj("UniRoot", null);
		var rider = Obj("Rider", uniRoot.transform);
		// Sizing: the 0.8 by 2 box with a y offset of 1 spans local y 0 to 2. That covers the
		// wheel, at 0.5 with height 1 (0 to 1), and the body, at 1.5 with height 1 (1 to 2).
		rider.AddComponent<Rigidbody2D>();
		var joint = rider.AddComponent<WheelJoint2D>();
		rider.AddComponent<Animator>();
		var riderCollider = rider.AddComponent<BoxCollider2D>();
		riderCollider.size = new Vector2(0.8f, 2f);
		riderCollider.offset = new Vector2(0, 1f);
		// The wheel is a child of the rider with its own Rigidbody2D, and its collider and
		// SpriteRenderer go to the CharacterController.
		var wheel = SpriteObj("Wheel", rider.transform, 0, 0.5f, 1f, 1f);
		wheel.AddComponent<Rigidbody2D>();
		var wheelCollider = wheel.AddComponent<CircleCollider2D>();
		var pedal1 = SpriteObj("Pedal1", wheel.transform, -0.2f, 0, 0.2f, 0.1f);
		var pedal2 = SpriteObj("Pedal2", wheel.transform, 0.2f, 0, 0.2f, 0.1f);
		var body = SpriteObj("Body", rider.transform, 0, 1.5f, 0.6f, 1f);
		var seatGo = SpriteObj("Seat", rider.transform, 0, 1.1f, 0.8f, 0.3f);
		var seat = seatGo.AddComponent<Seat>();
		// The dirt emitter sits at (-0.5, 0.2), the same spot as each shop rider's DirtBack
		// marker.
		var dirt = Obj("Dirt", rider.transform, -0.5f, 0.2f).AddComponent<ParticleSystem>();

		// Home, Share and RateUs all start at the seat's origin. The tHome, tShare, tRateus and
		// tUnlockable transforms below hold separate positions and are given to the Seat alongside
		// the buttons.
		seat.m_btnHome = Button("btn_home", seatGo.transform, 0, 0);
		seat.m_btnShare = Button("btn_share", seatGo.transform, 0, 0);
		seat.m_btnRateUs = Button("btn_rateus", seatGo.transform, 0, 0);
		seat.m_btnUnlockable = Button("btn_unlock", seatGo.transform, 0, 0, 1.2f, 1.2f);
		// The label is a child of the unlock button, so it stays 0.9 below the button wherever the
		// button goes.
		seat.m_labelUnlockable = Label("lblUnlockable", seat.m_btnUnlockable.transform, 0, -0.9f);
		seat.m_btnRetry = Button("btn_Retry", seatGo.transform, 1.6f, 5.2f);
		seat.m_labelCurrent = Label("lblCurrent", seatGo.transform, 0, 6.5f);
		seat.m_labelBest = Label("lblBest", seatGo.transform, 0, 5.6f);
		seat.m_tHome = Obj("tHome", seatGo.transform, -1.6f, 3f).transform;
		seat.m_tShare = Obj("tShare", seatGo.transform, 0, 3f).transform;
		seat.m_tRateus = Obj("tRateus", seatGo.transform, 1.6f, 3f).transform;
		seat.m_tBest = Obj("tBest", seatGo.transform, 0, 5f).transform;
		seat.m_tUnlockable = Obj("tUnlockable", seatGo.transform, -1.6f, 4.2f).transform;
		// Every result button and both result labels start inactive, so nothing of the result view
		// shows before play.
		foreach (var b in new[] { seat.m_btnHome, seat.m_btnShare, seat.m_btnRateUs, seat.m_btnUnlockable, seat.m_btnRetry })
			b.gameObject.SetActive(false);
		seat.m_labelCurrent.gameObject.SetActive(false);
		seat.m_labelBest.gameObject.SetActive(false);
		// The dotted line reference is created at the scene root, not under the seat.
		seat.m_goDottedLineRef = Obj("DottedLine", null).transform;
		seat.m_matDot = new Material();
		seat.m_audioDots = Clip("sfx_dots");
		seat.m_audioUnlocked = Clip("sfx_unlocked");

		var scoreRoot = Obj("ScoreRoot", null);
		// The one score label is shared: the CharacterController gets its GameObject, and
		// LevelManager gets both the label and its ScoreRoot.
		var lblScore = Label("lblScore", scoreRoot.transform, 4, 4);

		var cc = rider.AddComponent<CharacterController>();
		cc.m_goWheel = wheel;
		cc.m_goSeat = seatGo;
		cc.m_seat = seat;
		cc.m_goBody = body;
		// SpriteObj added a SpriteRenderer to each of these objects, so these GetComponent calls
		// find one.
		cc.m_spriteCharBody = body.GetComponent<SpriteRenderer>();
		cc.m_spriteCharSeat = seatGo.GetComponent<SpriteRenderer>();
		cc.m_spriteCharWheel = wheel.GetComponent<SpriteRenderer>();
		cc.m_spritePedal1 = pedal1.GetComponent<SpriteRenderer>();
		cc.m_spritePedal2 = pedal2.GetComponent<SpriteRenderer>();
		cc.m_wheelJoint = joint;
		cc.m_particleDirt = dirt;
		cc.m_goLabelScore = lblScore.gameObject;
		cc.m_dotParticles = Obj("DotParticles", null).AddComponent<ParticleSystem>();
		cc.m_goInstructions = instructions;
		cc.m_colliderWheel = wheelCollider;
		cc.m_sfxScoredDied1 = Clip("sfx_died");
		cc.m_sfxScoredAction1 = Clip("sfx_action");
		cc.m_sfxScoredBasic1 = Clip("sfx_basic");
		cc.m_sfxScoredSpecial1 = Clip("sfx_special");

		// The scene object receives both toggle pairs, the pause popup's and the title's.
		var scene = Obj("OMainGameScene", null).AddComponent<OMainGameScene>();
		scene.m_BGM = Clip("bgm_main");
		scene.m_btnLeft = btnLeft;
		scene.m_btnRight = btnRight;
		scene.m_goRootAll = playRoot;
		scene.m_tDummyUniRoot = uniRoot.transform;
		scene.m_pauseToggleSfx = popupPause.toggleSfx;
		scene.m_pauseToggleBgm = popupPause.toggleBgm;
		scene.m_menuToggleSfx = popupTitle.toggleSfx;
		scene.m_menuToggleBgm = popupTitle.toggleBgm;

		var level = Obj("LevelManager", null).AddComponent<LevelManager>();
		level.m_goScore = scoreRoot;
		level.m_labelScore = lblScore;
		level.m_labelHighscore = lblBestHud;
		level.m_labelSpeed = lblSpeed;
		// The game-over score labels are the seat's own labels, so the final scores appear on the
		// result view that travels with the seat.
		level.m_gameoverLabelScore = seat.m_labelCurrent;
		level.m_gameoverLabelHighScore = seat.m_labelBest;
		level.m_goChunks = chunks;
		level.m_diffLevels = new[] { LevelManager.EditorDifficulties.DIFF_FLAT_SET_1, LevelManager.EditorDifficulties.DIFF_DOWN_SET_1,
			LevelManager.EditorDifficulties.DIFF_UP_SET_1, LevelManager.EditorDifficulties.DIFF_FLAT_SET_1, LevelManager.EditorDifficulties.DIFF_DOWN_SET_1 };

		Obj("BackgroundManager", null).AddComponent<BackgroundManager>().m_tSpawnPoint = Obj("BGSpawn", null, -8f, 7.18f).transform;

		// The rider shop: its preview sits on the title; the riders are shop items.
		var shop = Obj("MileageSystemManager", null).AddComponent<MileageSystemManager>();
		// The preview is a child of the title popup, so it is hidden whenever that popup is
		// inactive.
		var preview = Obj("Unicycle", title.transform, 0, 0.93f);
		shop.m_goUnicycle = preview;
		// The preview parts copy the rider's layout: wheel at y 0.5 (1 by 1), body at 1.5 (0.6 by
		// 1) and seat at 1.1 (0.8 by 0.3).
		shop.m_goWheel = SpriteObj("PreviewWheel", preview.transform, 0, 0.5f, 1f, 1f);
		shop.m_colliderWheel = shop.m_goWheel.AddComponent<CircleCollider2D>();
		shop.m_goBody = SpriteObj("PreviewBody", preview.transform, 0, 1.5f, 0.6f, 1f);
		shop.m_goSeat = SpriteObj("PreviewSeat", preview.transform, 0, 1.1f, 0.8f, 0.3f);
		shop.m_spriteCharWheel = shop.m_goWheel.GetComponent<SpriteRenderer>();
		shop.m_spriteCharBody = shop.m_goBody.GetComponent<SpriteRenderer>();
		shop.m_spriteCharSeat = shop.m_goSeat.GetComponent<SpriteRenderer>();
		// Here Sprite returns the SpriteRenderer directly, because the pedal objects come from Obj
		// rather than SpriteObj.
		shop.m_spritePedal1 = Sprite(Obj("PreviewPedal1", shop.m_goWheel.transform, -0.2f, 0), 0.2f, 0.1f);
		shop.m_spritePedal2 = Sprite(Obj("PreviewPedal2", shop.m_goWheel.transform, 0.2f, 0), 0.2f, 0.1f);
		shop.btnPrev = btnPrev;
		shop.btnNext = btnNext;
		shop.m_btnPlay = btnStart;
		shop.m_btnDownload = btnDownload;
		shop.m_labelIsUnlocked = lblUnlock;
		var items = Obj("ShopItems", null);
		// Only the first rider is unlocked and needs 0 mileage. The others need 10, 25 and 1000,
		// and their top speeds climb 10, 12, 14 and 16. Only Golden is flagged special.
		shop.m_shopItem = new[]
		{
			Rider("Classic", items.transform, false, false, 0, 10f),
			Rider("Racer", items.transform, true, false, 10, 12f),
			Rider("Monster", items.transform, true, false, 25, 14f),
			Rider("Golden", items.transform, true, true, 1000, 16f),
		};
	}

	/// <summary>
	/// Builds one shop item whose marker transforms repeat the rider's layout. All physics values
	/// are the same for every rider except top speed.
	/// </summary>
	static CharacterShopItem Rider(string name, Transform parent, bool locked, bool special, float mileage, float topSpeed)
	{
		var go = Obj(name, parent);
		var item = go.AddComponent<CharacterShopItem>();
		item.m_bodyPosition = Obj("BodyPos", go.transform, 0, 1.5f).transform;
		item.m_seatPosition = Obj("SeatPos", go.transform, 0, 1.1f).transform;
		item.m_wheelPosition = Obj("WheelPos", go.transform, 0, 0.5f).transform;
		item.m_particlePositionBack = Obj("DirtBack", go.transform, -0.5f, 0.2f).transform;
		item.m_particlePositionFront = Obj("DirtFront", go.transform, 0.5f, 0.2f).transform;
		item.m_wheelRadius = 0.5f;
		// The sprite sizes match the sizes Build gives the rider's own parts. Each sprite's name
		// is the rider name plus the part.
		item.m_bodySprite = Blank(name + "_body", 0.6f, 1f);
		item.m_seatSprite = Blank(name + "_seat", 0.8f, 0.3f);
		item.m_wheelSprite = Blank(name + "_wheel", 1f, 1f);
		item.m_pedalSprite1 = Blank(name + "_pedal1", 0.2f, 0.1f);
		item.m_pedalSprite2 = Blank(name + "_pedal2", 0.2f, 0.1f);
		item.m_sprPreview = Blank(name + "_preview", 1f, 1f);
		item.m_fGravityChar = 1.75f;
		item.m_fGravityWheel = 2f;
		item.m_fMotorDeceleration = 0.975f;
		item.m_fTopSpeed = topSpeed;
		item.m_fMaxMotor = 500f;
		item.m_fMinMotor = -500f;
		item.m_fBikePullStrength = 35.5f;
		item.m_bIsLocked = locked;
		item.m_bIsSpecial = special;
		item.m_fMileageRequired = mileage;
		return item;
	}

	/// <summary>A level piece, 20 units long: a Finish-tagged ground, a Score-tagged trigger, its
	/// level label and its exits, one for each slope of the chunk that follows.</summary>
	static GameObject Chunk(string name)
	{
		var go = Host.NewPrefab(name);
		var chunk = go.AddComponent<R9_Chunk>();
		// "Down" is checked first: "Chunk_Down2" gives rise -3 and DEG_2, "Chunk_Up1" gives 3 and
		// DEG_3. "Chunk_Start" and the Flat chunks contain neither, so they give 0 and DEG_1.
		float rise = name.Contains("Down") ? -3f : (name.Contains("Up") ? 3f : 0f);
		chunk.m_deg = name.Contains("Down") ? R9_Chunk.ChunkDeg.DEG_2 : (name.Contains("Up") ? R9_Chunk.ChunkDeg.DEG_3 : R9_Chunk.ChunkDeg.DEG_1);
		Sprite(go, 20f, 1f);
		// The ground box is centred at x 10 and is 20 wide, so it spans x 0 to 20, with its top
		// surface at y 0.
		Tagged("Ground", "Finish", go.transform, 10f, -0.5f, 20f, 1f, false);
		// The score trigger is a 1 by 10 box at x 10, y 3, spanning y -2 to 8 across the middle of
		// the chunk.
		chunk.m_tScore = Tagged("Score", "Score", go.transform, 10f, 3f, 1f, 10f, true).transform;
		chunk.m_labelLevel = Label("lblLevel", go.transform, 10f, 4f);
		chunk.m_tNext = new Transform[7];
		// All seven exits sit at the chunk's far end, (20, rise). For example, an Up chunk puts
		// each one at (20, 3), and a flat chunk at (20, 0).
		for (int i = 0; i < chunk.m_tNext.Length; i++) chunk.m_tNext[i] = Obj("Next" + i, go.transform, 20f, rise).transform;
		return go;
	}

	static GameObject Background()
	{
		var go = Host.NewPrefab("BGLayer1");
		var bg = go.AddComponent<talretec.Background>();
		Sprite(go, 30f, 12f);
		// The next anchor lies one full background width (30) along x from the layer's origin.
		bg.m_tNext = Obj("Next", go.transform, 30f, 0).transform;
		bg.m_tSpawnPoint = Tagged("SpawnPoint", "BG_Layer1", go.transform, 15f, 0, 1f, 20f, true).transform;
		return go;
	}
}
