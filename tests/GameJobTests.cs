/*
 * Drives the game scene end to end with scripted taps, holds, moves, triggers and collisions, then
 * checks popups, labels, physics values, saved data and the plugin calls written to the log. Most
 * tests load the game, and the steps they take in order (saved database, shop choice, started run,
 * crash) decide what the later assertions see. The helpers at the top read the rider, the two
 * audio sources, the spawned chunks and backgrounds sorted by x, and the rider's body texture
 * name. SaveDb writes a database file before loading, so boot starts from it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using talretec;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class GameJobTests : SceneTest
{
	static talretec.CharacterController Rider => Get<talretec.CharacterController>();
	/// <summary>
	/// The first AudioSource on the audio manager is used as music and the second as effects, and
	/// G10 expects the death sound on the second.
	/// </summary>
	static AudioSource Bgm => Get<OAudioMgr>().GetComponents<AudioSource>()[0];
	static AudioSource Sfx => Get<OAudioMgr>().GetComponents<AudioSource>()[1];
	/// <summary>
	/// Sorting by world x puts the start chunk first and lets each chunk be compared with the one
	/// before it.
	/// </summary>
	static R9_Chunk[] Chunks => UnityEngine.Object.FindObjectsOfType<R9_Chunk>().OrderBy(c => c.transform.position.x).ToArray();
	static talretec.Background[] Backgrounds => UnityEngine.Object.FindObjectsOfType<talretec.Background>().OrderBy(b => b.transform.position.x).ToArray();
	static string Body => Find("Body").GetComponent<SpriteRenderer>().sprite.texture.name;

	/// <summary>
	/// Builds a default GameDb, lets the caller change fields, and writes it as XML into the data
	/// path under the file name that G07 expects the game to write, so a LoadGame that follows
	/// starts from these values.
	/// </summary>
	static void SaveDb(Action<GameDb> set)
	{
		var db = new GameDb();
		set(db);
		// The data directory may not exist yet in a fresh host, and File.Create throws when the
		// directory is missing.
		Directory.CreateDirectory(Host.DataPath);
		using var f = File.Create(Path.Combine(Host.DataPath, "OGDatastore_GameDb.xml"));
		new XmlSerializer(typeof(GameDb)).Serialize(f, db);
	}

	[Fact]
	public void G01_Boot()
	{
		// Music and effects are off, the last rider is index 2, and in the unlock string each True
		// marks a locked rider (see Shop_ReadsTheSavedUnlocks): riders 0 to 2 are free and rider 3
		// is locked.
		SaveDb(db => { db.ROUND9_BGM_TOGGLE = db.ROUND9_SFX_TOGGLE = false; db.ROUND9_GAME_LASTUSED = 2; db.ROUND9_GAME_UNLOCKABLES = "0_False 1_False 2_False 3_True "; });
		LoadGame();
		Assert.Equal(OGConstant.AppDsVersion, Db.dbDsVersion);
		foreach (var line in new[] { "loadBannerAd(", "showBannerAd()", "/Games/Live/CloudConfig/unicycle/", "MATBinding :: Init", "Localytics :: OpenSession", "TagScreen [Home]" })
			Assert.True(Logged(line), line);
		Assert.Equal("OPopupTitle", Popups);
		Assert.False(Active("PlayRoot"));
		Assert.True(Rider.IsGameOver && Rider.m_bStartScreen);
		// The title screen holds the rider still with zero gravity, and G04 expects a non-zero
		// value once a run starts.
		Assert.Equal(0f, Rider.GetComponent<Rigidbody2D>().gravityScale);
		Assert.False(Find("btn_bgm").GetComponent<OSpriteToggleButton>().m_isToggled);
		Assert.False(Find("btn_sfx").GetComponent<OSpriteToggleButton>().m_isToggled);
		Assert.False(Bgm.isPlaying);
		// Last-used index 2 selects the third rider, so its body shows in the preview and its
		// label reads Unlocked.
		Assert.Equal("Monster_body", Find("PreviewBody").GetComponent<SpriteRenderer>().sprite.texture.name);
		Assert.Equal("Unlocked", Label("lblUnlock"));
		// Passing true also counts inactive children, so these are the pooled chunks and
		// backgrounds created at boot, not only the visible ones.
		Assert.Equal(50, Find("rootSpawn").GetComponentsInChildren<R9_Chunk>(true).Length);
		Assert.Equal(5, Find("rootBackground").GetComponentsInChildren<talretec.Background>(true).Length);
	}

	[Fact]
	public void G02_RiderShop()
	{
		// There is no SaveDb here, so the default database decides which riders are locked.
		LoadGame();
		Assert.False(Active("btn-left"));
		Run("tap btn-right");
		Assert.Equal("10m to unlock", Label("lblUnlock"));
		// A locked rider is previewed as a translucent black silhouette and cannot be started.
		Assert.Equal(new Color(0, 0, 0, 0.4f), Find("PreviewBody").GetComponent<SpriteRenderer>().color);
		Assert.True(Find("btn_Start").GetComponent<OButton>().isDisabled);
		Run("tap btn-right");
		Run("tap btn-right");
		// Two more taps reach rider 3, the last one, where the download button takes the place of
		// the distance label and the right arrow.
		Assert.True(Active("btn_download"));
		Assert.False(Active("lblUnlock") || Active("btn-right"));
		Run("tap btn_download");
		Assert.Equal("Unlocked", Label("lblUnlock"));
		Assert.Equal(Color.white, Find("PreviewBody").GetComponent<SpriteRenderer>().color);
		// Only position 3 turned False, so the download freed rider 3 while riders 1 and 2 stay
		// locked.
		Assert.Equal("0_False 1_True 2_True 3_False ", Db.ROUND9_GAME_UNLOCKABLES);
		Run("tap btn_Start");
		Assert.Equal("", Popups);
		Assert.Equal("Golden_body", Body);
	}

	[Fact]
	public void G03_About()
	{
		LoadGame();
		Run("tap btn_info");
		Assert.Equal("OPopupAbout", Popups);
		Assert.Equal(OGConstant.AppDisplayName + " " + OGConstant.AppVersion + " - " + OGConfig.companyName, Label("lblAbout"));
		Run("tap btn_home");
		Assert.Equal("OPopupTitle", Popups);
		// Going home from About puts the rider back in the idle start-screen state.
		Assert.True(Rider.IsGameOver && Rider.m_bStartScreen);
	}

	[Fact]
	public void G04_StartRun()
	{
		LoadGame();
		// Frees rider 1 so that the single right tap lands on a rider that can start.
		Db.ROUND9_GAME_UNLOCKABLES = "0_False 1_False 2_True 3_True ";
		Run("tap btn-right");
		Run("tap btn_Start");
		Assert.Equal("", Popups);
		Assert.True(Active("PlayRoot") && !Rider.IsGameOver && !Rider.m_bStartScreen);
		Assert.Equal("Racer_body", Body);
		// The chosen rider's tuning is applied on start: top speed 12 and separate gravity scales
		// for the body and the wheel.
		Assert.Equal(12f, Rider.m_fTopSpeed);
		Assert.Equal(1.75f, Rider.GetComponent<Rigidbody2D>().gravityScale);
		Assert.Equal(2f, Find("Wheel").GetComponent<Rigidbody2D>().gravityScale);
		var chunks = Chunks;
		Assert.Equal(5, chunks.Length);
		Assert.Equal("Chunk_Start(Clone)", chunks[0].name);
		for (int i = 1; i < 5; i++)
		{
			// Each chunk sits at the next position reported by the chunk before it, and the labels
			// after the start chunk run from 1 to 4.
			Assert.Equal(chunks[i - 1].GetNextPosition(), (Vector2)chunks[i].transform.position);
			Assert.Equal(i.ToString(), chunks[i].m_labelLevel.GetComponent<TextMesh>().text);
		}
		var bgs = Backgrounds;
		Assert.Equal(2, bgs.Length);
		// Backgrounds chain the same way, through their m_tNext anchor.
		Assert.Equal(bgs[0].m_tNext.position, bgs[1].transform.position);
		// Starting a run records the index of the chosen rider.
		Assert.Equal(1, Db.ROUND9_GAME_LASTUSED);
		Assert.True(Logged("TagScreen [In Game]"));
	}

	[Fact]
	public void G05_Steer()
	{
		LoadGame();
		Run("tap btn_Start");
		// Holding left for 0.5 s sets direction +1 and motor speed 500, and moves the dirt
		// particles to x 0.5.
		Run("hold btnTap_Left 0.5");
		Assert.Equal(1f, Rider.m_fDir);
		Assert.Equal(500f, Rider.m_jointMotor.motorSpeed);
		Assert.Equal(new Vector3(0.5f, 0.2f, 0), Find("Dirt").transform.localPosition);
		Assert.True(Find("Dirt").GetComponent<ParticleSystem>().isPlaying);
		// With no input on the next frame, the direction falls back to 0.
		Host.RunFrame();
		Assert.Equal(0f, Rider.m_fDir);
		// A tap right turns the direction negative, drops the motor speed below 500 and mirrors
		// the dirt to x -0.5.
		Run("tap btnTap_Right");
		Assert.True(Rider.m_fDir < 0);
		Assert.True(Rider.m_jointMotor.motorSpeed < 500f);
		Assert.Equal(new Vector3(-0.5f, 0.2f, 0), Find("Dirt").transform.localPosition);
		float motor = Rider.GetComponent<WheelJoint2D>().motor.motorSpeed;
		// An oversized velocity and a 20° tilt set up the next frame's checks: x speed is capped
		// at 10 while y stays at 3, and the motor speed is scaled by 0.975, so a speed of 400
		// would become 390.
		Rider.GetComponent<Rigidbody2D>().velocity = new Vector2(99f, 3f);
		Rider.transform.rotation = Quaternion.Euler(0, 0, 20);
		Host.RunFrame();
		Assert.Equal(new Vector2(10f, 3f), Rider.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(motor * 0.975f, Rider.GetComponent<WheelJoint2D>().motor.motorSpeed, 3);
	}

	[Fact]
	public void G06_Ride()
	{
		LoadGame();
		Run("tap btn_Start");
		// A move of 250 units is expected to read 12.5m, which is one metre for every 20 units.
		Run("move Rider 250 0");
		Assert.Equal("12.5m", Label("lblScore"));
		var last = Get<LevelManager>().m_chunkLastSpawned;
		var score = GameObject.FindWithTag("Score");
		// Hitting the score trigger hides it and spawns one more chunk at the old last chunk's
		// next position, numbered 5 after the four from the run start.
		Run("trigger Rider Score");
		Assert.False(score.activeSelf);
		Assert.Equal(6, Chunks.Length);
		var next = Get<LevelManager>().m_chunkLastSpawned;
		Assert.Equal(last.GetNextPosition(), (Vector2)next.transform.position);
		Assert.Equal("5", next.m_labelLevel.GetComponent<TextMesh>().text);
		var bg = GameObject.FindWithTag("BG_Layer1");
		// The background trigger hides itself in the same way and adds a third background after
		// the second.
		Run("trigger Rider BG_Layer1");
		Assert.False(bg.activeSelf);
		var bgs = Backgrounds;
		Assert.Equal(3, bgs.Length);
		Assert.Equal(bgs[1].m_tNext.position, bgs[2].transform.position);
	}

	[Fact]
	public void G07_CrashAndResult()
	{
		LoadGame();
		Run("tap btn_Start");
		// One 280-second frame pushes total play time past the 270 seconds after which the result
		// screen shows an interstitial (see Interstitial_ShowsOnlyAfter270SecondsOfPlay).
		Host.RunFrame(280f);
		Run("move Rider 250 0");
		// The seat touching the finish ends the run, which brings the result screen, analytics, a
		// banner refresh and a save of the database file.
		Run("collide Seat Finish");
		foreach (var line in new[] { "TagScreen [Result]", "TagEvent [Game Ended]", "TagEvent [Highscore Reached]", "refreshBannerAd()", "showInterstitial(" })
			Assert.True(Logged(line), line);
		Assert.True(File.Exists(Path.Combine(Host.DataPath, "OGDatastore_GameDb.xml")));
		// On the crash the seat is detached from the rider and gets its own Rigidbody2D.
		Assert.Null(Find("Seat").transform.parent);
		Assert.NotNull(Find("Seat").GetComponent<Rigidbody2D>());
		Assert.False(Active("PlayRoot"));
		// The result score counts up over time: after 0.5 s it sits between zero and the final
		// value and retry is still hidden, and by 3 s it shows 12.5m, the best score is saved and
		// all result buttons appear.
		Host.RunSeconds(0.5f);
		float shown = float.Parse(Label("lblCurrent").TrimEnd('m'), CultureInfo.InvariantCulture);
		Assert.InRange(shown, 0.1f, 12.4f);
		Assert.False(Active("btn_Retry"));
		Host.RunSeconds(2.5f);
		Assert.Equal("12.5m", Label("lblCurrent"));
		Assert.Equal("Best: 12.5m", Label("lblBest"));
		Assert.Equal(12.5f, Db.ROUND9_GAME_BEST_SCORE);
		foreach (var b in new[] { "btn_home", "btn_share", "btn_rateus", "btn_Retry", "btn_unlock" })
			Assert.True(Active(b), b);
		// 12.5m passes the 10m goal of rider 1, so that rider is unlocked in the shop.
		Assert.Equal("Unlocked!", Label("lblUnlockable"));
		Assert.False(Shop.m_shopItem[1].m_bIsLocked);
	}

	[Fact]
	public void G08_ResultActions()
	{
		LoadGame();
		Run("tap btn_Start");
		// A 100-unit crash scores 5m, the number the share message is built from, and play time is
		// far below 270 s, so no interstitial shows.
		Crash(100);
		Assert.False(Logged("showInterstitial("));
		// Share and rate are each tapped twice, but each of their analytics events is logged only
		// once.
		Run("tap btn_share");
		Run("tap btn_share");
		Assert.True(File.Exists(Path.Combine(Host.DataPath, "OGNativeShare_screenshot.png")));
		Assert.True(Logged("share msg: " + string.Format(OGConstant.SocialShareMsg, 5)));
		Assert.Equal(1, Count("TagEvent [Result Shared]"));
		Run("tap btn_rateus");
		Run("tap btn_rateus");
		Assert.Contains(OGConstant.GooglePlayLinkForWeb, Host.OpenedUrls);
		Assert.Equal(1, Count("TagEvent [Rated Us]"));
		// Retry starts a fresh run at once, counts one retry and resets the score label.
		Run("tap btn_Retry");
		Assert.Equal(1, OG.analyticsDb.playerAttributes.retries);
		Assert.True(Active("PlayRoot") && !Active("btn_Retry") && !Rider.IsGameOver);
		Assert.Equal("0.0m", Label("lblScore"));
		// 12.5m frees rider 1, and btn_unlock switches to that rider and starts another run
		// straight away.
		Crash(250);
		Run("tap btn_unlock");
		Assert.Equal("Racer", Shop.getCurrent().name);
		Assert.Equal("Racer_body", Body);
		Assert.True(Active("PlayRoot") && !Rider.IsGameOver);
		Crash(300);
		Assert.Equal(2, Count("TagEvent [Highscore Reached]"));
		// Clearing the log means the checks below see only what going home logs.
		lock (Host.Logs) Host.Logs.Clear();
		Run("tap btn_home");
		Assert.Equal("OPopupTitle", Popups);
		Assert.True(Logged("TagScreen [Home]"));
		// The first visit home hands the cross-sell games on; their images are not ready yet.
		Assert.True(Logged("showBannerAd()") && !Active("OGCrossSellFullAd"));
	}

	[Fact]
	public void G09_Pause()
	{
		LoadGame();
		Run("tap btn_Start");
		// Pause stops time with timeScale 0 and hides the play area, and resume restores both.
		Run("tap btn_pause");
		Assert.Equal("OPopupPauseMenu", Popups);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Active("PlayRoot"));
		Run("tap btn_resume");
		Assert.Equal("", Popups);
		Assert.True(Time.timeScale == 1f && Active("PlayRoot"));
		// Escape during play opens the same pause menu.
		Run("key Escape");
		Assert.Equal("OPopupPauseMenu", Popups);
		Run("move Rider 100 0");
		// Retry from the pause menu restores time and puts the rider back at its local origin
		// despite the 100-unit move.
		Run("tap btn_Retry");
		Assert.Equal("", Popups);
		Assert.True(Time.timeScale == 1f && Active("PlayRoot") && !Rider.IsGameOver);
		Assert.Equal(Vector3.zero, Rider.transform.localPosition);
		Assert.Equal(1, OG.analyticsDb.playerAttributes.retries);
	}

	[Fact]
	public void G10_SoundSettings()
	{
		LoadGame();
		// With the default database both sounds are on and the main music plays on the title.
		Assert.True(Bgm.isPlaying);
		Assert.Equal("bgm_main", Bgm.clip.name);
		Run("tap btn_bgm");
		Run("tap btn_sfx");
		Assert.False(Bgm.isPlaying);
		Assert.False(Db.ROUND9_BGM_TOGGLE || Db.ROUND9_SFX_TOGGLE);
		Run("tap btn_Start");
		Run("tap btn_pause");
		// The pause menu's music toggle shows the setting changed on the title screen.
		Assert.False(Find("btn_bgm").GetComponent<OSpriteToggleButton>().m_isToggled);
		Run("tap btn_bgm");
		Run("tap btn_sfx");
		Assert.True(Db.ROUND9_BGM_TOGGLE && Db.ROUND9_SFX_TOGGLE);
		Assert.True(Bgm.isPlaying);
		Run("tap btn_resume");
		// Both sounds are back on, so the crash plays the death clip on the effects source.
		Run("collide Seat Finish");
		Assert.True(Sfx.isPlaying);
		Assert.Equal("sfx_died", Sfx.clip.name);
	}

	[Fact]
	public void G11_ApplicationPause()
	{
		// Uses the samples scene, whose in-game mock logs its pause and resume callbacks once game
		// logs are enabled.
		LoadSamples();
		OGRoot.enableGameLogs = true;
		Time.timeScale = 0.5f;
		Run("pause");
		Assert.True(Game.IsGamePaused);
		Assert.Equal(1, Count("InGameSceenMock.OnGamePaused()"));
		// Time is zeroed while paused, yet resuming restores the 0.5 saved at pause and not this
		// value.
		Time.timeScale = 0f;
		Run("resume");
		Assert.False(Game.IsGamePaused);
		Assert.Equal(1, Count("InGameSceenMock.OnGameResumed()"));
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void G12_SavedProgress()
	{
		LoadGame();
		Run("tap btn_Start");
		Crash(250);
		Run("tap btn_home");
		Run("tap btn_bgm");
		Run("tap btn_sfx");
		// Restart reloads from saved data, so the best score, the current rider and both sound
		// toggles have to come back from disk.
		Restart();
		Assert.Equal(12.5f, Db.ROUND9_GAME_BEST_SCORE);
		Assert.Equal("Best: 12.5m", Label("lblBestHud"));
		// Index 1 is the rider freed by the 12.5m crash, which also became the current rider.
		Assert.Equal(1, Shop.m_nCharIndex);
		Assert.Equal("Unlocked", Label("lblUnlock"));
		Assert.False(Find("btn_bgm").GetComponent<OSpriteToggleButton>().m_isToggled);
		Assert.False(Find("btn_sfx").GetComponent<OSpriteToggleButton>().m_isToggled);
		Assert.False(Bgm.isPlaying);
	}
}
