/*
 * Drives the Fish Market stage through whole frames on the test host and checks its hazards end to
 * end: the boss throwing stall items, tapped-back fish coming back as urchins, the coffee stand,
 * the crate and the octopus can. Every test calls Boot first, because Boot loads the stage and
 * fills the static fields that the helpers and assertions read. Time moves only through Host.Frame
 * and Host.Run. Each wait is therefore picked to land inside a timed window of the stage scripts,
 * and contacts are fed in by hand through Host.Collide.
 */
using UnityEngine;
using Xunit;

public class FishMarketTests : System.IDisposable {
	/// <summary>
	/// Set by Boot and read by every test and helper. They hold the previous boot's objects until
	/// Boot runs again.
	/// </summary>
	private static FishMarketStageScript stage;
	private static BossScript boss;
	private static GameObject head;
	private static PlayerInfo save;

	// The Fish Market loaded on an iWidth x iHeight screen. Contacts are
	// not detected and no floor would hold the boss, so no gravity.
	private static void Boot(int iWidth = 960, int iHeight = 640) {
		TestPlayScene.StartPlayScene(iWidth, iHeight);
		Physics.gravity = Vector3.zero;
		PlayScene.instance.LoadStage(StageID.FishMarket);
		// Loading spans several frames. The extra frame after it gives the loaded objects their
		// first update before their components are read.
		while (PlayScene.instance.IsStageLoading()) {
			Host.Frame();
		}
		Host.Frame();
		stage = PlayScene.instance.GetCurrentStage().GetComponent<FishMarketStageScript>();
		boss = PlayScene.instance.GetBoss();
		head = boss.head.gameObject;
		save = GameModel.instance.playerInfo;
	}

	public void Dispose() {
		// xUnit calls this after each test on its own instance. Any log line starting with Error
		// fails the test even when every assert passed.
		Assert.DoesNotContain(Host.Logs, iLog => iLog.StartsWith("Error"));
	}

	/// <summary>
	/// GameObject.Find also takes a hierarchy path such as Crate/openState. An item hidden from the
	/// stall reads 0 and a shown one reads 1.
	/// </summary>
	private static float Alpha(string iName) {
		return GameObject.Find(iName).GetComponent<tk2dSprite>().color.a;
	}

	/// <summary>
	/// A swipe that starts and ends on one point, which the touch code treats as a tap.
	/// </summary>
	private static void Tap(Vector3 iPosition) {
		TestPlayScene.Swipe(iPosition, iPosition);
	}

	private static ObjectiveState State(ObjectiveID iObjectiveID) {
		return GameModel.instance.GetObjectiveInfo(iObjectiveID).objectiveState;
	}

	// Frames until the boss throws a fish (his attacks come 20 to 40 s apart).
	private static GameObject RunUntilThrown() {
		// At the default 1/30 s frame, 45 * 30 frames is 45 s, just past the 40 s longest gap.
		// Returns null if nothing was thrown, and the caller's next member access then throws.
		for (int i = 0; i < 45 * 30 && GameObject.Find("ThrownFish(Clone)") == null; i++) {
			Host.Frame();
		}
		return GameObject.Find("ThrownFish(Clone)");
	}

	[Fact]
	public void TheBossThrowsTheItemInHisHandsReachAndItIsBackAfterItsCooldown() {
		// On a 4:3 screen, Start moves the stage and its backgrounds.
		Boot(1024, 768);
		Assert.Equal(4.5f, GameObject.Find("bg3").transform.localScale.y);
		// Its crate, placed for iPad, lies in the main camera's view.
		Vector3 crate = PlayScene.instance.mainCamera.WorldToScreenPoint(GameObject.Find("Crate").transform.position);
		Assert.InRange(crate.x, 0, Screen.width);
		Assert.InRange(crate.y, 0, Screen.height);
		// Checked before the second Boot, so an error from the 4:3 load fails against that setup.
		Assert.DoesNotContain(Host.Logs, iLog => iLog.StartsWith("Error"));

		// Reboots on the default 960x640 screen, which is 3:2.
		Boot();
		// Right after the throw starts, the fish is still a child of the right hand.
		Assert.Equal(boss.rightHand.transform, RunUntilThrown().transform.parent);
		// The item taken is hidden on the stall while the other two stay shown.
		Assert.Equal(new[] { 1f, 0f, 1f }, new[] { Alpha("FishItem1"), Alpha("FishItem2"), Alpha("FishItem3") });
		// 20 s covers the item's cooldown, after which it shows again.
		Host.Run(20);
		Assert.Equal(1, Alpha("FishItem2"));
	}

