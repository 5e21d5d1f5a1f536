using UnityEngine;
using Xunit;

public class FishMarketTests {
	private static FishMarketStageScript stage;
	private static BossScript boss;
	private static GameObject head;
	private static PlayerInfo save;
	private static Transform prefabs;

	// The Fish Market loaded, before the stage's Start, for the test to place the stage objects.
	// The floor would hold the boss; contacts are not detected, so no gravity.
	private static void Boot() {
		PlayScene playScene = TestPlayScene.StartPlayScene();
		playScene.LoadStage(StageID.FishMarket);
		while (playScene.IsStageLoading()) {
			Host.Frame();
		}
		Physics.gravity = Vector3.zero;
		stage = playScene.GetCurrentStage().GetComponent<FishMarketStageScript>();
		stage.attackObjects = new GameObject[0];
		stage.minTimeBetweenBossAttacks = stage.maxTimeBetweenBossAttacks = 1;
		boss = playScene.GetBoss();
		head = boss.head.gameObject;
		save = GameModel.instance.playerInfo;
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		prefabs = holder.transform;
	}

	// An object on the stage at iPosition, or else a prefab (out of the live scene).
	private static T Make<T>(string iName, Vector3? iPosition, params System.Type[] iComponents) where T : Component {
		GameObject made = new GameObject(iName);
		made.transform.parent = iPosition.HasValue ? stage.transform : prefabs;
		made.transform.position = iPosition.GetValueOrDefault();
		foreach (System.Type type in iComponents) {
			made.AddComponent(type);
		}
		return made.GetComponent<T>() ?? made.AddComponent<T>();
	}

	// An item the boss can throw, at a hand's height.
	private static GameObject Item(string iName, float iX, GameObject iThrown = null) {
		FishMarketItemScript item = Make<FishMarketItemScript>(iName, new Vector3(iX, 0.05f, 0), typeof(tk2dSprite));
		item.LinkedObject = iThrown ?? Make<Transform>(iName + "Fish", null).gameObject;
		return item.gameObject;
	}

	private static float Alpha(GameObject iObject) {
		return iObject.GetComponent<tk2dSprite>().color.a;
	}

	private static void Tap(Vector3 iPosition) {
		TestPlayScene.Swipe(iPosition, iPosition);
	}

	private static ObjectiveState State(ObjectiveID iObjectiveID) {
		return GameModel.instance.GetObjectiveInfo(iObjectiveID).objectiveState;
	}

	[Fact]
	public void TheBossThrowsTheNearestReadyItemsAndHopsToTheRest() {
		Boot();
		GameObject right = Item("Right", 0.25f), left = Item("Left", -0.3f), far = Item("Far", 1.5f);
		stage.attackObjects = new[] { far, left, right };
		stage.chanceToUseBothHands = 0;
		Host.Run(3.5f);
		Assert.Equal(boss.rightHand.transform, GameObject.Find("RightFish(Clone)").transform.parent);
		Assert.Equal(0, Alpha(right));
		Assert.Null(GameObject.Find("LeftFish(Clone)"));

		Host.Run(3);
		Assert.Equal(boss.leftHand.transform, GameObject.Find("LeftFish(Clone)").transform.parent);

		// No ready item in reach: a hop toward the nearest.
		Host.Run(3);
		Assert.True(boss.isPlayingAction);
		Assert.True(boss.body.rigidbody.velocity.x > 0);

		Host.Run(14.5f);
		Assert.Equal(1, Alpha(right));
	}

	[Fact]
	public void BothHandsThrowByChanceAndNoneWhileTheBossIsDead() {
		Boot();
		GameObject right = Item("Right", 0.25f), left = Item("Left", -0.3f);
		stage.attackObjects = new[] { right, left };
		stage.chanceToUseBothHands = 1;
		Host.Run(3.5f);
		Assert.Equal(0, Alpha(right));
		Assert.Equal(1, Alpha(left));
		Host.Run(0.5f);
		Assert.Equal(boss.leftHand.transform, GameObject.Find("LeftFish(Clone)").transform.parent);

		Host.Run(19);
		boss.AttackBoss(boss.hitPoints, 0, WoundID.None, WeaponID.None, null);
		Host.Run(5);
		Assert.Equal(new[] { 1f, 1f }, new[] { Alpha(right), Alpha(left) });
	}

