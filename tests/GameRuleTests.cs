/*
 * Checks the game's rules against chosen inputs: which level chunk is spawned at each step, how
 * distance unlocks riders and which goal label follows, how the saved unlock string is read, when
 * an interstitial shows, and which popup is left after tap and Escape sequences. Most cases set
 * database fields right after LoadGame and call the shop, the level manager or the root object
 * without playing a run.
 */
using System;
using System.Linq;
using talretec;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class GameRuleTests : SceneTest
{
	/// <summary>
	/// A best score of 10 allows tier-3 chunks and 9.9 does not, and 60 runs of seven spawns give
	/// the random choice many chances to pick tier 3 when it is allowed.
	/// </summary>
	[Theory]
	[InlineData(9.9f, false)]
	[InlineData(10f, true)]
	public void ChunkChoice_FollowsTheDesignerListAndTheBestScore(float best, bool tier3)
	{
		LoadGame();
		Db.ROUND9_GAME_BEST_SCORE = best;
		var level = Get<LevelManager>();
		bool sawTier3 = false;
		for (int run = 0; run < 60; run++)
		{
			level.Reset();
			for (int i = 0; i < 7; i++)
			{
				level.Spawn();
				string name = level.m_chunkLastSpawned.name.Replace("(Clone)", "");
				if (i == 0) Assert.Equal("Chunk_Start", name);
				else if (i >= level.m_diffLevels.Length) Assert.Contains(name, GameScene.ChunkNames.Skip(1));
				else
				{
					// The designer list gives a kind after an underscore; an entry Foo_Hill, for
					// example, gives Hill, so the chunk must be named Chunk_Hill followed by its
					// tier digit, while spawns past the list may be any chunk except the start
					// one.
					string kind = level.m_diffLevels[i].ToString().Split('_')[1];
					Assert.StartsWith("Chunk_" + kind, name, StringComparison.OrdinalIgnoreCase);
					Assert.InRange(name.Last(), '1', tier3 ? '3' : '2');
					sawTier3 |= name.EndsWith("3");
				}
			}
			// After Reset the spawn count starts again, so it reads 7 after each run of spawns.
			Assert.Equal(7, level.m_nSpawnCount);
		}
		Assert.Equal(tier3, sawTier3);
	}

	/// <summary>
	/// Positions in the saved string follow the shop array order, and True means locked. A score of
	/// 30 reaches riders 1 and 2 and returns the last one reached. A score of 20, with rider 1
	/// already free, reaches nothing and shows rider 2's 25m goal with the button disabled. The
	/// reordered case shows that position 2 then belongs to Racer. At 100 only rider 3 is left,
	/// which distance does not unlock, so the label is hidden.
	/// </summary>
	[Theory]
	[InlineData("Classic Racer Monster Golden", "0_False 1_True 2_True 3_True ", 30f, "Monster", "Unlocked!", "0_False 1_False 2_False 3_True ")]
	[InlineData("Classic Racer Monster Golden", "0_False 1_True 2_True 3_True ", 12f, "Racer", "Unlocked!", "0_False 1_False 2_True 3_True ")]
	[InlineData("Classic Racer Monster Golden", "0_False 1_False 2_True 3_True ", 20f, null, "25m to unlock", "0_False 1_False 2_True 3_True ")]
	[InlineData("Classic Golden Racer Monster", "0_False 1_True 2_True 3_True ", 12f, "Racer", "Unlocked!", "0_False 1_True 2_False 3_True ")]
	[InlineData("Classic Racer Monster Golden", "0_False 1_False 2_False 3_True ", 100f, null, null, "0_False 1_False 2_False 3_True ")]
	public void DidUnlockSomething_UnlocksEveryReachedRiderAndShowsTheNextGoal(string order, string saved, float score, string unlocked, string label, string after)
	{
		LoadGame();
		var seat = Get<Seat>();
		Shop.m_shopItem = order.Split(' ').Select(n => Find(n).GetComponent<CharacterShopItem>()).ToArray();
		Db.ROUND9_GAME_UNLOCKABLES = saved;
		Shop.Reset();
		var item = Shop.didUnlockSomething(score, seat.m_btnUnlockable, seat.m_labelUnlockable);
		Assert.Equal(unlocked, item?.name);
		Assert.Equal(label != null, seat.m_labelUnlockable.gameObject.activeSelf);
		if (label != null) Assert.Equal(label, seat.m_labelUnlockable.GetComponent<TextMesh>().text);
		if (label == "Unlocked!") Assert.False(seat.m_btnUnlockable.isDisabled);
		if (label != null && unlocked == null) Assert.True(seat.m_btnUnlockable.isDisabled);
		Assert.Equal(after, Db.ROUND9_GAME_UNLOCKABLES);
		if (unlocked != null) Assert.Equal(unlocked, Shop.getCurrent().name);
	}

	[Fact]
	public void Shop_ReadsTheSavedUnlocks()
	{
		LoadGame();
		Db.ROUND9_GAME_UNLOCKABLES = "0_False 1_True 2_False 3_True ";
		Shop.Goto(2);
		// Goto reads the saved string again, and each True becomes a locked item.
		Assert.Equal(new[] { false, true, false, true }, Shop.m_shopItem.Select(i => i.m_bIsLocked));
		Assert.Equal("Unlocked", Label("lblUnlock"));
	}

	[Theory]
	[InlineData(200f, "0_False 1_False 2_True 3_True ")]
	[InlineData(20000f, "0_False 1_False 2_False 3_True ")]
	public void Run_UnlocksAtExactlyTheRequiredDistanceButNeverTheSpecialRider(float x, string unlocks)
	{
		LoadGame();
		Run("tap btn_Start");
		Crash(x);
		Assert.Equal(unlocks, Db.ROUND9_GAME_UNLOCKABLES);
	}

	[Fact]
	public void Progress_SurvivesAnApplicationPauseThenARestartWithoutQuit()
	{
		LoadGame();
		Run("tap btn_Start");
		Crash(200f);
		// The pause alone has to store the unlock, because the host is then reset without a quit.
		Run("pause");
		Host.Reset();
		LoadGame();
		Assert.Equal("0_False 1_False 2_True 3_True ", Db.ROUND9_GAME_UNLOCKABLES);
	}

	[Fact]
	public void OnADevice_TouchesPressButtonsAndAHeldTouchSteers()
	{
		// The start and the steering are the same as in G05, with the host reporting Android.
		Host.Platform = RuntimePlatform.Android;
		LoadGame();
		Run("tap btn_Start");
		Assert.True(Active("PlayRoot"));
		Run("hold btnTap_Left 0.5");
		Assert.Equal(1f, Get<talretec.CharacterController>().m_fDir);
	}

	[Fact]
	public void Interstitial_ShowsOnlyAfter270SecondsOfPlay()
	{
		LoadGame();
		// 100 + 50 + 50 = 200 s of play, each step followed by a result screen, stays under the
		// limit, and the extra 80 s reaches 280 s and shows the ad.
		foreach (float seconds in new[] { 100f, 50f, 50f })
		{
			Host.RunFrame(seconds);
			Get<OGRoot>().ResultScreen_OnEnter();
		}
		Assert.InRange(Db.totalPlayTime, 200f, 201f);
		Assert.False(Logged("showInterstitial("));
		Host.RunFrame(80f);
		Get<OGRoot>().ResultScreen_OnEnter();
		Assert.True(Logged("showInterstitial("));
		Assert.True(Db.showInterstitialAD);
	}

	[Theory]
	[InlineData("tap btn_info;key Escape", "OPopupTitle", false)]
	[InlineData("tap btn_Start;tap btn_pause;tap btn_home", "OPopupTitle", false)]
	[InlineData("tap btn_Start;tap btn_pause;key Escape", "", true)]
	[InlineData("key Escape", "OPopupTitle", false)]
	[InlineData("tap btn_Start;collide Seat Finish;key Escape", "", false)]
	[InlineData("tap btn_Start;collide Seat Finish;wait 3;key Escape", "", false)]
	public void PopupFlows_LeaveOnlyTheExpectedPopup(string steps, string popups, bool playing)
	{
		LoadGame();
		foreach (var step in steps.Split(';')) Run(step);
		Assert.Equal(popups, Popups);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(playing, Active("PlayRoot"));
	}
}
