using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class Weapon2Tests : IDisposable {
	static readonly Vector3 AT = new Vector3(0.8f, 0, 0);

	public void Dispose() {
		GameModel.isRatedR = false;
	}

	// The loaded prefab asset, for the values the inspector would set.
	static GameObject Asset(string iName) {
		return Resources.Load("Weapons/" + iName) as GameObject;
	}

	// Points the script's GameObject and Transform fields at its children of those names, as the inspector would.
	static void Link(Component iScript) {
		foreach (FieldInfo field in iScript.GetType().GetFields()) {
			Transform child = iScript.GetComponentsInChildren<Transform>(true).FirstOrDefault(iChild => iChild.name == field.Name);
			if (child != null) {
				field.SetValue(iScript, field.FieldType == typeof(Transform) ? child : (object)child.gameObject);
			}
		}
	}

	// The play scene with its boss; the floor holds the boss up (contacts are the host's part).
	static BossScript Boot() {
		BossScript boss = TestPlayScene.Boot().GetBoss();
		foreach (Rigidbody part in boss.GetComponentsInChildren<Rigidbody>()) {
			part.useGravity = false;
			part.velocity = Vector3.zero;
		}
		return boss;
	}

	static GameObject Tap(string iName, Vector3 iAt) {
		TestPlayScene.Touch(iAt, true);
		TestPlayScene.Touch(iAt, false);
		return GameObject.Find(iName + "(Clone)");
	}

	static GameObject Launch(WeaponID iWeaponID) {
		PlayScene.instance.SelectWeapon(iWeaponID);
		return Tap(iWeaponID.ToString(), AT);
	}

	// A stage object placed as the scene would, with a collider to be touched.
	static T Place<T>(Vector3 iAt) where T : Component {
		GameObject placed = new GameObject(typeof(T).Name, typeof(BoxCollider));
		placed.transform.position = iAt;
		return placed.AddComponent<T>();
	}

	static GameObject Wall() {
		GameObject wall = new GameObject("Floor", typeof(BoxCollider));
		wall.tag = GHConst.TAG_WALL;
		return wall;
	}

	[Fact]
	public void ThorsHammerDropsParksSpinsWhileDraggedHomesOnAFastReleaseAndIsThrownOut() {
		BossScript boss = Boot();
		Asset("ThorsHammer").rigidbody.mass = 15;
		GameObject hammer = Launch(WeaponID.ThorsHammer);
		Rigidbody body = hammer.rigidbody;
		Host.Frame();
		Assert.Equal(0.8f, hammer.transform.position.y, 3);
		Assert.Equal(10000, body.mass);
		while (hammer.transform.position.y > PlayScene.instance.getStageFloorY()) {
			Host.Frame();
		}
		Host.Collide(hammer, Wall());
		Assert.True(body.isKinematic);
		Assert.Equal(15, body.mass);

		// Grabbed once the launch lets go of it; it spins up after a second of dragging.
		Host.Run(0.5f);
		Vector3 at = hammer.transform.position;
		for (int i = 0; i < 60; i++) {
			TestPlayScene.Touch(at += Vector3.up * 0.01f, true);
		}
		Assert.Equal(-50, body.angularVelocity.z, 3);
		TestPlayScene.Touch(at, false);
		Host.Frame();
		Assert.True(body.velocity.x < -2);
		Assert.True(body.freezeRotation);

		Host.Collide(hammer, boss.body.gameObject);
		Host.Frame();
		Assert.Equal(190, boss.hitPoints);
		Assert.Empty(hammer.GetComponentsInChildren<BoxCollider>());
		Host.Run(2f);
		Assert.True(hammer == null);
	}

	[Fact]
	public void TheDraggedHammerHitsWithItsHeadOncePerDelayAndASlowReleaseSettlesWithoutHoming() {
		BossScript boss = Boot();
		// Nothing falls: the floor would hold the hammer.
		Physics.gravity = Vector3.zero;
		Asset("ThorsHammer").GetComponent<ThorsHammerWeaponScript>().triggerDelay = new float[] {0.2f, 0.2f};
		Asset("ThorsHammer").transform.Find("HammerHead").collider.isTrigger = true;
		GameObject hammer = Launch(WeaponID.ThorsHammer);
		GameObject head = hammer.transform.Find("HammerHead").gameObject;
		Host.Frame();
		Host.Collide(hammer, Wall());
		Host.Run(0.5f);
		Vector3 at = hammer.transform.position;
		TestPlayScene.Touch(at, true);
		TestPlayScene.Touch(at + Vector3.left * 0.1f, true);
		Host.Collide(head, boss.body.gameObject);
		Host.Collide(head, boss.body.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Host.Run(0.2f);
		TestPlayScene.Touch(at, true);
		Host.Collide(head, boss.body.gameObject);
		Assert.Equal(180, boss.hitPoints);

		TestPlayScene.Touch(at, false);
		Assert.False(hammer.rigidbody.freezeRotation);
		Host.Collide(hammer, Wall());
		Host.Run(1.1f);
		Host.Collide(head, boss.body.gameObject);
		Assert.Equal(180, boss.hitPoints);
		Assert.True(hammer.rigidbody.isKinematic);
	}

	[Fact]
	public void TheVikingSwordIsThrownAtTheBodyPinsOnABladeHitGetsBloodierAndCutsTheHeadOffInRatedR() {
		BossScript boss = Boot();
		Physics.gravity = Vector3.zero;
		Asset("VikingSword").GetComponent<HeroSwordWeaponScript>().bloodPrefab = Asset("VikingSwordBlood");
		GameObject sword = Launch(WeaponID.VikingSword);
		Host.Run(0.5f);
		Vector3 at = sword.transform.position;
		TestPlayScene.Touch(at, true);
		Assert.Equal(BossExpression.Surprised, boss.bossExpression);
		TestPlayScene.Touch(at, false);
		Host.Frame();
		Assert.InRange(Vector3.Angle(sword.rigidbody.velocity, boss.body.transform.position - sword.transform.position), 0, 3);

		GameObject blade = sword.transform.Find("Blade").gameObject;
		for (int i = 0; i < 6; i++) {
			Host.Collide(blade, boss.body.gameObject, Vector3.left * 20, at);
			Assert.Equal(boss.body.rigidbody, sword.GetComponent<FixedJoint>().connectedBody);
			Host.Run(1f);
		}
		Assert.Equal(140, boss.hitPoints);
		tk2dSprite blood = sword.transform.Find("Blood").GetComponent<tk2dSprite>();
		Assert.Equal(blood.GetSpriteIdByName("SwordBlood2"), blood.spriteId);

		GameModel.isRatedR = true;
		boss.hitPoints = 10;
		Host.Collide(blade, boss.body.gameObject, Vector3.left * 20, at);
		Assert.True(boss.IsBossDead());
		Assert.Null(boss.head.GetComponent<Joint>());
	}

	[Fact]
	public void OnlyAFastBladeHitPinsTheSwordAndItsHandleNeverCuts() {
		BossScript boss = Boot();
		Transform sword = Launch(WeaponID.VikingSword).transform;
		Host.Frame();
		Host.Collide(sword.Find("Blade").gameObject, boss.body.gameObject, Vector3.left * 0.9f, AT);
		Host.Collide(sword.Find("NoCut").gameObject, boss.body.gameObject, Vector3.left * 20, AT);
		Assert.Equal(200, boss.hitPoints);
		Assert.Null(sword.GetComponent<FixedJoint>());
		Host.Run(1f);
		Host.Collide(sword.gameObject, boss.body.gameObject, Vector3.left * 20, AT);
		Assert.Equal(190, boss.hitPoints);
		Assert.Null(sword.GetComponent<FixedJoint>());
	}

	[Fact]
	public void TheSpiderWebAndItsSpidersFollowTheTouchAndAreParkedOffScreenOnRelease() {
		Boot();
		TinySpiderWeaponManager asset = Asset("TinySpiderManager").GetComponent<TinySpiderWeaponManager>();
		Link(asset);
		asset.spiderEnd1.localPosition = Vector3.right * 0.2f;
		PlayScene.instance.SelectWeapon(WeaponID.TinySpider);
		TinySpiderWeaponManager manager = GameObject.Find("TinySpiderManager(Clone)").GetComponent<TinySpiderWeaponManager>();
		TestPlayScene.Touch(AT, true);
		TestPlayScene.Touch(AT + Vector3.up * 0.5f, true);
		Assert.InRange(Vector3.Distance(new Vector3(0.8f, 0.5f, -0.54f), manager.transform.position), 0, 0.001f);
		Assert.True(manager.webImage.transform.localScale.x < 1);
		Assert.InRange(manager.spider1.transform.localPosition.x, 0.01f, 0.2f);
		TestPlayScene.Touch(AT, false);
		Assert.Equal(GHConst.POS_OFF_SCREEN, manager.transform.position);
	}

	[Fact]
	public void TheTinySpiderHomesOnAPartClingsAndBitesOnItsCooldownAndLetsGoAfterItsTime() {
		BossScript boss = Boot();
		GameObject spider = Launch(WeaponID.TinySpider);
		Host.Run(1f);
		Assert.True(spider.rigidbody.velocity.x < -0.4f);
		Host.Collide(spider, boss.head.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Assert.True(spider.rigidbody.isKinematic);
		Assert.NotNull(spider.transform.parent.GetComponent<BodyPart>());
		Assert.True(boss.head.GetBodyPartSprite().color.r < 1);
		Host.Run(1.1f);
		Assert.Equal(180, boss.hitPoints);

		Host.Run(9f);
		Assert.Null(spider.transform.parent);
		Assert.False(spider.rigidbody.isKinematic);
		float hitPoints = boss.hitPoints;
		Host.Run(2f);
		Assert.Equal(hitPoints, boss.hitPoints);
		Assert.True(spider.rigidbody.velocity.x > 0);
	}

	[Fact]
	public void TheTubeMansArmsFlailThenAttackTowardTheHeadAndPushAndHurtOnTheirCooldown() {
		BossScript boss = Boot();
		Physics.gravity = Vector3.zero;
		TubeManWeaponScript asset = Asset("TubeMan").GetComponent<TubeManWeaponScript>();
		Link(asset);
		asset.leftArm.collider.isTrigger = asset.rightArm.collider.isTrigger = true;
		TubeManWeaponScript tubeMan = Launch(WeaponID.TubeMan).GetComponent<TubeManWeaponScript>();
		Rigidbody arm = tubeMan.rightArm.rigidbody;
		Host.Run(1f);
		Vector3 before = arm.velocity;
		Host.Run(1f);
		Assert.InRange(Vector3.Angle(arm.velocity - before, Vector3.up), 0, 3);
		Host.Run(3.2f);
		before = arm.velocity;
		Host.Run(1f);
		Assert.InRange(Vector3.Angle(arm.velocity - before, boss.head.transform.position - tubeMan.transform.position), 0, 3);

		Host.Collide(tubeMan.leftArm, boss.head.gameObject);
		Host.Stay(tubeMan.leftArm, boss.head.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Host.Frame();
		Assert.True(boss.head.rigidbody.velocity.magnitude > 1);
		Host.Run(0.5f);
		Host.Stay(tubeMan.leftArm, boss.head.gameObject);
		Assert.Equal(180, boss.hitPoints);
	}
}
