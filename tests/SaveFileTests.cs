/*
 * Checks the player save record: the values a new PlayerInfo starts with, the larger coin and
 * diamond amounts when the static pre-release flag is set, that every public field survives
 * GameModel.SaveGame followed by SaveLoad.ReadSaveFile, the text layout of PrintSaveFile, and how
 * booting picks a save. At boot the game starts a new save, falls back to one when the PlayerSave
 * file can't be parsed, or loads a written save and runs the daily reward. The pre-release flag is
 * static, so the test that sets it clears it again in a finally block.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveFileTests {
	[Fact]
	public void NewSaveHoldsTheStartingValues() {
		Host.Reset();
		PlayerInfo save = new PlayerInfo();

		// The weapon-level, stage and boss states checked here are fixed by the constructor: every
		// weapon level is -3, stage index 1 is unlocked while index 0 is not, and the receipt list
		// starts null.
		Assert.All(save.weaponLevel, iLevel => Assert.Equal(-3, iLevel));
		Assert.Equal(2000, save.coins);
		Assert.Equal(0, save.diamonds);
		Assert.Equal(StageState.Unlocked, save.stageStates[1]);
		Assert.NotEqual(StageState.Unlocked, save.stageStates[0]);
		Assert.Equal(BossPurchaseState.Unlocked, save.bossPurchaseStates[0]);
		Assert.Equal(99.99f, save.savedIAPPrice[11]);
		Assert.Equal("$0.99", save.savedIAPFormattedPrice[6]);
		Assert.All(save.iapConvertTypeAndNote, iNote => Assert.Equal(string.Empty, iNote));
		Assert.Equal(1, save.iapPromotionCountLeft);
		Assert.Null(save.allStoredReceipts);

		// The flag is static and changes what the constructor gives, so it must be set before the
		// second PlayerInfo is built. It is cleared in finally, or every later test would start
		// with 3000 coins.
		GameModel.isPreReleaseBuild = true;
		try {
			save = new PlayerInfo();
			Assert.Equal(3000, save.coins);
			Assert.Equal(250, save.diamonds);
		}
		finally {
			GameModel.isPreReleaseBuild = false;
		}
	}

	[Fact]
	public void SavedAndReadBackEqual() {
		GameModel gameModel = TestScene.BootGame();
		PlayerInfo save = gameModel.playerInfo;
		// Fields of many kinds are moved off their defaults so the round trip must carry each
		// kind: a float with a fraction, a TimeSpan, a local and a UTC DateTime, enums, a string
		// array, and single entries inside several arrays.
		save.coins = 1234.5f;
		save.level = 7;
		save.deviceTimeOffset = new TimeSpan(1, 2, 3, 4, 5);
		save.lastSavedDateTime = DateTime.Now;
		save.installedDateTime = DateTime.UtcNow;
		save.lastSelectedWeapon = WeaponID.VikingSword;
		save.currentFreeCoinsTaskType = FreeCoinsTaskType.checkOutGames;
		save.allStoredReceipts = new[] { "receipt" };
		save.weaponLevel[3] = 1;
		save.weaponAssembleStartTime[2] = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Local);
		save.purchasedIAPPlayTime[1] = TimeSpan.FromMinutes(90);
		save.stageStates[4] = StageState.Unlocked;
		save.isNewWeapon[5] = true;
		save.stage11SavedVars[29] = 42;

		gameModel.SaveGame();
		PlayerInfo read = SaveLoad.ReadSaveFile<PlayerInfo>(gameModel.GetSaveFileName());

		// Every public field is compared by reflection, so a field added to PlayerInfo is covered
		// without changing this test. Arrays go through Assert.Equal item by item because
		// object.Equals on two arrays only compares references.
		foreach (FieldInfo field in typeof(PlayerInfo).GetFields()) {
			object expected = field.GetValue(save), actual = field.GetValue(read);
			if (expected is Array array) {
				Assert.Equal(array, (Array)actual);
			}
			else {
				Assert.True(Equals(expected, actual), field.Name + ": " + expected + " != " + actual);
			}
		}

		// SaveBackUp must leave a file in the persistent data folder whose name begins with the
		// app version and an underscore; the rest of the name isn't checked.
		save.SaveBackUp();
		Assert.Contains(Directory.GetFiles(Application.persistentDataPath), iPath => Path.GetFileName(iPath).StartsWith(GameModel.appVersion + "_"));
	}

	[Fact]
	public void PrintSaveFileListsTheFields() {
		Host.Reset();
		PlayerInfo save = new PlayerInfo();
		// Arrays indexed by an enum print each entry as name[enumName]:value followed by two tabs,
		// so index 3 of freeCoinTaskLeft shows as checkOutGames below.
		save.freeCoinTaskLeft[3] = 5;
		save.coinsEarntType[(int)IncomeType.Crown] = 12;

		string text = save.PrintSaveFile();

		Assert.StartsWith("====== Printing Save File ======\n", text);
		Assert.Contains("\ncoins:2000\n", text);
		Assert.Contains("\nlevel:1\n", text);
		Assert.Contains("freeCoinTaskLeft[checkOutGames]:5\t\t", text);
		Assert.Contains("coinsEarntType[Crown]:12\t\t", text);
		// The receipt backup field is printed as a fixed placeholder instead of its contents.
		Assert.Contains("backupIAPBase64EncodedTransactionReceipt:NOT PRINTING TOO BIG\n", text);
		Assert.EndsWith("====== End of Save File ======\n", text);
	}

	[Fact]
	public void BootStartsANewSaveOrLoadsTheSavedOne() {
		GameModel gameModel = TestScene.BootGame();
		Assert.Equal(2000, gameModel.playerInfo.coins);
		// The first day gets no daily reward; a save from an earlier day (below) does.
		Assert.True(gameModel.playerInfo.isFirstDayPlaying);
		Assert.Equal(DateTime.MinValue, gameModel.playerInfo.lastDailyRewardReceivedTime);
		// On a new save Objective13 shows and Objective18 is hidden, while the raw saved array
		// keeps Objective21 locked.
		Assert.Equal(ObjectiveState.Showing, gameModel.GetObjectiveInfo(ObjectiveID.Objective13).objectiveState);
		Assert.Equal(ObjectiveState.Hidden, gameModel.GetObjectiveInfo(ObjectiveID.Objective18).objectiveState);
		Assert.Equal(ObjectiveState.Locked, gameModel.playerInfo.objectiveState[(int)ObjectiveID.Objective21]);

		Host.Reset();
		// A PlayerSave file holding JSON cut off mid-object can't be parsed; StartGame must log
		// the read error and go on with a new save's 2000 coins instead of failing.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerSave"), "{\"coins\": 12, broken");
		gameModel = TestScene.StartGame();
		Assert.Equal(2000, gameModel.playerInfo.coins);
		Assert.Contains(Host.Logs, iLog => iLog.StartsWith("Error: Can't read save file"));

		Host.Reset();
		PlayerInfo save = new PlayerInfo();
		save.coins = 77;
		// A last reward time one day back makes this start count as a new day, so the daily reward
		// runs inside StartGame.
		save.lastDailyRewardReceivedTime = DateTime.Now.AddDays(-1);
		save.objectiveState[(int)ObjectiveID.Objective13] = ObjectiveState.Collected;
		SaveLoad.WriteSaveFile("PlayerSave", save);
		gameModel = TestScene.StartGame();
		Assert.Equal(77, gameModel.playerInfo.coins);
		Assert.Equal(ObjectiveState.Collected, gameModel.GetObjectiveInfo(ObjectiveID.Objective13).objectiveState);
		// The daily reward ran at start: a new day resets the check-out-games count.
		Assert.Equal(DateTime.Now.Date, gameModel.playerInfo.lastDailyRewardReceivedTime.Date);
		Assert.Equal(5, gameModel.playerInfo.freeCoinTaskLeft[(int)FreeCoinsTaskType.checkOutGames]);
	}
}
