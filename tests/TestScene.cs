using UnityEngine;

// The Unity scene's part for the tests.
public static class TestScene {
	// Host.Reset on an iWidth x iHeight screen, then the game model as the scene holds it, and a frame.
	public static GameModel BootGame(int iWidth = 960, int iHeight = 640) {
		Host.Reset();
		Host.SetScreen(iWidth, iHeight);
		return StartGame();
	}

	// Instantiates the game model prefab into the current scene (e.g. over a save file the test wrote) and runs a frame.
	public static GameModel StartGame() {
		Object.Instantiate(Resources.Load("GameModel"));
		Host.Frame();
		return GameModel.instance;
	}
}
