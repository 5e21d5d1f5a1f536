/*
 * Checks weapons launched by a touch in the play scene: Thor's hammer, the Viking sword, tiny
 * spiders, the tube man and the test rope, plus the FastFood stage's food, ice cube and mouse.
 * Boot turns gravity off on every boss rigidbody and stops it, and several tests also zero
 * Physics.gravity, so bodies stay put while contacts are fed by hand through Host.Collide and
 * Host.Stay. Each launch selects a weapon, taps at AT and finds the spawned clone by name. Boss
 * hit points start at 200 and each hit here takes 10. Dispose clears the static rated-R flag and
 * fails the test on any logged error.
 */
using System;
using UnityEngine;
using Xunit;

public class TappedWeaponTests : IDisposable {
	/// <summary>
	/// Launch point for every tapped weapon, 0.8 right of the origin.
	/// </summary>
	static readonly Vector3 AT = new Vector3(0.8f, 0, 0);

	// No test logs an error.
	public void Dispose() {
		// One test sets the static isRatedR flag; it is cleared here so the next test starts
		// without it.
		GameModel.isRatedR = false;
		Assert.DoesNotContain(Host.Logs, iLog => iLog.StartsWith("Error"));
	}

	// The play scene with its boss; the floor would hold the boss up (contacts are the host's part).
	static BossScript Boot() {
		BossScript boss = TestPlayScene.Boot().GetBoss();
		foreach (Rigidbody part in boss.GetComponentsInChildren<Rigidbody>()) {
			part.useGravity = false;
			part.velocity = Vector3.zero;
		}
		return boss;
	}

	static GameObject Tap(Vector3 iAt, string iCreated) {
		// Presses and releases at one point, then returns the named clone. Callers that don't need
		// the object pass null.
		TestPlayScene.Touch(iAt, true);
		TestPlayScene.Touch(iAt, false);
		return GameObject.Find(iCreated + "(Clone)");
	}

	static GameObject Launch(WeaponID iWeaponID) {
		PlayScene.instance.SelectWeapon(iWeaponID);
		// The clone is found by the WeaponID's enum name, so that name must match the spawned
		// prefab's.
		return Tap(AT, iWeaponID.ToString());
	}

	static GameObject Floor() {
		// The stage's BottomWall stands in as the floor in Host.Collide calls.
		return PlayScene.instance.GetCurrentStage().transform.Find("BottomWall").gameObject;
	}

	[Fact]
	public void ThorsHammerDropsParksSpinsWhenDraggedHomesOnAFastReleaseAndIsThrownOut() {
		BossScript boss = Boot();
		GameObject hammer = Launch(WeaponID.ThorsHammer);
		Rigidbody body = hammer.rigidbody;
		// One frame after launch the hammer is at y 0.8 with mass 10000. It falls until it passes
		// the stage floor, and the floor contact then parks it as kinematic.
		Host.Frame();
		Assert.Equal(0.8f, hammer.transform.position.y, 3);
		Assert.Equal(10000, body.mass);
		while (hammer.transform.position.y > PlayScene.instance.getStageFloorY()) {
			Host.Frame();
		}
		Host.Collide(hammer, Floor());
		Assert.True(body.isKinematic);

		// Grabbed once the launch lets go of it; it spins up after a second of dragging.
		Host.Run(0.5f);
		Vector3 at = hammer.transform.position;
		// Sixty touch moves of 0.01 up each. From the third move on the velocity stays at 0.3 up,
		// and by the end the hammer spins at −50.
		for (int i = 0; i < 60; i++) {
			TestPlayScene.Touch(at += Vector3.up * 0.01f, true);
			// A steady drag gives a steady velocity (after the first move onto the finger).
			Assert.True(i < 2 || Mathf.Abs(body.velocity.y - 0.3f) < 1e-3f);
		}
		Assert.Equal(-50, body.angularVelocity.z, 3);
		// Releasing after the drag sends it left faster than 2.
		TestPlayScene.Touch(at, false);
		Host.Frame();
		Assert.True(body.velocity.x < -2);

		// Hitting the boss body costs 10 hit points and removes the hammer's box colliders; the
		// hammer is destroyed 2 seconds later.
		Host.Collide(hammer, boss.body.gameObject);
		Host.Frame();
		Assert.Equal(190, boss.hitPoints);
		Assert.Empty(hammer.GetComponentsInChildren<BoxCollider>());
		Host.Run(2f);
		Assert.True(hammer == null);
	}

