using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests {
	// The stage loaded with its boss, before the stage's Start: the scene's objects go on it now.
	static GameObject Load(StageID iStageID) {
		PlayScene playScene = TestPlayScene.StartPlayScene();
		playScene.LoadStage(iStageID);
		while (playScene.IsStageLoading()) {
			Host.Frame();
		}
		return playScene.GetCurrentStage();
	}

	static T Place<T>(string iName, float iX, float iY) where T : Component {
		GameObject go = new GameObject(iName, typeof(BoxCollider));
		go.transform.parent = PlayScene.instance.GetCurrentStage().transform;
		go.transform.position = new Vector3(iX, iY, 0);
		return go.AddComponent<T>();
	}

	static GameObject Child(Component iParent, string iName, params System.Type[] iTypes) {
		GameObject go = new GameObject(iName, iTypes);
		go.transform.parent = iParent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static void Tap(Component iObject) {
		TestPlayScene.Swipe(iObject.transform.position, iObject.transform.position);
	}

	// The live objects of that name, renamed so they are counted once.
	static List<GameObject> Take(string iName) {
		List<GameObject> found = new List<GameObject>();
		for (GameObject go = GameObject.Find(iName); go != null; go = GameObject.Find(iName)) {
			go.name = "Taken";
			found.Add(go);
		}
		return found;
	}

	static ObjectiveState State(ObjectiveID iObjectiveID) {
		return GameModel.instance.GetObjectiveInfo(iObjectiveID).objectiveState;
	}

	[Fact]
	public void TheArcadeShowsTheSavedScoreAndSpawnsOneBasketballAtATime() {
		ArcadeStageScript stage = Load(StageID.Arcade).GetComponent<ArcadeStageScript>();
		GameModel.screenRatio = ScreenRatio.iPad;
		GameModel.instance.SetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect, 42);
		stage.scoreboard = new GameObject("Score", typeof(tk2dTextMesh));
		stage.basketball = new GameObject("Ball", typeof(Rigidbody));
		Host.Frame();
		Assert.Equal("000042", stage.scoreboard.GetComponent<tk2dTextMesh>().text);
		// On iPad the stage's camera follow reaches higher.
		Assert.Equal(1.333f, stage.GetComponent<CameraFollowScript>().maxY);

		Host.Run(61);
		GameObject ball = Take("Ball(Clone)")[0];
		Assert.Equal(stage.transform, ball.transform.parent);
		Host.Run(60);
		Assert.Empty(Take("Ball(Clone)"));
		Object.Destroy(ball);
		Host.Run(60);
		Assert.Single(Take("Ball(Clone)"));
	}

	[Fact]
	public void TheMoleRisesIsWhackedOncePerRiseHidesAndSpeedsUp() {
		Load(StageID.Arcade);
		ArcadeMoleStageObjectScript mole = Place<ArcadeMoleStageObjectScript>("Mole", 1, 0.5f);
		mole.mole = Child(mole, "MoleSprite");
		mole.hammer = new GameObject("Hammer");
		Collider hole = mole.collider;
		Host.Frame();
		float risen = Time.time;
		Host.Run(0.5f);
		Tap(mole);
		Tap(mole);
		Assert.Single(Take("Hammer(Clone)"));

		while (hole.enabled) {
			Host.Frame();
		}
		float firstUpTime = Time.time - risen;
		Assert.False(mole.canClick);
		Tap(mole);
		Assert.Empty(Take("Hammer(Clone)"));
		while (!hole.enabled) {
			Host.Frame();
		}
		Host.Run(0.5f);
		Tap(mole);
		Assert.Single(Take("Hammer(Clone)"));

		// After ten reps the mole stays up a third as long.
		Host.Run(60);
		while (!hole.enabled) {
			Host.Frame();
		}
		risen = Time.time;
		while (hole.enabled) {
			Host.Frame();
		}
		Assert.True(Time.time - risen < firstUpTime - 0.5f);
	}

	[Fact]
	public void TheFlipperScoresHurtsAndDunksTheBossOnTheTenthHit() {
		ArcadeStageScript stage = Load(StageID.Arcade).GetComponent<ArcadeStageScript>();
		GameModel gameModel = GameModel.instance;
		gameModel.SetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect, 190);
		stage.maxScore = 200;
		stage.scoreboard = new GameObject("Score", typeof(tk2dTextMesh));
		BossScript boss = PlayScene.instance.GetBoss();
		boss.LockBoss(false);
		ArcadePinballStageObjectScript flipper = Place<ArcadePinballStageObjectScript>("Flipper", 1, 0);
		flipper.flipperUp = new GameObject("Up", typeof(tk2dSprite));
		flipper.flipperDown = new GameObject("Down", typeof(tk2dSprite));
		flipper.hitBox = Child(flipper, "HitBox").transform;
		flipper.hitBox.position = boss.body.transform.position;
		flipper.chanceToAttachHoop = 0;
		Transform hoop = Place<ArcadeHoopStageObjectScript>("Hoop", -1, 0.8f).transform;
		flipper.hoopObj = hoop.gameObject;
		ArcadePinballButtonStageScript button = Place<ArcadePinballButtonStageScript>("Button", 1, -0.5f);
		button.flipper = flipper.gameObject;
		Host.Frame();
		float coins = gameModel.playerInfo.coins;

		for (int i = 1; i < 10; i++) {
			Tap(i % 2 == 0 ? (Component)button : flipper);
			Host.Run(0.4f);
		}
		Assert.Equal("000200", stage.scoreboard.GetComponent<tk2dTextMesh>().text);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective36));
		Assert.Equal(gameModel.serverVars.boosDefaultHP - 90, boss.hitPoints);
		Assert.Equal(coins + 27, gameModel.playerInfo.coins);

		boss.UnlockBoss();
		Tap(flipper);
		Host.Frame();
		Assert.True(boss.body.rigidbody.velocity.y > 5);
		Host.Run(2.1f);
		Assert.Equal(hoop.position.x, boss.head.transform.position.x, 3);
		Assert.Equal(hoop.position.y, boss.head.transform.position.y, 3);
		Assert.Equal(boss.transform, boss.body.transform.parent);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective38));
		Assert.Equal(coins + 40, gameModel.playerInfo.coins);
		Host.Run(2.5f);
		Assert.Equal(hoop.position.y, boss.head.transform.position.y, 3);
		Host.Run(1);
		Assert.True(boss.head.transform.position.y < hoop.position.y - 0.1f);
	}

	[Fact]
	public void ThePinballMachineTakesACoinOnlyWhenOffAndAllowedAndRunsForItsUseTime() {
		Load(StageID.Arcade);
		GameModel gameModel = GameModel.instance;
		foreach (StageSavedVar savedVar in new[] { StageSavedVar.PlaygroundTestPylonFlicked, StageSavedVar.HallwayWeaponPart, StageSavedVar.HallwayLastGoodBundleVersion }) {
			gameModel.SetStageSavedVar(StageID.Arcade, savedVar, 1);
		}
		ArcadePinballInsertCoinScript machine = Place<ArcadePinballInsertCoinScript>("Machine", 1, 0.5f);
		machine.coinChargedAmount = 5;
		machine.flippers = new GameObject("Flippers");
		machine.screenOn = new GameObject("Screen", typeof(tk2dSprite));
		ArcadePinballInsertCoinScript otherMachine = Place<ArcadePinballInsertCoinScript>("Other", 1, -0.5f);
		otherMachine.coinChargedAmount = 5;
		Host.Frame();
		gameModel.playerInfo.coins = 4;

		Tap(machine);
		Assert.Equal(BossExpression.NeedCash, PlayScene.instance.GetBoss().bossExpression);
		Assert.Equal(0, gameModel.GetStageSavedVar(StageID.Arcade, StageSavedVar.ArcadePinBallMech));
		gameModel.playerInfo.coins = 20;
		Tap(machine);
		Tap(machine);
		Tap(otherMachine);
		Assert.Equal(15, gameModel.playerInfo.coins);
		Assert.Equal(1, gameModel.GetStageSavedVar(StageID.Arcade, StageSavedVar.ArcadePinBallMech));
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective35));
		Assert.Equal(0, machine.screenOn.GetComponent<tk2dSprite>().color.a);
		Host.Run(1);
		Assert.Equal(1, machine.flippers.transform.position.y, 3);

		Host.Run(machine.useTime);
		Assert.Equal(0, machine.flippers.transform.position.y, 3);
		Assert.Equal(1, machine.screenOn.GetComponent<tk2dSprite>().color.a);
		Tap(otherMachine);
		Assert.Equal(10, gameModel.playerInfo.coins);
	}

	static void HoldIn(GameObject iFryer, GameObject iPart, float iTime) {
		for (float time = 0; time < iTime; time += 1f / 30) {
			Host.Stay(iFryer, iPart);
			TestPlayScene.Touch(iFryer.transform.position, true);
		}
	}

	[Fact]
	public void TheDeepFryerFriesABossPartDraggedAndHeldInIt() {
		Load(StageID.FastFood);
		FastFoodDeepFryerScript fryer = Place<FastFoodDeepFryerScript>("Fryer", 1, -0.5f);
		fryer.collider.isTrigger = true;
		fryer.bossHoldPosition = Child(fryer, "Hold").transform;
		Host.Frame();
		BossScript boss = PlayScene.instance.GetBoss();
		GameObject body = boss.body.gameObject;
		float coins = GameModel.instance.playerInfo.coins;

		TestPlayScene.Touch(body.transform.position, true);
		HoldIn(fryer.gameObject, boss.head.gameObject, 1.2f);
		HoldIn(fryer.gameObject, body, 0.7f);
		Host.Exit(fryer.gameObject, body);
		HoldIn(fryer.gameObject, body, 0.7f);
		Assert.False(body.rigidbody.isKinematic);
		HoldIn(fryer.gameObject, body, 0.4f);
		Assert.True(body.rigidbody.isKinematic);
		Assert.Equal(fryer.transform.position, boss.transform.position);
		Assert.Equal(0.8f, boss.transform.localScale.x, 3);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective13));

		TestPlayScene.Touch(fryer.transform.position, false);
		Host.Run(1);
		Assert.Equal(GameModel.instance.serverVars.boosDefaultHP - 75, boss.hitPoints);
		Assert.Equal(coins + 15, GameModel.instance.playerInfo.coins);
		Assert.False(body.rigidbody.isKinematic);
		Assert.True(body.rigidbody.angularVelocity.z > 10);
		Host.Run(0.5f);
		Assert.True(new Vector3(0, 0, -0.5f) == boss.transform.position);
		Assert.Equal(1, boss.transform.localScale.x, 3);
	}

	[Fact]
	public void TheDisplayCaseCracksEveryFiveExplosionsAndFreesTheWeaponPartAtTheLast() {
		Load(StageID.FastFood);
		FastFoodDisplayCaseScript glass = Place<FastFoodDisplayCaseScript>("Case", 1, 0.5f);
		tk2dSprite sprite = glass.gameObject.AddComponent<tk2dSprite>();
		WeaponPartStageObjectScript part = Place<WeaponPartStageObjectScript>("Part", -1, 0.5f);
		part.canClick = false;
		part.weaponPartID = 2;
		glass.weaponPartToEnable = part.gameObject;
		FastFoodDisplayCaseDetonaterScript detonater = glass.gameObject.AddComponent<FastFoodDisplayCaseDetonaterScript>();
		detonater.caseScript = glass;
		FastFoodDisplayCaseScript hallwayGlass = Place<FastFoodDisplayCaseScript>("HallwayCase", 0, 0.8f);
		hallwayGlass.gameObject.AddComponent<tk2dSprite>();
		hallwayGlass.spriteName = "StageHallwayMidWallDecoGlass";
		hallwayGlass.maxDamage = 1;
		Host.Frame();
		PlayerInfo save = GameModel.instance.playerInfo;

		// Each explosion in reach starts the detonater, as ArrowWeaponScript.DetonateObject does.
		for (int i = 1; i <= 15; i++) {
			Tap(part);
			Assert.Equal(0, save.weaponPartCount[2]);
			detonater.StartCoroutine("DetonateWithDelayIEnum");
			Host.Frame();
			Assert.Equal(sprite.GetSpriteIdByName("StageFastFoodGlass" + i / 5), sprite.spriteId);
		}
		Assert.Equal(ObjectiveState.Showing, State(ObjectiveID.Objective23));
		Tap(part);
		Assert.Equal(1, save.weaponPartCount[2]);
		Assert.True(save.weaponPartHasFound[2]);
		Assert.Equal(1, save.totalWeaponPartCollected);
		Assert.True(part == null);

		for (int i = 0; i < 5; i++) {
			hallwayGlass.DetonateAction();
		}
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective23));
	}

	[Fact]
	public void TheMenuCoinSlotSpawnsThreeFoodsAndTheStageSitsLowerOnIPad() {
		GameObject stage = Load(StageID.FastFood);
		GameModel.screenRatio = ScreenRatio.iPad;
		FastFoodMenuInsertCoinScript menu = Place<FastFoodMenuInsertCoinScript>("Menu", 1, 0.5f);
		menu.coinChargedAmount = 10;
		menu.fastFoodFoodPrefabs = new[] { new GameObject("Food", typeof(Rigidbody)) };
		menu.spawnFoodTransform = Child(menu, "Spawn").transform;
		Host.Frame();
		Assert.Equal(new Vector3(0, -0.333f, 0), stage.transform.localPosition);
		GameModel.instance.playerInfo.coins = 15;

		Tap(menu);
		Assert.Equal(5, GameModel.instance.playerInfo.coins);
		List<GameObject> foods = Take("Food(Clone)");
		Assert.Equal(3, foods.Count);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(1 - (i - 1) * 0.32f, foods[i].transform.position.x, 3);
		}
		Host.Run(0.2f);
		Assert.True(foods.TrueForAll(iFood => iFood.transform.position.z == -0.54f));
		Tap(menu);
		Assert.Empty(Take("Food(Clone)"));
	}

	[Fact]
	public void TheMouseTileOpensThenReleasesAMouseWhenClickedWhileOneShows() {
		Load(StageID.FastFood);
		FastFoodMouseTileScript tile = Place<FastFoodMouseTileScript>("Tile", 1, 0.5f);
		tile.openTile = new GameObject("Open", typeof(Renderer));
		tile.openTile.renderer.enabled = false;
		tile.closeTile = new GameObject("Closed", typeof(Renderer));
		Renderer peek = new GameObject("Peek", typeof(Renderer)).renderer;
		peek.enabled = false;
		tile.mouseInTile = peek.gameObject;
		WeaponPartStageObjectScript part = Place<WeaponPartStageObjectScript>("Part", -1, 0.5f);
		part.canClick = false;
		part.collider.enabled = false;
		tile.partToEnable = part.gameObject;
		tile.mousePrefab = new GameObject("Mouse");
		Host.Frame();

		Tap(tile);
		float opened = Time.time;
		Assert.True(tile.openTile.renderer.enabled);
		Assert.False(tile.closeTile.renderer.enabled);
		Assert.True(part.canClick && part.collider.enabled);
		Tap(tile);
		Assert.Empty(Take("Mouse(Clone)"));
		for (int i = 0; i < 450 && !peek.enabled; i++) {
			Host.Frame();
		}
		Assert.InRange(Time.time - opened, 7, 13.1f);

		Tap(tile);
		Tap(tile);
		GameObject mouse = Assert.Single(Take("Mouse(Clone)"));
		Assert.True(new Vector3(1, 0.4f, -0.54f) == mouse.transform.position);
		Assert.False(peek.enabled);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective19));
		Assert.Equal(ObjectiveState.Showing, State(ObjectiveID.Objective21));
	}

	[Fact]
	public void TheSodaFountainShakesWhileMakingOneIceCubeAtATime() {
		Load(StageID.FastFood);
		FastFoodSodaFountainStageObjectScript soda = Place<FastFoodSodaFountainStageObjectScript>("Soda", 1, 0.5f);
		soda.shaker = Child(soda, "Cup").AddComponent<AutoShakeScript>();
		soda.iceCreatePoint = Child(soda, "Tap").transform;
		soda.iceCubePrefab = new GameObject("Ice", typeof(Rigidbody));
		Host.Frame();
		Vector3 rest = soda.shaker.transform.position;

		Tap(soda);
		Tap(soda);
		Assert.NotEqual(rest, soda.shaker.transform.position);
		Host.Run(0.5f);
		Assert.Equal(rest, soda.shaker.transform.position);
		GameObject cube = Assert.Single(Take("Ice(Clone)"));
		Assert.Equal(-0.54f, cube.transform.position.z, 3);
	}
}