	[Fact]
	public void ASwipedCupBreaksOnALiveBossAndComesBackAfterTheCooldown() {
		Boot();
		FishMarketCoffeeManagerScript coffee = Make<FishMarketCoffeeManagerScript>("Coffee", new Vector3(-1, -0.3f, 0), typeof(BoxCollider));
		FishMarketCoffeeCupScript cup = Make<FishMarketCoffeeCupScript>("Cup", null, typeof(Rigidbody), typeof(SphereCollider));
		cup.shards = new[] { Make<Rigidbody>("Shard", null).gameObject };
		coffee.coffeeCup = cup.gameObject;
		Host.Frame();
		float coins = save.coins;

		TestPlayScene.Swipe(coffee.transform.position, coffee.transform.position + new Vector3(0.3f, 0.3f, 0));
		GameObject thrown = GameObject.Find("Cup(Clone)");
		Assert.Equal(GHConst.POS_OFF_SCREEN, coffee.transform.position);
		Host.Collide(thrown, head);
		Host.Collide(thrown, boss.body.gameObject);
		Host.Frame();
		Assert.True(thrown == null);
		Assert.Equal(stage.transform, GameObject.Find("Shard(Clone)").transform.parent);
		Assert.Equal(GameModel.instance.serverVars.boosDefaultHP - 20, boss.hitPoints);
		Assert.Equal(coins + 5, save.coins);

		Host.Run(coffee.cooldown);
		Assert.Equal(new Vector3(-1, -0.3f, 0), coffee.transform.position);
		TestPlayScene.Swipe(coffee.transform.position, coffee.transform.position + Vector3.up * 0.3f);
		thrown = GameObject.Find("Cup(Clone)");
		Assert.NotNull(thrown);
		boss.AttackBoss(boss.hitPoints, 0, WoundID.None, WeaponID.None, null);
		coins = save.coins;
		Host.Collide(thrown, head);
		Assert.Equal(coins, save.coins);
	}

	// Up to 40 taps, until the crate throws its fish.
	private static GameObject TapUntilThrown(FishMarketCrateScript iCrate) {
		for (int i = 0; i < 40 && GameObject.Find("Fish(Clone)") == null; i++) {
			Tap(iCrate.transform.position);
		}
		Host.Frame();
		return GameObject.Find("Fish(Clone)");
	}

	[Fact]
	public void TheCrateTogglesAndAtMostEvery20sThrowsItsFishAtTheHead() {
		Boot();
		FishMarketCrateScript crate = Make<FishMarketCrateScript>("Crate", new Vector3(-1, -0.5f, 0), typeof(BoxCollider));
		crate.openState = Make<tk2dSprite>("Open", Vector3.zero).gameObject;
		crate.closedState = Make<tk2dSprite>("Closed", Vector3.zero).gameObject;
		crate.spawnObject = Make<Rigidbody>("Fish", null).gameObject;
		Host.Frame();
		Tap(crate.transform.position);
		Assert.Equal(0, Alpha(crate.closedState));
		Tap(crate.transform.position);
		Assert.Equal(0, Alpha(crate.openState));

		GameObject fish = TapUntilThrown(crate);
		Assert.Equal(stage.transform, fish.transform.parent);
		Assert.True(fish.rigidbody.velocity.x > 0 && fish.rigidbody.velocity.y > 0);
		fish.name = "Thrown";
		Assert.Null(TapUntilThrown(crate));
		Host.Run(20);
		Assert.NotNull(TapUntilThrown(crate));
	}

	// An octopus can on the stage, opened by a tap; its tentacle's collider is under the can's
	// rigidbody, and landmines fall into the can's trigger.
	private static FishMarketOctopusCanScript OpenCan() {
		Boot();
		FishMarketOctopusCanScript can = Make<FishMarketOctopusCanScript>("Can", new Vector3(1, -0.5f, 0), typeof(Rigidbody), typeof(BoxCollider));
		can.collider.isTrigger = true;
		can.closedCan = Make<tk2dSprite>("Closed", Vector3.zero).gameObject;
		can.openedCan = Make<tk2dSprite>("Opened", Vector3.zero).gameObject;
		can.openedCanBG = Make<tk2dSprite>("OpenedBG", Vector3.zero).gameObject;
		can.tentacle = Make<BoxCollider>("Tentacle", can.transform.position, typeof(tk2dSprite)).gameObject;
		can.tentacle.transform.parent = can.transform;
		FishMarketOctopusScript octopus = Make<FishMarketOctopusScript>("Octopus", null, typeof(Rigidbody), typeof(SphereCollider));
		octopus.collider.isTrigger = true;
		FishMarketOctopusHairScript octopusHead = Make<FishMarketOctopusHairScript>("OctopusHead", null, typeof(tk2dSprite));
		octopusHead.octoFire = Make<Transform>("Fire", null).gameObject;
		octopusHead.cooked = Color.red;
		octopus.octopusHead = octopusHead.gameObject;
		can.octopus = octopus.gameObject;
		Host.Frame();
		Tap(can.transform.position);
		return can;
	}

	private static void DropLandmine(FishMarketOctopusCanScript iCan) {
		WeaponScript landmine = Make<WeaponScript>("Landmine", iCan.transform.position + Vector3.up * 0.2f, typeof(SphereCollider));
		landmine.weaponID = WeaponID.Landmine;
		Host.Collide(landmine.gameObject, iCan.gameObject);
	}

