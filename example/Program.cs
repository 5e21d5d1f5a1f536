using System;
using UnityEngine;

// The host's part, what the Unity scene does: the game server stand-in, the game model object and
// the play scene, the platform, frames; then it prints the player's save as the game holds it.
public static class Program {
	public static void Main() {
		Host.Reset();
		Host.SetPlatform(RuntimePlatform.IPhonePlayer);
		Host.SetScreen(960, 640);
		using GameServer server = GameServer.Start();

		UnityEngine.Object.Instantiate(Resources.Load("GameModel"));
		GameModel.instance.serverHandler.baseGHServerURL = server.url;
		UnityEngine.Object.Instantiate(Resources.Load("PlayScene"));

		Host.Run(2);

		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		Console.WriteLine("coins: " + playerInfo.coins + ", diamonds: " + playerInfo.diamonds + ", level: " + playerInfo.level);

		// The play scene: a stage and its boss, a weapon thrown by a swipe, its contact with the boss.
		PlayScene playScene = PlayScene.instance;
		playScene.LoadStage(StageID.HighSchool);
		Host.Run(1);
		playScene.SelectWeapon(WeaponID.ThrowingKnife);
		Touch(new Vector3(-1, -0.3f, 0), true);
		Touch(new Vector3(-0.6f, 0, 0), true);
		Touch(new Vector3(-0.6f, 0, 0), false);
		BossScript boss = playScene.GetBoss();
		Host.Collide(GameObject.Find("ThrowingKnife(Clone)"), boss.body.gameObject);
		Console.WriteLine("boss hit points: " + boss.hitPoints + " of " + GameModel.instance.serverVars.boosDefaultHP + ", coins: " + playerInfo.coins);
	}

	// The finger at a world point of the play scene, for one frame.
	static void Touch(Vector3 iWorldPos, bool iHeld) {
		Host.Touch(PlayScene.instance.mainCamera.WorldToScreenPoint(iWorldPos), iHeld);
		Host.Frame();
	}
}