	[Fact]
	public void AThrownFishFliesGrowingCracksTheScreenAndCostsCoins() {
		Boot();
		// Read before the hit, so the loss is measured against it.
		float coins = save.coins;
		GameObject fish = RunUntilThrown();
		// By 2.5 s the fish has left the hand (parent null) and has grown to a scale between 0.6
		// and 0.8.
		Host.Run(2.5f);
		Assert.Null(fish.transform.parent);
		Assert.InRange(fish.transform.localScale.x, 0.6f, 0.8f);

		// 0.6 s later it has hit the screen. The boss laughs, a crack is parented to the camera so
		// it stays put in view, and between 5 and 10 coins are taken.
		Host.Run(0.6f);
		Assert.Equal(BossExpression.Laughing, boss.bossExpression);
		GameObject crack = GameObject.Find("ScreenCrack(Clone)");
		Assert.Equal(PlayScene.instance.mainCamera.transform, crack.transform.parent);
		Assert.InRange(save.coins, coins - 10, coins - 5);
		Host.Run(4);
		// Unity's overloaded == reports a destroyed object as null. Assert.Null would look at the
		// C# reference and fail.
		Assert.True(fish == null);
		// Gone, it no longer hears of the boss's death and waking.
		Assert.DoesNotContain(BossScript.bossDeathDelegate.GetInvocationList(), iHandler => iHandler.Target is FishMarketThrowingScript);
		Assert.DoesNotContain(BossScript.bossWokeUpDelegate.GetInvocationList(), iHandler => iHandler.Target is FishMarketThrowingScript);

		// The crack fades after its destroyTime.
		Assert.Equal(1, crack.GetComponent<tk2dSprite>().color.a);
		// Alpha is 1 before the fade. 1.4 s later it is mid-fade, with a 0.3 to 0.7 window to
		// allow for frame rounding, and 0.7 s after that the crack is destroyed.
		Host.Run(1.4f);
		Assert.InRange(crack.GetComponent<tk2dSprite>().color.a, 0.3f, 0.7f);
		Host.Run(0.7f);
		Assert.True(crack == null);
	}