	[Fact]
	public void OnlyTheDraggedHammerHitsOncePerDelayAndASlowReleaseSettlesWithoutHoming() {
		BossScript boss = Boot();
		// Nothing falls: the floor would hold the hammer.
		Physics.gravity = Vector3.zero;
		GameObject hammer = Launch(WeaponID.ThorsHammer);
		GameObject head = hammer.transform.Find("HammerHead").gameObject, body = boss.body.gameObject;
		Host.Frame();
		Host.Collide(hammer, Floor());
		Host.Run(0.5f);
		Vector3 at = hammer.transform.position;
		// Touching and then moving 0.1 left drags the hammer. Two head hits in the same frame cost
		// only 10, and the next hit needs half a second to pass.
		TestPlayScene.Touch(at, true);
		TestPlayScene.Touch(at + Vector3.left * 0.1f, true);
		Host.Collide(head, body);
		Host.Collide(head, body);
		Assert.Equal(190, boss.hitPoints);
		Host.Run(0.5f);
		TestPlayScene.Touch(at, true);
		Host.Collide(head, body);
		Assert.Equal(180, boss.hitPoints);

		// The release comes with no move since the last touch, so the hammer doesn't home.
		// Rotation is unfrozen, and 1.1 seconds after landing a head hit does nothing and the
		// hammer is kinematic again.
		TestPlayScene.Touch(at, false);
		Assert.False(hammer.rigidbody.freezeRotation);
		Host.Collide(hammer, Floor());
		Host.Run(1.1f);
		Host.Collide(head, body);
		Assert.Equal(180, boss.hitPoints);
		Assert.True(hammer.rigidbody.isKinematic);
	}

	[Fact]
	public void TheVikingSwordFliesAtTheBodyPinsOnABladeHitBleedsAndCutsTheHeadOffInRatedR() {
		BossScript boss = Boot();
		// The floor would hold the sword.
		Physics.gravity = Vector3.zero;
		GameObject sword = Launch(WeaponID.VikingSword);
		Host.Run(0.5f);
		Vector3 at = sword.transform.position;
		// Tapping the sword sends it straight at the boss body, within 3 degrees.
		TestPlayScene.Touch(at, true);
		TestPlayScene.Touch(at, false);
		Host.Frame();
		Assert.InRange(Vector3.Angle(sword.rigidbody.velocity, boss.body.transform.position - sword.transform.position), 0, 3);

		GameObject blade = sword.transform.Find("Blade").gameObject;
		// Six fast blade hits a second apart each pin the sword to the body with a FixedJoint: 200
		// − 6 × 10 = 140, and the blood sprite shows SwordBlood2.
		for (int i = 0; i < 6; i++) {
			Host.Collide(blade, boss.body.gameObject, Vector3.left * 20, at);
			Assert.Equal(boss.body.rigidbody, sword.GetComponent<FixedJoint>().connectedBody);
			Host.Run(1f);
		}
		Assert.Equal(140, boss.hitPoints);
		tk2dSprite blood = sword.transform.Find("Blood").GetComponent<tk2dSprite>();
		Assert.Equal(blood.GetSpriteIdByName("SwordBlood2"), blood.spriteId);

		// In rated R a killing blade hit leaves the head with no joint.
		GameModel.isRatedR = true;
		boss.hitPoints = 10;
		Host.Collide(blade, boss.body.gameObject, Vector3.left * 20, at);
		Assert.True(boss.IsBossDead());
		Assert.Null(boss.head.GetComponent<Joint>());
		// Once gone, it no longer hears of boss deaths.
		UnityEngine.Object.Destroy(sword);
		Host.Frame();
		// Handlers are matched by the type of their target, so any remaining sword handler fails
		// this.
		Assert.DoesNotContain(BossScript.bossDeathDelegate.GetInvocationList(), iHandler => iHandler.Target is VikingSwordWeaponScript);
	}

	[Fact]
	public void OnlyAFastBladeHitPinsTheSwordAndItsHandleNeverCuts() {
		BossScript boss = Boot();
		Transform sword = Launch(WeaponID.VikingSword).transform;
		Host.Frame();
		// A blade hit at speed 0.9 is too slow and the NoCut piece never cuts, so neither costs
		// hit points or pins.
		Host.Collide(sword.Find("Blade").gameObject, boss.body.gameObject, Vector3.left * 0.9f, AT);
		Host.Collide(sword.Find("NoCut").gameObject, boss.body.gameObject, Vector3.left * 20, AT);
		Assert.Equal(200, boss.hitPoints);
		Assert.Null(sword.GetComponent<FixedJoint>());
		Host.Run(1f);
		// A fast hit on the sword's own object a second later costs 10 but still doesn't pin.
		Host.Collide(sword.gameObject, boss.body.gameObject, Vector3.left * 20, AT);
		Assert.Equal(190, boss.hitPoints);
		Assert.Null(sword.GetComponent<FixedJoint>());
	}

