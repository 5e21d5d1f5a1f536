using System;
using UnityEngine;

// The host's part, what the Unity scene does: the game model object and the play scene, the
// platform, frames; then it prints the player's save as the game holds it.
public static class Program {
	public static void Main() {
		Host.Reset();
		Host.SetPlatform(RuntimePlatform.IPhonePlayer);
		Host.SetScreen(960, 640);

		UnityEngine.Object.Instantiate(Resources.Load("GameModel"));
		// The play scene prefab goes here once it exists:
		// UnityEngine.Object.Instantiate(Resources.Load("PlayScene"));

		Host.Run(2);

		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		Console.WriteLine("coins: " + playerInfo.coins + ", diamonds: " + playerInfo.diamonds + ", level: " + playerInfo.level);
	}
}