	[Fact]
	public void FishTappedBackInARowReturnAsUrchinsStickingToTheHead() {
		Boot();
		// Both hands throw by chance when both reach an item: made sure of here.
		stage.chanceToUseBothHands = 1;
		RunUntilThrown();
		// Half a second after the throw, each hand holds a fish with a FishMarketThrowingScript
		// under it.
		Host.Run(0.5f);
		FishMarketThrowingScript right = boss.rightHand.GetComponentInChildren<FishMarketThrowingScript>();
		FishMarketThrowingScript left = boss.leftHand.GetComponentInChildren<FishMarketThrowingScript>();
		// Taken before the taps; the check at the end shows that tapping fish back costs nothing.
		float coins = save.coins;
		Host.Run(1.6f);
		// The tap destroys the fish at once and completes Objective16.
		Tap(right.transform.position);
		Assert.True(right == null);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective16));
		GameObject urchin = GameObject.Find("Urchin(Clone)");
		Host.Run(0.3f);
		// The cast to Vector2 drops z, so only the on-screen distance to the head must be under
		// 0.3.
		Assert.True(((Vector2)(urchin.transform.position - head.transform.position)).magnitude < 0.3f);
		// Contacts are not detected in these tests, so the hit on the head is fed in to make the
		// urchin stick.
		Host.Collide(urchin, head);
		Assert.Equal(head.transform, urchin.transform.parent);
		// Renamed so the later Find for Urchin(Clone) returns the second urchin and not this one.
		urchin.name = "Stuck";

		// The left one waits for the right hand's wave to end.
		Host.Run(1.2f);
		// A second fish tapped back in a row completes Objective18.
		Tap(left.transform.position);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective18));
		Assert.Equal(coins, save.coins);
		// This one misses the head and is gone.
		GameObject missed = GameObject.Find("Urchin(Clone)");
		// After 6.5 s the stuck urchin remains and the missed one is gone. 0.3 s later the stuck
		// one goes too.
		Host.Run(6.5f);
		Assert.True(urchin != null && missed == null);
		Host.Run(0.3f);
		Assert.True(urchin == null);
	}

	[Fact]
	public void ASwipedCoffeeCupBreaksOnTheBossAndTheStandIsBackAfterTheCooldown() {
		Boot();
		GameObject stand = GameObject.Find("CoffeeStand");
		Vector3 place = stand.transform.position;
		float coins = save.coins;
		// A short swipe of (0.3, 0.3) from the stand sends the stand off screen at once and spawns
		// a cup.
		TestPlayScene.Swipe(place, place + new Vector3(0.3f, 0.3f, 0));
		GameObject cup = GameObject.Find("CoffeeCup(Clone)");
		Assert.Equal(GHConst.POS_OFF_SCREEN, stand.transform.position);
		Host.Frame();
		// The velocity is set by the next frame. A speed of 5 along the swipe's 45° direction
		// gives x = 5/√2 ≈ 3.536, checked to 3 decimals.
		Assert.Equal(5 / Mathf.Sqrt(2), cup.rigidbody.velocity.x, 3);

		Host.Collide(cup, head);
		// Both contacts are given. The checks after them find 20 hit points taken in all, the cup
		// gone, a shard under the stage and 5 coins paid.
		Host.Collide(cup, boss.body.gameObject);
		Host.Frame();
		Assert.True(cup == null);
		Assert.Equal(stage.transform, GameObject.Find("CoffeeCupShard(Clone)").transform.parent);
		Assert.Equal(GameModel.instance.serverVars.boosDefaultHP - 20, boss.hitPoints);
		Assert.Equal(coins + 5, save.coins);
		// After the 10 s cooldown the stand is back exactly where it was.
		Host.Run(10);
		Assert.Equal(place, stand.transform.position);
	}

	// Up to 40 taps, until the crate throws its fish.
	private static GameObject TapUntilThrown(Vector3 iCratePosition) {
		// Each tap toggles the crate. The loop stops at the first tap that spawns a fish, or after
		// 40 taps. The frame after it lets the fish get moving before its velocity is read, and
		// the result is null if no fish came.
		for (int i = 0; i < 40 && GameObject.Find("CrateFish(Clone)") == null; i++) {
			Tap(iCratePosition);
		}
		Host.Frame();
		return GameObject.Find("CrateFish(Clone)");
	}

	[Fact]
	public void TheCrateTogglesOnTapsAndAtMostEvery20sThrowsItsFishAtTheHead() {
		Boot();
		// By the left edge of a 3:2 screen.
		Vector3 crate = GameObject.Find("Crate").transform.position;
		Assert.Equal(new Vector3(0.15f - 1.5f, -0.56f, 0), crate);
		Tap(crate);
		// The first tap opens the crate (open alpha 1, closed alpha 0); the second closes it
		// again.
		Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("Crate/openState"), Alpha("Crate/closedState") });
		Tap(crate);
		Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("Crate/openState"), Alpha("Crate/closedState") });

		// The fish leaves the crate parented to the stage, heading up and right toward the head.
		GameObject fish = TapUntilThrown(crate);
		Assert.Equal(stage.transform, fish.transform.parent);
		Assert.True(fish.rigidbody.velocity.x > 0 && fish.rigidbody.velocity.y > 0);
		// Renamed so that the next TapUntilThrown does not find this fish and stop at once.
		fish.name = "Thrown";
		// Within 20 s of a throw, even 40 taps throw nothing. After 20 s, taps throw again.
		Assert.Null(TapUntilThrown(crate));
		Host.Run(20);
		Assert.NotNull(TapUntilThrown(crate));
	}

	[Fact]
	public void TheCansTentacleLaunchesAnOctopusOntoTheHeadAndALandmineAFlamingOne() {
		Boot();
		GameObject can = GameObject.Find("OctopusCan"), tentacle = GameObject.Find("OctopusCan/tentacle");
		// The tap opens the can: the closed sprite hides and the opened one shows.
		Tap(can.transform.position);
		Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("OctopusCan/closedCan"), Alpha("OctopusCan/openedCan") });
		Vector3 rest = tentacle.transform.localPosition;
		// After the wait, written as 15 + 1 seconds, the tentacle has risen above its rest
		// position.
		Host.Run(15 + 1);
		Assert.True(tentacle.transform.localPosition.y > rest.y);
		// The tentacle hitting the head hides it and launches an octopus. That first octopus is
		// renamed so a later Find gets the second one, and it is not flaming.
		Host.Collide(tentacle, head);
		Assert.Equal(0, Alpha("OctopusCan/tentacle"));
		GameObject.Find("Octopus(Clone)").name = "First";
		Assert.False(stage.addFlames);

		// A landmine (no prefab of its own here) falls in while the tentacle is out.
		WeaponScript landmine = new GameObject("Landmine", typeof(SphereCollider)).AddComponent<WeaponScript>();
		landmine.weaponID = WeaponID.Landmine;
		landmine.transform.position = can.transform.position + Vector3.up * 0.2f;
		// The landmine touching the can is fed in. 1.1 s later addFlames is set, Objective53 is
		// completed and a new octopus is on its way up.
		Host.Collide(landmine.gameObject, can);
		Host.Run(1.1f);
		Assert.True(stage.addFlames);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective53));
		GameObject octopus = GameObject.Find("Octopus(Clone)");
		Host.Frame();
		Assert.True(octopus.rigidbody.velocity.y > 0);

		float coins = save.coins;
		// The flaming octopus on the head hides the hair, pays 10 coins and completes Objective17.
		// It sits there as a hat tinted with its cooked colour and carrying three particle
		// systems.
		Host.Collide(octopus, head);
		Host.Frame();
		FishMarketOctopusHairScript hat = head.GetComponentInChildren<FishMarketOctopusHairScript>();
		Assert.Equal(0, boss.head.hairGO.GetComponent<tk2dSprite>().color.a);
		Assert.Equal(coins + 10, save.coins);
		Assert.Equal(ObjectiveState.Completed, State(ObjectiveID.Objective17));
		Assert.Equal(hat.cooked, hat.GetComponent<tk2dSprite>().color);
		Assert.Equal(3, hat.GetComponentsInChildren<ParticleSystem>().Length);
		// 10 s later the hair shows again and the hat is detached from the head.
		Host.Run(10);
		Assert.Equal(1, boss.head.hairGO.GetComponent<tk2dSprite>().color.a);
		Assert.Null(hat.transform.parent);
	}
}
