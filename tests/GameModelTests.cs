/*
 * Checks GameModel's bookkeeping on the save. It covers reward panels and coin adds feeding the
 * earnings counters and the save file, coin messages reaching listeners, an objective going from
 * locked to collected, stage saved vars, weapon levels, and the platform and screen ratios read
 * from the host. Each test boots a fresh game and reads PlayerInfo directly, so the expected
 * numbers count up from a fresh save's 2000 coins and 0 diamonds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Stands in for a HUD coin counter: a listener of the add-coins message.
public class CoinListener : MonoBehaviour {
	public List<MessageAddCoins> received = new List<MessageAddCoins>();

	void _AddCoins(MessageAddCoins iMessage) {
		received.Add(iMessage);
	}
}

public class GameModelTests {
	[Fact]
	public void RewardPanelsPayIntoTheSaveAndItsEarnings() {
		GameModel gameModel = TestScene.BootGame();
		PlayerInfo save = gameModel.playerInfo;

		// The coin reward puts 115 into the save: 2000 + 115 = 2115, all of it booked under IAP.
		gameModel.adsHandler.ShowCoinRewardPanel(100, IncomeType.IAP);
		gameModel.adsHandler.ShowDiamondRewardPanel(10, IncomeType.Ads);
		Assert.Equal(2115, save.coins);
		Assert.Equal(115, save.totalCoinsEarnt);
		Assert.Equal(115, save.coinsEarntType[(int)IncomeType.IAP]);
		Assert.Equal(10, save.diamonds);
		Assert.Equal(10, save.diamondsEarntType[(int)IncomeType.Ads]);
		// Reading the file back shows that the reward was written to disk at once.
		Assert.Equal(10, SaveLoad.ReadSaveFile<PlayerInfo>(gameModel.GetSaveFileName()).diamonds);

		// Each reward opened its own alert panel. One press on each closes them both.
		PressAlertButton("YesButton");
		PressAlertButton("NoButton");
		Assert.Null(GameObject.Find("AlertPanelPrefab(Clone)"));

		// 50 coins and 3 diamonds on top of 2115 and 10 give 2165 and 13. The 2 hearts are booked
		// under Crown.
		gameModel.adsHandler.RewardPromotionPackage(50, 3, 2, System.DateTime.Now.AddDays(5));
		PressAlertButton("YesButton");
		Assert.Equal(2165, save.coins);
		Assert.Equal(13, save.diamonds);
		Assert.Equal(10, save.revives);
		Assert.Equal(2, save.heartsEarntType[(int)IncomeType.Crown]);
		Assert.Equal(2, save.totalHeartsEarnt);

		// 2165 + 10 = 2175, with 115 + 50 + 10 = 175 earned in all.
		gameModel.AddCoins(10);
		Assert.Equal(2175, save.coins);
		Assert.Equal(175, save.totalCoinsEarnt);
		// Spending 175 leaves exactly 2000. That is enough for 2000 but not for 2000.5.
		gameModel.SpendCoins(175);
		Assert.True(gameModel.HasEnoughCoins(2000));
		Assert.False(gameModel.HasEnoughCoins(2000.5f));
	}

	/// <summary>
	/// Presses a button on the first open alert panel found, then steps a frame so a closed panel
	/// is gone.
	/// </summary>
	static void PressAlertButton(string iButton) {
		GameObject.Find("AlertPanelPrefab(Clone)").transform.Find(iButton).GetComponent<tk2dButton>().Press();
		Host.Frame();
	}

	[Fact]
	public void AddedCoinsReachTheLiveListeners() {
		GameModel gameModel = TestScene.BootGame();
		CoinListener dead = new GameObject("dead").AddComponent<CoinListener>();
		CoinListener live = new GameObject("live").AddComponent<CoinListener>();
		// The dead listener is registered before it is destroyed. The frame makes the destroy take
		// effect, so the adds below meet a destroyed entry still in the controller.
		MessageController.instance.Listen("MSG_ADD_COIN", dead);
		MessageController.instance.Listen("MSG_ADD_COIN", live);
		Object.Destroy(dead.gameObject);
		Host.Frame();

		// The arguments are total, amount on the ground and income type. The one-argument call
		// sends 0 on the ground.
		gameModel.AddCoins(50, 15, IncomeType.Ads);
		gameModel.AddCoins(10);

		Assert.Empty(dead.received);
		Assert.Equal(2, live.received.Count);
		Assert.Equal(50, live.received[0].TotalAmount);
		Assert.Equal(15, live.received[0].AmountOnGround);
		Assert.Equal(10, live.received[1].TotalAmount);
		Assert.Equal(0, live.received[1].AmountOnGround);
	}

	[Fact]
	public void ObjectiveGoesFromLockedToCollected() {
		GameModel gameModel = TestScene.BootGame();
		PlayerInfo save = gameModel.playerInfo;
		ObjectiveInfo info = gameModel.GetObjectiveInfo(ObjectiveID.Objective21);
		List<ObjectiveID> completed = new List<ObjectiveID>();
		// The delegate is static and outlives the test. It records completions into the list here
		// and is reset to null in the finally block.
		ObjectiveInfo.completeObjectiveDelegate = completed.Add;
		try {
			Assert.Equal(ObjectiveState.Locked, info.objectiveState);
			Assert.Equal("Pest Control", info.GetObjectiveTitle());
			// Unlocking writes Showing into the save. Completing then sets Completed, fires the
			// delegate once, counts the completion and logs a stats event with the enum name.
			gameModel.UnlockObjective(ObjectiveID.Objective21);
			Assert.Equal(ObjectiveState.Showing, save.objectiveState[(int)ObjectiveID.Objective21]);
			gameModel.CompleteObjective(ObjectiveID.Objective21);

			Assert.Equal(ObjectiveState.Completed, info.objectiveState);
			Assert.Equal(new[] { ObjectiveID.Objective21 }, completed);
			Assert.Equal(1, save.objectiveCompleteCount[(int)ObjectiveID.Objective21]);
			Assert.Equal(1, save.objectivesCompleted);
			Assert.Contains("Complete Objective Objective21", gameModel.statsHandler.loggedEvents);

			// Collecting adds 500 coins to the starting 2000, plus 5 diamonds and 100 xp, and
			// marks the objective Collected.
			info.CollectObjectiveReward();
			Assert.Equal(ObjectiveState.Collected, save.objectiveState[(int)ObjectiveID.Objective21]);
			Assert.Equal(2500, save.coins);
			Assert.Equal(5, save.diamonds);
			Assert.Equal(100, save.xp);
			Assert.DoesNotContain(Host.Logs, iLog => iLog.StartsWith("Warning:") || iLog.StartsWith("Error:"));
		}
		finally {
			ObjectiveInfo.completeObjectiveDelegate = null;
		}
	}

	[Fact]
	public void ArcadeScoreIsAStageSavedVarAndCompletesItsObjective() {
		ArcadeStageScript arcade = TestPlayScene.Boot(StageID.Arcade).GetCurrentStage().GetComponent<ArcadeStageScript>();
		GameModel gameModel = GameModel.instance;

		// At 150 the objective is still Showing. At 150 + 60 = 210 it is Completed.
		arcade.arcadeUpdateScore(150);
		Assert.Equal(ObjectiveState.Showing, gameModel.GetObjectiveInfo(ObjectiveID.Objective36).objectiveState);
		arcade.arcadeUpdateScore(60);

		Assert.Equal(210, gameModel.GetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect));
		// The arcade score sits at the PlaygroundSeasawPartCollect index of stage2SavedVars, while
		// stage0's slot stays 0.
		Assert.Equal(210, gameModel.playerInfo.stage2SavedVars[(int)StageSavedVar.PlaygroundSeasawPartCollect]);
		Assert.Equal(0, gameModel.playerInfo.stage0SavedVars[(int)StageSavedVar.PlaygroundSeasawPartCollect]);
		Assert.Equal(ObjectiveState.Completed, gameModel.GetObjectiveInfo(ObjectiveID.Objective36).objectiveState);
	}

	[Fact]
	public void WeaponLevelFollowsTheSave() {
		GameModel gameModel = TestScene.BootGame();
		gameModel.playerInfo.weaponLevel[(int)WeaponID.TubeMan] = 0;
		gameModel.playerInfo.weaponLevel[(int)WeaponID.WaterGun] = 1;

		// Thumbtack, left at its fresh save level, reads Locked. Level 0 reads Unlocked and level
		// 1 reads Maxed for these two weapons.
		Assert.Equal(WeaponLevel.Locked, gameModel.GetWeaponInfo(WeaponID.Thumbtack).weaponLevel);
		Assert.Equal(WeaponLevel.Unlocked, gameModel.GetWeaponInfo(WeaponID.TubeMan).weaponLevel);
		Assert.Equal(WeaponLevel.Maxed, gameModel.GetWeaponInfo(WeaponID.WaterGun).weaponLevel);
		// Repeated calls return the same cached object.
		Assert.Same(gameModel.GetWeaponInfo(WeaponID.WaterGun), gameModel.GetWeaponInfo(WeaponID.WaterGun));
	}

	[Fact]
	public void PlatformAndScreenRatios() {
		// Each case resets the host first, so neither the platform nor the screen carries over.
		Host.Reset();
		Host.SetScreen(1024, 768);
		TestScene.StartGame();
		Assert.True(GameModel.IsIPad());
		Assert.False(GameModel.IsIPhone());
		Assert.Equal(ScreenRatio.iPad, GameModel.screenRatio);
		Assert.True(GameModel.IsHudIPad());

		Host.Reset();
		Host.SetPlatform(RuntimePlatform.Android);
		// 1280/800 = 1.6 gives the android1_6 HUD ratio, while gameplay uses the iPhone ratio.
		Host.SetScreen(1280, 800);
		TestScene.StartGame();
		Assert.True(GameModel.IsAndroid());
		Assert.False(GameModel.IsIPhone() || GameModel.IsIPad());
		Assert.Equal(ScreenRatioHUD.android1_6, GameModel.screenRatioHUD);
		Assert.Equal(ScreenRatio.iPhone, GameModel.screenRatio);

		Host.Reset();
		// 1136/640 ≈ 1.78 on the default platform gives the wide iPhone ratio and the 9:16 HUD.
		Host.SetScreen(1136, 640);
		TestScene.StartGame();
		Assert.True(GameModel.IsIPhone());
		Assert.Equal(ScreenRatio.iPhoneWide, GameModel.screenRatio);
		Assert.Equal(ScreenRatioHUD.iphone9_16, GameModel.screenRatioHUD);
	}
}
