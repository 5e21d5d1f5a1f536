using IDisposable = System.IDisposable;
using UnityEngine;
using Xunit;

public class WeaponTests : IDisposable {
	static readonly Vector3 FROM = new Vector3(-1.2f, 0.5f, 0);
	static int taken;

	public void Dispose() {
		GameModel.isRatedR = false;
	}

	// A component of the loaded prefab asset, for the values the inspector would set.
	static T Asset<T>(string iName) where T : Component {
		return (Resources.Load("Weapons/" + iName) as GameObject).GetComponent<T>();
	}

	static T Manager<T>(WeaponID iWeaponID) where T : Component {
		return GameObject.Find(iWeaponID + "Manager(Clone)").GetComponent<T>();
	}

	// The oldest live object of the name, renamed so that the next call finds the next one.
	static GameObject Take(string iName) {
		GameObject found = GameObject.Find(iName);
		if (found != null) {
			found.name = "taken" + taken++;
		}
		return found;
	}

	// A swipe through the play scene, the frame that applies the launch, and the new weapon.
	static GameObject Throw(WeaponID iWeaponID, Vector3 iFrom, Vector3 iTo) {
		TestPlayScene.Swipe(iFrom, iTo);
		Host.Frame();
		return Take(iWeaponID + "(Clone)");
	}

	[Fact]
	public void TheManagerThrowsBySwipeSpeedAutoFiresKeepsItsCountSeversOnKillAndGoesWhenDone() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		WeaponManager asset = Asset<WeaponManager>("ThrowingKnifeManager");
		asset.canAutoFire = true;
		asset.coolDownAutoFire = new float[] {0.45f, 0.45f};
		asset.maximumCount = new int[] {3, 3};
		playScene.SelectWeapon(WeaponID.ThrowingKnife);
		WeaponManager manager = Manager<WeaponManager>(WeaponID.ThrowingKnife);

		// Held 1.2 s: a throw after 0.5 s, another 0.45 s later.
		TestPlayScene.Touch(FROM, true);
		Host.Run(1.2f);
		TestPlayScene.Touch(FROM, false);
		Host.Run(0.5f);
		GameObject first = Take("ThrowingKnife(Clone)");
		Take("ThrowingKnife(Clone)");
		Assert.Equal(2, manager.GetWeaponCount());

		// 0.5 units in two frames is fast enough for the full force (300, 10 units/s in a frame);
		// 0.2 units gives 30% of it; a tap throws up at the 10% floor.
		Assert.Equal(10, Throw(WeaponID.ThrowingKnife, FROM, FROM + Vector3.right * 0.5f).rigidbody.velocity.x, 1);
		Assert.Equal(3, Throw(WeaponID.ThrowingKnife, FROM, FROM + Vector3.right * 0.2f).rigidbody.velocity.x, 1);
		Assert.True(first == null);
		Vector3 tapped = Throw(WeaponID.ThrowingKnife, FROM, FROM).rigidbody.velocity;
		Assert.InRange(tapped.y, 0.5f, 0.7f);
		Assert.Equal(3, manager.GetWeaponCount());
		manager.maxCountPreventsCreation = true;
		Assert.Null(Throw(WeaponID.ThrowingKnife, FROM, FROM));
		Assert.Equal(3, manager.GetWeaponCount());

		GameModel.isRatedR = true;
		manager.severLimbsOnKill = WeaponManager.Sever.allLimbs;
		manager.severChance = 1;
		boss.hitPoints = 5;
		Host.Collide(GameObject.Find("taken" + (taken - 1)), boss.body.gameObject);
		Assert.True(boss.IsBossDead());
		Assert.Null(boss.head.GetComponent<Joint>());
		Assert.Null(boss.leftFoot.GetComponent<Joint>());

