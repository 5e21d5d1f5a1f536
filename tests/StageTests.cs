/*
 * Drives stage objects in the Arcade and FastFood stages through the test host. Each test boots
 * the play scene on one stage, taps or drags objects by sending a touch or swipe at their
 * position, and steps simulated time with Host.Frame and Host.Run. It then checks sprites,
 * positions, colliders, coins, boss hit points, stage saved vars and objective states. Spawned
 * clones are found by name with GameObject.Find, so Take renames each match as it collects it.
 * Dispose runs after every test and fails it when any log line begins with Error.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests : System.IDisposable {
	// No test logs an error.
	public void Dispose() {
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Error"));
	}

	// The stage loaded again, as when the player comes back to it.
	static GameObject Reload(StageID iStageID) {
		// LoadStage takes several frames, so frames are stepped until IsStageLoading turns false,
		// and one more frame is stepped before the current stage is returned.
		PlayScene.instance.LoadStage(iStageID);
		while (PlayScene.instance.IsStageLoading()) {
			Host.Frame();
		}
		Host.Frame();
		return PlayScene.instance.GetCurrentStage();
	}

	static Transform Find(string iName) {
		return GameObject.Find(iName).transform;
	}

	static void Tap(Transform iObject) {
		// A tap is a swipe that starts and ends at the same point.
		TestPlayScene.Swipe(iObject.position, iObject.position);
	}

	// The live objects of that name, renamed so they are counted once.
	static List<GameObject> Take(string iName) {
		List<GameObject> found = new List<GameObject>();
		// Find gives one object per call, so each match is renamed before the next search, and the
		// loop ends when no live object has the name. Renamed objects stay in the scene, so a
		// later Take with the same name only sees objects spawned since.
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
		TestPlayScene.Boot(StageID.Arcade, 1024, 768);
		// The Arcade scoreboard reads the PlaygroundSeasawPartCollect saved var padded to six
		// digits: unset it shows 000000, and set to 42 and reloaded it shows 000042.
		Assert.Equal("000000", Find("Scoreboard").GetComponent<tk2dTextMesh>().text);
		GameModel.instance.SetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect, 42);
		GameObject stage = Reload(StageID.Arcade);
		Assert.Equal("000042", Find("Scoreboard").GetComponent<tk2dTextMesh>().text);
		// On iPad the stage sits lower and its camera follow reaches higher.
		Assert.Equal(-0.333f, stage.transform.position.y, 3);
		Assert.Equal(1.333f, stage.GetComponent<CameraFollowScript>().maxY);

		// After 61 seconds one basketball is parented to the stage. While it exists, 60 more
		// seconds spawn no other, and only once it is destroyed do the next 60 seconds bring
		// exactly one.
		Host.Run(61);
		GameObject ball = Take("ArcadeBasketball(Clone)")[0];
		Assert.Equal(stage.transform, ball.transform.parent);
		Host.Run(60);
		Assert.Empty(Take("ArcadeBasketball(Clone)"));
		Object.Destroy(ball);
		Host.Run(60);
		Assert.Single(Take("ArcadeBasketball(Clone)"));
	}

	[Fact]
	public void TheMoleRisesIsWhackedOncePerRiseHidesAndSpeedsUp() {
		TestPlayScene.Boot(StageID.Arcade);
		Transform mole = Find("MoleHole");
		Collider hole = mole.collider;
		// The rise is timed from boot.
		float risen = Time.time;
		Host.Run(0.5f);
		// Two taps half a second into a rise make one hammer only, because the mole can be whacked
		// once per rise.
		Tap(mole);
		Tap(mole);
		Assert.Single(Take("ArcadeMoleHammer(Clone)"));

		// The hole's collider is on while the mole is up, so waiting for it to turn off measures
		// how long the first rise lasts.
		while (hole.enabled) {
			Host.Frame();
		}
		float firstUpTime = Time.time - risen;
		// A tap while the mole is down makes no hammer.
		Tap(mole);
		Assert.Empty(Take("ArcadeMoleHammer(Clone)"));
		while (!hole.enabled) {
			Host.Frame();
		}
		Host.Run(0.5f);
		Tap(mole);
		Assert.Single(Take("ArcadeMoleHammer(Clone)"));

		// After ten reps the mole stays up a third as long.
		Host.Run(60);
		while (!hole.enabled) {
			Host.Frame();
		}
		risen = Time.time;
		while (hole.enabled) {
			Host.Frame();
		}
		// A later rise must be shorter than the first by more than half a second.
		Assert.True(Time.time - risen < firstUpTime - 0.5f);

		// A hit on the rise sends it down; it comes up again.
		while (!hole.enabled) {
			Host.Frame();
		}
		// setHit right after it comes up turns its collider off on the next frame, and it is back
		// on within 2.1 seconds.
		mole.GetComponent<ArcadeMoleStageObjectScript>().setHit();
		Host.Frame();
		Assert.False(hole.enabled);
		Host.Run(2.1f);
		Assert.True(hole.enabled);
	}

	[Fact]
	public void TheFlipperScoresHurtsAndDunksTheBossOnTheTenthHit() {
		TestPlayScene.Boot(StageID.Arcade);
		GameModel gameModel = GameModel.instance;
		// The score starts at 190. The nine alternating taps on the flipper and its button each
		// count: 208 − 190 = 18, 90 hit points and 27 coins fit 2 points, 10 hit points and 3
		// coins a hit.
		gameModel.SetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect, 190);
		BossScript boss = PlayScene.instance.GetBoss();
		boss.LockBoss(false);
		Transform flipper = Find("PinballFlipper"), hoop = Find("Hoop");
		// No lucky shot: the tenth hit makes it.
		flipper.GetComponent<ArcadePinballStageObjectScript>().chanceToAttachHoop = 0;
		float coins = gameModel.playerInfo.coins;

		for (int i = 1; i < 10; i++) {
			Tap(i % 2 == 0 ? Find("PinballButton") : flipper);
			Host.Run(0.4f);
		}
		Assert.Equal("000208", Find("Scoreboard").GetComponent<tk2dTextMesh>().text);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective36));
		Assert.Equal(gameModel.serverVars.boosDefaultHP - 90, boss.hitPoints);
		Assert.Equal(coins + 27, gameModel.playerInfo.coins);
		Assert.NotNull(GameObject.Find("ArcadePinballHitEffect(Clone)"));

		// The tenth hit throws the body up faster than 5. After 2.1 seconds the head sits at the
		// hoop, Objective38 is done and the coin gain is 40, 13 more than after nine hits.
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
		// The head stays at the hoop for at least 2.5 more seconds, and one second after that it
		// has dropped below it.
		Host.Run(2.5f);
		Assert.Equal(hoop.position.y, boss.head.transform.position.y, 3);
		Host.Run(1);
		Assert.True(boss.head.transform.position.y < hoop.position.y - 0.1f);
	}

	[Fact]
	public void ThePinballMachineTakesACoinOnlyWhenOffAndRunsForItsUseTime() {
		TestPlayScene.Boot(StageID.Arcade);
		GameModel gameModel = GameModel.instance;
		foreach (StageSavedVar savedVar in new[] { StageSavedVar.PlaygroundTestPylonFlicked, StageSavedVar.HallwayWeaponPart, StageSavedVar.HallwayLastGoodBundleVersion }) {
			gameModel.SetStageSavedVar(StageID.Arcade, savedVar, 1);
		}
		Transform machine = Find("PinballCoinSlot"), flippers = machine.Find("Flippers");
		tk2dSprite screen = machine.Find("Screen").GetComponent<tk2dSprite>();
		float rest = flippers.position.y;
		gameModel.playerInfo.coins = 9;

		// With 9 coins the tap only makes the boss ask for cash and leaves the machine off (saved
		// var still 0).
		Tap(machine);
		Assert.Equal(BossExpression.NeedCash, PlayScene.instance.GetBoss().bossExpression);
		Assert.Equal(0, gameModel.GetStageSavedVar(StageID.Arcade, StageSavedVar.ArcadePinBallMech));
		gameModel.playerInfo.coins = 25;
		// With 25 coins two taps charge once, 25 down to 15, because a machine already on takes no
		// coin.
		Tap(machine);
		Tap(machine);
		Assert.Equal(15, gameModel.playerInfo.coins);
		Assert.Equal(1, gameModel.GetStageSavedVar(StageID.Arcade, StageSavedVar.ArcadePinBallMech));
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective35));
		// While it runs, the screen sprite is fully transparent and the flippers rise by 1 within
		// a second.
		Assert.Equal(0, screen.color.a);
		Host.Run(1);
		Assert.Equal(rest + 1, flippers.position.y, 3);

		// After its useTime the flippers are back at rest and the screen opaque again, so a new
		// tap charges again, 15 down to 5.
		Host.Run(machine.GetComponent<ArcadePinballInsertCoinScript>().useTime);
		Assert.Equal(rest, flippers.position.y, 3);
		Assert.Equal(1, screen.color.a);
		Tap(machine);
		Assert.Equal(5, gameModel.playerInfo.coins);
	}

	/// <summary>
	/// Holds a part inside the fryer for iTime, stepping in thirtieths of a second. Each step
	/// reports the part staying in the fryer and keeps the touch down at the fryer.
	/// </summary>
	static void HoldIn(Transform iFryer, GameObject iPart, float iTime) {
		for (float time = 0; time < iTime; time += 1f / 30) {
			Host.Stay(iFryer.gameObject, iPart);
			TestPlayScene.Touch(iFryer.position, true);
		}
	}

	[Fact]
	public void TheDeepFryerFriesABossPartDraggedAndHeldInIt() {
		BossScript boss = TestPlayScene.Boot(StageID.FastFood).GetBoss();
		Transform fryer = Find("DeepFryer");
		ParticleEmitter bubbles = fryer.Find("Bubbles").GetComponent<ParticleEmitter>();
		GameObject body = boss.body.gameObject;
		float coins = GameModel.instance.playerInfo.coins;

		// The touch starts on the body to pick the boss up. Neither the head's 1.2 seconds nor the
		// body's 0.7 before it leaves starts frying. After the body enters again, 0.7 seconds are
		// not enough, and 0.4 more make it kinematic with bubbles on.
		TestPlayScene.Touch(body.transform.position, true);
		HoldIn(fryer, boss.head.gameObject, 1.2f);
		HoldIn(fryer, body, 0.7f);
		Host.Exit(fryer.gameObject, body);
		HoldIn(fryer, body, 0.7f);
		Assert.False(body.rigidbody.isKinematic);
		HoldIn(fryer, body, 0.4f);
		Assert.True(body.rigidbody.isKinematic && bubbles.emit);
		// While frying, the boss is held at BossHoldPosition at 0.8 scale.
		Assert.Equal(fryer.Find("BossHoldPosition").position, boss.transform.position);
		Assert.Equal(0.8f, boss.transform.localScale.x, 3);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective13));

		// Letting go ends frying. One second later the boss has lost 75 hit points and the player
		// has 15 more coins, the body spins faster than 10 and smoke is parented to it.
		TestPlayScene.Touch(fryer.position, false);
		Host.Run(1);
		Assert.Equal(GameModel.instance.serverVars.boosDefaultHP - 75, boss.hitPoints);
		Assert.Equal(coins + 15, GameModel.instance.playerInfo.coins);
		Assert.False(body.rigidbody.isKinematic || bubbles.emit);
		Assert.True(body.rigidbody.angularVelocity.z > 10);
		Assert.Equal(body.transform, GameObject.Find("FastFoodButtSmoke(Clone)").transform.parent);
		Host.Run(0.5f);
		// == on Vector3 allows tiny float differences, unlike Assert.Equal. Half a second after
		// frying ends, the boss is back at this spot at full scale.
		Assert.True(new Vector3(0, 0, -0.5f) == boss.transform.position);
		Assert.Equal(1, boss.transform.localScale.x, 3);
	}

	[Fact]
	public void TheDisplayCaseCracksEveryFiveExplosionsAndFreesTheWeaponPartAtTheLast() {
		TestPlayScene.Boot(StageID.FastFood);
		Transform glass = Find("DisplayCase"), part = glass.Find("WeaponPart");
		tk2dSprite sprite = glass.GetComponent<tk2dSprite>();
		PlayerInfo save = GameModel.instance.playerInfo;

		// Each stake bursting on the back wall by the case sets it off.
		PlayScene.instance.SelectWeapon(WeaponID.VampireStake);
		GameObject wall = PlayScene.instance.GetCurrentStage().transform.Find("BackWall").gameObject;
		Vector3 above = glass.position + Vector3.up * 0.35f;
		// After explosion i the glass sprite is StageFastFoodGlass plus i / 5 in integer division,
		// so it changes at 5, 10 and 15: i = 4 still shows 0 and i = 5 shows 1.
		for (int i = 1; i <= 15; i++) {
			// Tapping the part while the glass still holds collects nothing.
			Tap(part);
			Assert.Equal(0, save.totalWeaponPartCollected);
			TestPlayScene.Swipe(above, above);
			Host.Collide(GameObject.Find("VampireStake(Clone)"), wall);
			// The spent stake is renamed so the next Find returns the new one.
			GameObject.Find("VampireStake(Clone)").name = "Spent";
			Host.Frame();
			Assert.Equal(sprite.GetSpriteIdByName("StageFastFoodGlass" + i / 5), sprite.spriteId);
		}
		Assert.Equal(ObjectiveState.Showing, State(ObjectiveID.Objective23));
		// After the fifteenth explosion one tap collects the part and destroys it; part == null
		// uses Unity's destroyed-object check.
		Tap(part);
		Assert.Equal(1, save.totalWeaponPartCollected);
		Assert.True(part == null);
	}

	[Fact]
	public void TheMenuCoinSlotSpawnsThreeFoodsAndTheStageSitsLowerOnIPad() {
		GameObject stage = TestPlayScene.Boot(StageID.FastFood, 1024, 768).GetCurrentStage();
		// On the 1024 by 768 screen the stage sits 0.333 lower.
		Assert.Equal(new Vector3(0, -0.333f, 0), stage.transform.localPosition);
		Transform menu = Find("Menu");
		GameModel.instance.playerInfo.coins = 15;

		// A tap costs 10 coins and plays Purchase. The three foods are spaced 0.32 apart around
		// the menu, the first at x + 0.32 because i = 0 gives x − (−1) × 0.32.
		Tap(menu);
		Assert.Equal(5, GameModel.instance.playerInfo.coins);
		Assert.Contains("Purchase", Host.PlayedSounds);
		List<GameObject> foods = Take("FastFoodFood(Clone)");
		Assert.Equal(3, foods.Count);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(menu.position.x - (i - 1) * 0.32f, foods[i].transform.position.x, 3);
		}
		Host.Run(0.2f);
		Assert.True(foods.TrueForAll(iFood => iFood.transform.position.z == -0.54f));
		// With 5 coins left a second tap spawns nothing.
		Tap(menu);
		Assert.Empty(Take("FastFoodFood(Clone)"));
	}

	[Fact]
	public void TheMouseTileOpensThenReleasesAMouseWhenClickedWhileOneShows() {
		TestPlayScene.Boot(StageID.FastFood);
		Transform tile = Find("MouseTile");
		Renderer peek = tile.Find("PeekingMouse").renderer;
		WeaponPartStageObjectScript part = tile.Find("WeaponPart").GetComponent<WeaponPartStageObjectScript>();

		// The first tap opens the tile and makes the weapon part clickable. A second tap right
		// away releases no mouse because none is peeking yet.
		Tap(tile);
		float opened = Time.time;
		Assert.True(tile.Find("OpenTile").renderer.enabled);
		Assert.False(tile.Find("ClosedTile").renderer.enabled);
		Assert.True(part.canClick && part.collider.enabled);
		Tap(tile);
		Assert.Empty(Take("FastFoodMouse(Clone)"));
		// Steps up to 450 frames waiting for the peek, which must come 7 to 13.1 seconds after
		// opening.
		for (int i = 0; i < 450 && !peek.enabled; i++) {
			Host.Frame();
		}
		Assert.InRange(Time.time - opened, 7, 13.1f);

		// Two taps while it peeks release exactly one mouse 0.1 below the tile, hide the peek,
		// complete Objective19 and show Objective21.
		Tap(tile);
		Tap(tile);
		GameObject mouse = Assert.Single(Take("FastFoodMouse(Clone)"));
		Assert.Equal(tile.position.y - 0.1f, mouse.transform.position.y, 3);
		Assert.False(peek.enabled);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective19));
		Assert.Equal(ObjectiveState.Showing, State(ObjectiveID.Objective21));
	}

	[Fact]
	public void TheSodaFountainShakesWhileMakingOneIceCubeAtATime() {
		TestPlayScene.Boot(StageID.FastFood);
		Transform soda = Find("SodaFountain"), shaker = soda.Find("Machine");
		Vector3 rest = shaker.position;

		// Two taps in a row make a single ice cube. The machine shakes away from rest and settles
		// back within half a second, leaving one cube at z −0.54 and an ice effect.
		Tap(soda);
		Tap(soda);
		Assert.NotEqual(rest, shaker.position);
		Host.Run(0.5f);
		Assert.Equal(rest, shaker.position);
		GameObject cube = Assert.Single(Take("FastFoodIceCube(Clone)"));
		Assert.Equal(-0.54f, cube.transform.position.z, 3);
		Assert.NotNull(GameObject.Find("FastFoodIceEffect(Clone)"));
	}
}