	[Fact]
	public void TheCansTentacleReachesForTheHairAndALandmineLaunchesAFlamingOctopus() {
		FishMarketOctopusCanScript can = OpenCan();
		Assert.Equal(0, Alpha(can.closedCan));
		Vector3 rest = can.tentacle.transform.localPosition;
		Host.Run(can.cooldown + 1);
		Assert.True(can.tentacle.transform.localPosition.y > rest.y);

		Host.Collide(can.tentacle, head);
		Assert.Equal(0, Alpha(can.tentacle));
		GameObject.Find("Octopus(Clone)").name = "Octopus";
		Assert.False(stage.addFlames);

		DropLandmine(can);
		Host.Run(1.1f);
		Assert.NotNull(GameObject.Find("Octopus(Clone)"));
		Assert.True(stage.addFlames);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective53));

		// Without hair the tentacle stays in.
		boss.head.hairGO.GetComponent<tk2dSprite>().color = Color.clear;
		Host.Run(can.cooldown + 4);
		Assert.Equal(rest, can.tentacle.transform.localPosition);
	}

	[Fact]
	public void TheOctopusReplacesTheHairHurtsTheBossAndFallsOffBurnt() {
		FishMarketOctopusCanScript can = OpenCan();
		DropLandmine(can);
		Host.Run(can.cooldown + 3.1f);
		GameObject octopus = GameObject.Find("Octopus(Clone)");
		Host.Frame();
		Assert.True(octopus.rigidbody.velocity.y > 0);
		float coins = save.coins;

		Host.Collide(octopus, head);
		Host.Frame();
		FishMarketOctopusHairScript octopusHead = boss.head.GetComponentInChildren<FishMarketOctopusHairScript>();
		Assert.Equal(0, Alpha(boss.head.hairGO));
		Assert.Equal(coins + 10, save.coins);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective17));
		Assert.Equal(Color.red, octopusHead.GetComponent<tk2dSprite>().color);
		Assert.Equal(octopusHead.transform, GameObject.Find("Fire(Clone)").transform.parent);

		Host.Run(10);
		Assert.Equal(1, Alpha(boss.head.hairGO));
		Assert.Null(octopusHead.transform.parent);
	}

	// Items by the right (and left) hand whose fish the boss throws at the screen; clicked back, it
	// returns as an urchin.
	private static void BootWithFish(bool iBothHands) {
		Boot();
		FishMarketThrowingScript fish = Make<FishMarketThrowingScript>("Fish", null, typeof(SphereCollider));
		fish.GetComponent<SphereCollider>().radius = 1.5f;
		fish.transform.localScale = Vector3.one * 0.4f;
		fish.screenCrack = Make<FishMarketScreenCrackScript>("Crack", null, typeof(tk2dSprite)).gameObject;
		fish.weaponObj = Make<FishMarketUrchinScript>("Urchin", null, typeof(SphereCollider)).gameObject;
		fish.weaponObj.collider.isTrigger = true;
		GameObject right = Item("Right", 0.25f, fish.gameObject);
		stage.attackObjects = iBothHands ? new[] { right, Item("Left", -0.3f, fish.gameObject) } : new[] { right };
		stage.chanceToUseBothHands = 1;
		save.coins = 100;
		Host.Run(4);
	}

	[Fact]
	public void AThrownFishGrowsCracksTheScreenAndCostsCoins() {
		BootWithFish(false);
		GameObject fish = GameObject.Find("Fish(Clone)");
		Assert.Equal(boss.rightHand.transform, fish.transform.parent);
		Host.Run(1.9f);
		Assert.Null(fish.transform.parent);
		Assert.InRange(fish.transform.localScale.x, 0.5f, 0.9f);

		Host.Run(1);
		Assert.Equal(BossExpression.Laughing, boss.bossExpression);
		GameObject crack = GameObject.Find("Crack(Clone)");
		Assert.Equal(PlayScene.instance.mainCamera.transform, crack.transform.parent);
		Assert.InRange(save.coins, 90, 95);
		Host.Run(4);
		Assert.True(fish == null);

		// The crack fades after its destroyTime.
		Assert.Equal(1, Alpha(crack));
		Host.Run(1);
		Assert.InRange(Alpha(crack), 0.1f, 0.9f);
		Host.Run(1);
		Assert.True(crack == null);
	}

	[Fact]
	public void FishClickedBackInARowReturnAsUrchinsStickingToTheHead() {
		BootWithFish(true);
		FishMarketThrowingScript right = boss.rightHand.GetComponentInChildren<FishMarketThrowingScript>();
		FishMarketThrowingScript left = boss.leftHand.GetComponentInChildren<FishMarketThrowingScript>();
		Host.Run(1.9f);
		Tap(right.transform.position);
		Assert.True(right == null);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective16));
		GameObject urchin = GameObject.Find("Urchin(Clone)");
		Host.Run(0.3f);
		Assert.True(((Vector2)(urchin.transform.position - boss.head.transform.position)).magnitude < 0.3f);
		Host.Collide(urchin, head);
		Assert.Equal(boss.head.transform, urchin.transform.parent);

		Host.Run(1.2f);
		Tap(left.transform.position);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective18));
		Assert.Equal(100, save.coins);
		Host.Run(6.5f);
		Assert.True(urchin != null);
		Host.Run(0.5f);
		Assert.True(urchin == null);
	}
}