	[Fact]
	public void TheSpiderWebFollowsTheTouchItsSpiderHomesClingsBitesAndLetsGo() {
		BossScript boss = Boot();
		PlayScene.instance.SelectWeapon(WeaponID.TinySpider);
		Transform manager = GameObject.Find("TinySpiderManager(Clone)").transform;
		// While the touch is held, the web manager follows the finger at z −0.54; release sends it
		// off screen.
		TestPlayScene.Touch(AT, true);
		TestPlayScene.Touch(AT + Vector3.up * 0.1f, true);
		Assert.True(manager.position == new Vector3(0.8f, 0.1f, -0.54f));
		// The web pulses and each spider crawls off its start.
		Assert.NotEqual(Vector3.one, manager.Find("spiderWeb/webImage").localScale);
		Assert.All(new[] { "spider1", "spider2", "spider3" }, iSpider => Assert.NotEqual(Vector3.zero, manager.Find(iSpider).localPosition));
		TestPlayScene.Touch(AT, false);
		Assert.Equal(GHConst.POS_OFF_SCREEN, manager.position);

		GameObject spider = GameObject.Find("TinySpider(Clone)");
		// Half a second after release the spider moves left. Touching the head costs 10 at once
		// and it clings, kinematic and parented to a body part, biting for 10 more after 1.1
		// seconds.
		Host.Run(0.5f);
		Assert.True(spider.rigidbody.velocity.x < -0.4f);
		Host.Collide(spider, boss.head.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Assert.True(spider.rigidbody.isKinematic);
		Assert.NotNull(spider.transform.parent.GetComponent<BodyPart>());
		Host.Run(1.1f);
		Assert.Equal(180, boss.hitPoints);

		// After 9 more seconds it lets go, stops doing damage and moves right.
		Host.Run(9f);
		Assert.Null(spider.transform.parent);
		Assert.False(spider.rigidbody.isKinematic);
		float hitPoints = boss.hitPoints;
		Host.Run(2f);
		Assert.Equal(hitPoints, boss.hitPoints);
		Assert.True(spider.rigidbody.velocity.x > 0);
	}

	[Fact]
	public void TheTubeMansArmsFlailAttackTheHeadAndPushAndHurtOnTheirCooldown() {
		BossScript boss = Boot();
		// The tube man stands on the floor.
		Physics.gravity = Vector3.zero;
		TubeManWeaponScript tubeMan = Launch(WeaponID.TubeMan).GetComponent<TubeManWeaponScript>();
		Rigidbody arm = tubeMan.rightArm.rigidbody;
		// At 2 seconds the arm moves straight up. Between 5.2 and 6.2 seconds its change in
		// velocity points from the tube man toward the head.
		Host.Run(2f);
		Assert.InRange(Vector3.Angle(arm.velocity, Vector3.up), 0, 3);
		Host.Run(3.2f);
		Vector3 before = arm.velocity;
		Host.Run(1f);
		Assert.InRange(Vector3.Angle(arm.velocity - before, boss.head.transform.position - tubeMan.transform.position), 0, 3);

		// Collide and then Stay in one frame cost a single hit. The next frame pushes the head
		// faster than 1, and a Stay after 0.5 seconds hurts again.
		Host.Collide(tubeMan.leftArm, boss.head.gameObject);
		Host.Stay(tubeMan.leftArm, boss.head.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Host.Frame();
		Assert.True(boss.head.rigidbody.velocity.magnitude > 1);
		Host.Run(0.5f);
		Host.Stay(tubeMan.leftArm, boss.head.gameObject);
		Assert.Equal(180, boss.hitPoints);

		// The arm's kill is the tube man's.
		WeaponID killer = WeaponID.None;
		// The handler added here is never removed; it records the weapon id of the next boss
		// death.
		BossScript.bossDeathDelegate += (iDramatic, iBossID, iWeaponID, iBodyPart) => killer = iWeaponID;
		boss.hitPoints = 10;
		Host.Collide(tubeMan.rightArm, boss.head.gameObject);
		Assert.Equal(WeaponID.TubeMan, killer);
	}

	[Fact]
	public void FoodFromTheMenuFattensTheBossAfterItsFirstHalfSecond() {
		BossScript boss = TestPlayScene.Boot(StageID.FastFood).GetBoss();
		// Tapping the menu spawns food. A head hit at 0.45 seconds does nothing; one at 0.55
		// destroys the food with an effect, scales the body to 1.1 and makes the boss chew.
		GameObject food = Tap(GameObject.Find("Menu").transform.position, "FastFoodFood");
		Host.Run(0.45f);
		Host.Collide(food, boss.head.gameObject);
		Assert.Equal(Vector3.one, boss.body.transform.localScale);
		Host.Run(0.1f);
		Host.Collide(food, boss.head.gameObject);
		Host.Frame();
		Assert.True(food == null);
		Assert.NotNull(GameObject.Find("FastFoodDestroyEffect(Clone)"));
		Assert.Equal(1.1f, boss.body.transform.localScale.x, 3);
		Assert.Equal(BossExpression.Chewing, boss.bossExpression);
	}

	[Fact]
	public void AnIceCubeFromTheFountainLandsThenSpinsTheBossForObjective15() {
		BossScript boss = TestPlayScene.Boot(StageID.FastFood).GetBoss();
		// The floor would hold the boss up (contacts are the host's part).
		Physics.gravity = Vector3.zero;
		// Tapping the fountain makes the cube. Before it touches the floor it does nothing to the
		// boss; 0.5 seconds after landing a hit costs 10, spins and lifts the body and completes
		// Objective15, and the cube is gone 0.6 seconds later.
		Tap(GameObject.Find("SodaFountain").transform.position, null);
		Host.Run(0.5f);
		GameObject ice = GameObject.Find("FastFoodIceCube(Clone)");
		Host.Collide(ice, boss.body.gameObject);
		Host.Frame();
		Assert.Equal(190, boss.hitPoints);
		Assert.Equal(Vector3.zero, boss.body.rigidbody.angularVelocity);

		Host.Collide(ice, Floor());
		Host.Run(0.5f);
		Host.Collide(ice, boss.body.gameObject);
		Host.Frame();
		Assert.Equal(180, boss.hitPoints);
		Assert.True(boss.body.rigidbody.angularVelocity.z > 0);
		Assert.True(boss.body.rigidbody.velocity.y > 0);
		Assert.Equal(ObjectiveState.Completed, GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective15).objectiveState);
		Host.Run(0.6f);
		Assert.True(ice == null);
	}

	[Fact]
	public void AMouseFromTheTileRunsToItsEndAndBackHoppingNearTheBoss() {
		TestPlayScene.Boot(StageID.FastFood);
		Transform tile = GameObject.Find("MouseTile").transform;
		Renderer peek = tile.Find("PeekingMouse").renderer;
		Tap(tile.position, null);
		// Waits up to 450 frames for the peek before the tap that releases the mouse.
		for (int i = 0; i < 450 && !peek.enabled; i++) {
			Host.Frame();
		}
		Transform mouse = Tap(tile.position, "FastFoodMouse").transform;
		float maxX = -9, maxY = -9;
		// Over 100 frames the mouse runs right to x 1.2 and back to between −0.7 and −0.5. It
		// reaches y 0 at most and stays at y −0.4 whenever it is past x 0.7.
		for (int i = 0; i < 100; i++) {
			Host.Frame();
			maxX = Mathf.Max(maxX, mouse.position.x);
			maxY = Mathf.Max(maxY, mouse.position.y);
			if (mouse.position.x > 0.7f) {
				Assert.Equal(-0.4f, mouse.position.y, 3);
			}
		}
		Assert.Equal(1.2f, maxX, 3);
		Assert.Equal(0, maxY, 3);
		Assert.InRange(mouse.position.x, -0.7f, -0.5f);
		// The mouse is destroyed within 7 more seconds.
		Host.Run(7f);
		Assert.True(mouse == null);
	}

	[Fact]
	public void TheTestRopesLineFollowsItsRopeSections() {
		Boot();
		TestRopeWeaponScript rope = Launch(WeaponID.TestRope).GetComponent<TestRopeWeaponScript>();
		LineRenderer line = rope.GetComponent<LineRenderer>();
		// After half a second the line's points match the sections. After Frame(0.01) the first
		// section has moved but the line's first point has not.
		Host.Run(0.5f);
		Assert.Equal(rope.ropeSections[1].transform.position, line.GetPosition(1));
		Vector3 first = rope.ropeSections[0].transform.position;
		Assert.Equal(first, line.GetPosition(0));
		Host.Frame(0.01f);
		Assert.Equal(first, line.GetPosition(0));
		Assert.NotEqual(first, rope.ropeSections[0].transform.position);
	}
}