		playScene.SelectWeapon(WeaponID.Thumbtack);
		Host.Run(1.5f);
		Assert.True(manager != null);
		for (int i = 0; i < 3; i++) {
			GameObject.Find("taken" + (taken - 1 - i)).GetComponent<WeaponScript>().DestroyWeapon();
		}
		Host.Frame();
		Assert.True(manager == null);
	}

	[Fact]
	public void AWeaponHitsOnceAtItsLevelAndTheManagerRemovesOnlyItsOwnOldest() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		GameModel.isRatedR = true;
		Asset<WeaponScript>("ThrowingKnife").explosionPSRROnBossPrefab = new GameObject[] {null, new GameObject("Gore")};
		Asset<WeaponManager>("ThumbtackManager").maximumCount = new int[] {1, 1};
		playScene.SelectWeapon(WeaponID.ThrowingKnife);
		GameModel.instance.playerInfo.weaponLevel[(int)WeaponID.ThrowingKnife] = 1;
		GameModel.instance.GetWeaponInfo(WeaponID.ThrowingKnife);

		GameObject knife = Throw(WeaponID.ThrowingKnife, FROM, FROM);
		Host.Collide(knife, boss.body.gameObject);
		Host.Collide(knife, boss.head.gameObject);
		Assert.Equal(180, boss.hitPoints);
		Assert.NotNull(GameObject.Find("Gore(Clone)"));

		playScene.SelectWeapon(WeaponID.Thumbtack);
		GameObject tack = Throw(WeaponID.Thumbtack, FROM, FROM);
		Throw(WeaponID.Thumbtack, FROM, FROM);
		Assert.True(tack == null && knife != null);

		WeaponManager knifeManager = Manager<WeaponManager>(WeaponID.ThrowingKnife);
		knife.GetComponent<WeaponScript>().DestroyWeapon();
		knife.GetComponent<WeaponScript>().DestroyWeapon();
		Assert.Equal(0, knifeManager.GetWeaponCount());
	}

	[Fact]
	public void KnivesAndTacksStickToTheBossOrAWallAndTacksSpurtBloodInRatedR() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		GameModel.isRatedR = true;
		ThumbtackWeaponScript tackAsset = Asset<ThumbtackWeaponScript>("Thumbtack");
		tackAsset.chanceToBloodSpurt = 1;
		tackAsset.RatedRBloodSpurtPrefab = new GameObject("Spurt");
		GameObject wall = new GameObject("Wall", typeof(BoxCollider));
		wall.tag = GHConst.TAG_WALL;
		playScene.SelectWeapon(WeaponID.ThrowingKnife);

		GameObject knife = Throw(WeaponID.ThrowingKnife, FROM, FROM + new Vector3(0.5f, 0.5f, 0));
		float thrownAngle = knife.transform.eulerAngles.z;
		knife.transform.Rotate(0, 0, 90);
		Host.Collide(knife, boss.head.gameObject);
		Assert.Same(boss.head.transform, knife.transform.parent);
		Assert.Equal(thrownAngle, knife.transform.eulerAngles.z, 1);
		Assert.Equal(190, boss.hitPoints);
		GameObject wallKnife = Throw(WeaponID.ThrowingKnife, FROM, FROM);
		Host.Collide(wallKnife, wall);
		Assert.Same(wall.transform, wallKnife.transform.parent);

		playScene.SelectWeapon(WeaponID.Thumbtack);
		GameObject tack = Throw(WeaponID.Thumbtack, FROM, FROM);
		Host.Collide(tack, boss.body.gameObject);
		Assert.Same(boss.body.transform, tack.transform.parent);
		Assert.NotNull(tack.transform.Find("Spurt(Clone)"));
	}

	[Fact]
	public void AStakeSticksOrPassesThroughGettingBloodierWithAnExitBurstAndABrainChunk() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		GameModel.isRatedR = true;
		VampireStakeWeaponScript asset = Asset<VampireStakeWeaponScript>("VampireStake");
		asset.collider.isTrigger = true;
		asset.ArrowImage = asset.transform.Find("ArrowImage").gameObject;
		asset.HalfBloodyImage = "VampireStakeHalfBloody";
		asset.BloodyImage = "VampireStakeBloody";
		asset.BrainChunks = new GameObject("Brain", typeof(Rigidbody), typeof(tk2dSprite));
		asset.explosionPSOnBossPrefab = new GameObject[] {new GameObject("Burst"), null};
		asset.chanceToStuckToBoss = 0;
		asset.willAttachToBoss = false;
		playScene.SelectWeapon(WeaponID.VampireStake);

		GameObject stake = Throw(WeaponID.VampireStake, FROM, FROM);
		tk2dSprite sprite = stake.transform.Find("ArrowImage").GetComponent<tk2dSprite>();
		Host.Collide(stake, boss.head.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Assert.NotNull(Take("Burst(Clone)"));
		Host.Exit(stake, boss.head.gameObject);
		Host.Run(0.2f);
		Assert.NotNull(Take("Burst(Clone)"));
		Assert.NotNull(GameObject.Find("Brain(Clone)"));
		Assert.Equal(sprite.GetSpriteIdByName("VampireStakeBloody"), sprite.spriteId);
		Assert.Null(stake.transform.parent);

		asset.chanceToStuckToBoss = 1;
		stake = Throw(WeaponID.VampireStake, FROM, FROM);
		sprite = stake.transform.Find("ArrowImage").GetComponent<tk2dSprite>();
		Host.Collide(stake, boss.body.gameObject);
		Host.Frame();
		Assert.Same(boss.body.transform, stake.transform.parent);
		Assert.Equal(sprite.GetSpriteIdByName("VampireStakeHalfBloody"), sprite.spriteId);
	}

	[Fact]
	public void TheGrenadesExplosionHurtsTheBossAndSpawnsAVortexThatPullsThenExplodes() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		Physics.gravity = Vector3.zero;
		GameObject vortexAsset = Resources.Load("Weapons/Vortex") as GameObject;
		Asset<VortexGrenadeWeaponScript>("VortexGrenade").vortexPrefab = vortexAsset;
		vortexAsset.GetComponent<WeaponScript>().explosionPSOnBossPrefab = new GameObject[] {new GameObject("VortexBoom"), null};
		playScene.SelectWeapon(WeaponID.VortexGrenade);
		WeaponManager manager = Manager<WeaponManager>(WeaponID.VortexGrenade);

		// It lands by the boss, which stands still.
		GameObject grenade = Throw(WeaponID.VortexGrenade, FROM, FROM);
		grenade.rigidbody.velocity = Vector3.zero;
		foreach (Rigidbody part in boss.GetComponentsInChildren<Rigidbody>()) {
			part.velocity = Vector3.zero;
		}
		grenade.transform.position = boss.body.transform.position + Vector3.left * 0.1f;
		Host.Run(2f);
		Assert.True(grenade == null);
		Assert.Equal(140, boss.hitPoints);
		GameObject vortex = GameObject.Find("Vortex(Clone)");
		Assert.Equal(1, manager.GetWeaponCount());

		Host.Frame();
		Host.Frame();
		Vector3 toVortex = vortex.transform.position - boss.head.transform.position;
		Assert.True(Vector3.Dot(boss.head.rigidbody.velocity, toVortex) > 0);
		Assert.Null(GameObject.Find("VortexBoom(Clone)"));
		Host.Run(2f);
		Assert.True(vortex == null);
		Assert.NotNull(GameObject.Find("VortexBoom(Clone)"));
		Assert.Equal(0, manager.GetWeaponCount());
	}

	[Fact]
	public void TheWaterGunWeakensOnLowAmmoPumpsToReloadAndItsHotWaterTintsTheBossFor3s() {
		PlayScene playScene = TestPlayScene.Boot();
		Physics.gravity = Vector3.zero;
		GameModel.isRatedR = true;
		WaterGunWeaponManager asset = Asset<WaterGunWeaponManager>("WaterGunManager");
		asset.waterGunPump = asset.transform.Find("Pump").gameObject;
		asset.hotWaterTank = asset.transform.Find("HotWaterTank").GetComponent<tk2dSprite>();
		asset.hotWaterCreatePS = new GameObject("Steam");
		asset.shotPSOnBulletCreationPrefab = new GameObject[] {new GameObject("Splash", typeof(ParticleSystem)), null};
		asset.ammoCount = new int[] {4, 4};
		playScene.SelectWeapon(WeaponID.WaterGun);
		Transform pump = Manager<Transform>(WeaponID.WaterGun).Find("Pump");
		Vector3 target = new Vector3(0.8f, 0.5f, 0);

		// One shot a frame; the last of the 4 rounds (under 30%) flows at 1/1.2 of the speed.
		for (int i = 0; i < 4; i++) {
			TestPlayScene.Touch(target, true);
		}
		TestPlayScene.Touch(target, false);
		Assert.Equal(10, Take("Splash(Clone)").particleSystem.startSpeed, 3);
		Take("Splash(Clone)");
		Take("Splash(Clone)");
		Assert.Equal(10 / 1.2f, Take("Splash(Clone)").particleSystem.startSpeed, 3);
		while (Take("WaterGun(Clone)") != null) {
		}

		// The reload: 1 s, then the pump goes up and down three times in 3 s.
		Host.Run(1.3f);
		Assert.Equal(0.1f, pump.localPosition.y, 3);
		TestPlayScene.Touch(target, true);
		TestPlayScene.Touch(target, false);
		Assert.Null(GameObject.Find("WaterGun(Clone)"));
		Host.Run(0.5f);
		Assert.Equal(0, pump.localPosition.y, 3);
		Host.Run(2.2f);

		// The first reload of a new player is hot water.
		BossScript boss = playScene.GetBoss();
		tk2dSprite head = boss.head.GetBodyPartSprite();
		for (int i = 0; i < 2; i++) {
			TestPlayScene.Touch(target, true);
			TestPlayScene.Touch(target, false);
			Host.Collide(Take("WaterGun(Clone)"), boss.head.gameObject);
			Host.Run(2f);
			Assert.Equal(0.5f, head.color.g, 2);
		}
		Host.Run(3f);
		Assert.Equal(Color.white, head.color);
	}

	[Fact]
	public void TheCauldronTrapsTheHeadOrTorsoUntilTheJointBreaksItGoesOrTheBossDiesAndBoilsOnItsCooldown() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		Physics.gravity = Vector3.zero;
		playScene.SelectWeapon(WeaponID.WitchCauldron);
		GameObject cauldron = Throw(WeaponID.WitchCauldron, FROM, FROM);
		GameObject tip = cauldron.transform.Find("Tip").gameObject;

		Host.Collide(tip, boss.head.gameObject);
		Assert.Equal(0.7f, boss.head.transform.localScale.x, 3);
		Assert.True(boss.head.collider.isTrigger);
		Host.Run(1.1f);
		Object.Destroy(cauldron.GetComponent<FixedJoint>());
		Host.Run(0.1f);
		Assert.Equal(Vector3.one, boss.head.transform.localScale);
		Assert.False(boss.head.collider.isTrigger);

		Host.Collide(tip, boss.head.gameObject);
		Assert.Same(boss.head.rigidbody, cauldron.GetComponent<FixedJoint>().connectedBody);
		cauldron.GetComponent<WeaponScript>().DestroyWeapon();
		Assert.Equal(Vector3.one, boss.head.transform.localScale);

		// The box inside a cauldron hurts a part staying in it once every 0.5 s.
		cauldron = Throw(WeaponID.WitchCauldron, FROM, FROM);
		GameObject box = cauldron.transform.Find("TriggerBox").gameObject;
		float hitPoints = boss.hitPoints;
		Host.Stay(box, boss.body.gameObject);
		Host.Stay(box, boss.body.gameObject);
		Assert.Equal(hitPoints - 10, boss.hitPoints);
		Host.Run(0.5f);
		Host.Stay(box, boss.body.gameObject);
		Assert.Equal(hitPoints - 20, boss.hitPoints);

		Host.Collide(cauldron.transform.Find("Tip").gameObject, boss.body.gameObject);
		Assert.Equal(Vector3.zero, boss.leftFoot.transform.localScale);
		Host.Run(1.1f);
		boss.AttackBoss(boss.hitPoints, 0, WoundID.None, WeaponID.None, boss.body);
		Host.Run(0.1f);
		Assert.Null(cauldron.GetComponent<FixedJoint>());
		Assert.Equal(Vector3.one, boss.leftFoot.transform.localScale);
	}

	[Fact]
	public void AutoDestroyingObjectsGoAfterTheirTimeAndTheAudioLoopRepeats() {
		Host.Reset();
		AutoDestroyObject blood = new GameObject("Blood").AddComponent<AutoDestroyObject>();
		destroyThisTimed shard = new GameObject("Shard").AddComponent<destroyThisTimed>();
		shard.destroyTime = 2;
		Host.Run(4f);
		blood.ResetDestroyTimer();
		Assert.True(shard == null);
		Host.Run(4.9f);
		Assert.True(blood != null);
		Host.Run(0.2f);
		Assert.True(blood == null);

		AudioRepeatScript loop = new GameObject("Hum").AddComponent<AudioRepeatScript>();
		loop.GetComponent<AudioSource>().clip = AudioClip.Create("Hum", 100, 1, 100, false);
		loop.StartLoop();
		Host.Run(3f);
		Assert.True(loop.IsPlaying());
		loop.StopLoop();
		Assert.False(loop.IsPlaying());
	}
}
