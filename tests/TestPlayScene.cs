using UnityEngine;

// The play scene as the Unity scene joins it, for the tests.
public static class TestPlayScene {
	// The game booted and the play scene prefab instantiated; static delegates start empty, as in a
	// fresh run of the game.
	public static PlayScene StartPlayScene(int iWidth = 960, int iHeight = 640) {
		TestScene.BootGame(iWidth, iHeight);
		BossScript.bossDeathDelegate = null;
		BossScript.bossWokeUpDelegate = null;
		BossHandler.spawnBossDelegate = null;
		BossHandler.currentBoss = null;
		Object.Instantiate(Resources.Load("PlayScene"));
		return PlayScene.instance;
	}

	// The play scene with the stage loaded and its boss spawned.
	public static PlayScene Boot(StageID iStageID = StageID.HighSchool, int iWidth = 960, int iHeight = 640) {
		PlayScene playScene = StartPlayScene(iWidth, iHeight);
		playScene.LoadStage(iStageID);
		while (playScene.IsStageLoading()) {
			Host.Frame();
		}
		Host.Frame();
		return playScene;
	}

	// The finger at a world point, held or lifted, for one frame.
	public static void Touch(Vector3 iWorldPos, bool iHeld) {
		Host.Touch(PlayScene.instance.mainCamera.WorldToScreenPoint(iWorldPos), iHeld);
		Host.Frame();
	}

	public static void Swipe(Vector3 iFrom, Vector3 iTo) {
		Touch(iFrom, true);
		Touch(iTo, true);
		Touch(iTo, false);
	}
}
