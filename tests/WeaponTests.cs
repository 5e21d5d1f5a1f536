using IDisposable = System.IDisposable;
using UnityEngine;
using Xunit;

public class WeaponTests : IDisposable {
	static readonly Vector3 FROM = new Vector3(-1.2f, 0.5f, 0);
	static int taken;

	public void Dispose() {
		GameModel.isRatedR = false;
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Error"));
	}

	// A component of the loaded prefab asset, for a random outcome's chance.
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

	static GameObject Wall() {
		return PlayScene.instance.GetCurrentStage().transform.Find("BackWall").gameObject;
	}

	[Fact]
	public void KnivesFlyBySwipeSpeedStickAndBleedInRatedRAndTheCountRemovesTheOldestKnifeOrTack() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		GameModel.isRatedR = true;
		playScene.SelectWeapon(WeaponID.ThrowingKnife);
		WeaponManager manager = Manager<WeaponManager>(WeaponID.ThrowingKnife);

		// 0.5 units in two frames is fast enough for the full force (300, 10 units/s in a frame);
		// 0.2 units gives 30% of it; a tap throws up at the 10% floor.
		GameObject first = Throw(WeaponID.ThrowingKnife, FROM, FROM + Vector3.right * 0.5f);
		Assert.Equal(10, first.rigidbody.velocity.x, 1);
		Assert.Equal(3, Throw(WeaponID.ThrowingKnife, FROM, FROM + Vector3.right * 0.2f).rigidbody.velocity.x, 1);
		Assert.InRange(Throw(WeaponID.ThrowingKnife, FROM, FROM).rigidbody.velocity.y, 0.5f, 0.7f);

		// It sticks at its thrown angle, hurts and bleeds once.
		GameObject knife = Throw(WeaponID.ThrowingKnife, FROM, FROM + new Vector3(0.5f, 0.5f, 0));
		float thrownAngle = knife.transform.eulerAngles.z;
		knife.transform.Rotate(0, 0, 90);
		Host.Collide(knife, boss.head.gameObject);
		Host.Collide(knife, boss.head.gameObject);
		Assert.Same(boss.head.transform, knife.transform.parent);
		Assert.Equal(thrownAngle, knife.transform.eulerAngles.z, 1);
		Assert.Equal(190, boss.hitPoints);
		Assert.NotNull(Take("BloodSpurt(Clone)"));
		GameObject wall = Wall();
		GameObject wallKnife = Throw(WeaponID.ThrowingKnife, FROM, FROM);
		Host.Collide(wallKnife, wall);
		Assert.Same(wall.transform, wallKnife.transform.parent);

		// A maxed knife hurts twice as much; the sixth knife removes the first.
		GameModel.instance.playerInfo.weaponLevel[(int)WeaponID.ThrowingKnife] = 1;
		GameModel.instance.GetWeaponInfo(WeaponID.ThrowingKnife);
		Host.Collide(Throw(WeaponID.ThrowingKnife, FROM, FROM), boss.body.gameObject);
		Assert.Equal(170, boss.hitPoints);
		Assert.True(first == null);
		Assert.Equal(5, manager.GetWeaponCount());

		// A tack sticks and may spurt blood (its chance made sure); over the count it removes only
		// the oldest tack.
		Asset<ThumbtackWeaponScript>("Thumbtack").chanceToBloodSpurt = 1;
		playScene.SelectWeapon(WeaponID.Thumbtack);
		GameObject tack = Throw(WeaponID.Thumbtack, FROM, FROM);
		Host.Collide(tack, boss.body.gameObject);
		Assert.Same(boss.body.transform, tack.transform.parent);
		Assert.NotNull(tack.transform.Find("BloodSpurt(Clone)"));
		for (int i = 0; i < 5; i++) {
			Throw(WeaponID.Thumbtack, FROM, FROM);
		}
		Assert.True(tack == null && knife != null);
	}

	[Fact]
	public void AStakeSticksOrPassesThroughGettingBloodierWithBurstsABrainChunkAndAWallBurst() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		GameModel.isRatedR = true;
		// The stake's roll at its start: this one passes through.
		VampireStakeWeaponScript asset = Asset<VampireStakeWeaponScript>("VampireStake");
		asset.chanceToStuckToBoss = 0;
		playScene.SelectWeapon(WeaponID.VampireStake);

		GameObject stake = Throw(WeaponID.VampireStake, FROM, FROM);
		tk2dSprite sprite = stake.transform.Find("ArrowImage").GetComponent<tk2dSprite>();
		Host.Collide(stake, boss.head.gameObject);
		Assert.Equal(190, boss.hitPoints);
		Assert.NotNull(Take("VampireStakeBurst(Clone)"));
		Host.Exit(stake, boss.head.gameObject);
		Host.Run(0.2f);
		Assert.NotNull(Take("VampireStakeBurst(Clone)"));
		Assert.NotNull(GameObject.Find("BrainChunk(Clone)"));
		Assert.Equal(sprite.GetSpriteIdByName("VampireStakeBloody"), sprite.spriteId);
		Assert.Null(stake.transform.parent);
		// Through the boss, it bursts on the wall it reaches and sticks there.
		GameObject wall = Wall();
		Host.Collide(stake, wall);
		Host.Frame();
		Assert.NotNull(GameObject.Find("VampireStakeWallBurst(Clone)"));
		Assert.Same(wall.transform, stake.transform.parent);

		asset.chanceToStuckToBoss = 1;
		stake = Throw(WeaponID.VampireStake, FROM, FROM);
		sprite = stake.transform.Find("ArrowImage").GetComponent<tk2dSprite>();
		Host.Collide(stake, boss.body.gameObject);
		Host.Frame();
		Assert.Same(boss.body.transform, stake.transform.parent);
		Assert.Equal(sprite.GetSpriteIdByName("VampireStakeHalfBloody"), sprite.spriteId);
	}

	[Fact]
	public void TheGrenadeHurtsTheBossAndSpawnsAVortexThatPullsThenExplodesAndItsManagerGoesAfterIt() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		Physics.gravity = Vector3.zero;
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
		Assert.Null(GameObject.Find("VortexExplosion(Clone)"));

		// Another weapon is selected: the manager stays while its vortex does.
		playScene.SelectWeapon(WeaponID.Thumbtack);
		Host.Run(1.5f);
		Assert.True(manager != null);
		Host.Run(0.5f);
		Assert.True(vortex == null);
		Assert.NotNull(GameObject.Find("VortexExplosion(Clone)"));
		Assert.True(manager == null);
	}

	[Fact]
	public void TheWaterGunWeakensOnLowAmmoPumpsToReloadAndItsHotWaterTintsTheBossFor3s() {
		PlayScene playScene = TestPlayScene.Boot();
		Physics.gravity = Vector3.zero;
		GameModel.isRatedR = true;
		playScene.SelectWeapon(WeaponID.WaterGun);
		Transform gun = Manager<Transform>(WeaponID.WaterGun);
		Transform pump = gun.Find("Pump");
		tk2dSprite tank = gun.Find("HotWaterTank").GetComponent<tk2dSprite>();
		Vector3 target = new Vector3(0.8f, 0.5f, 0);

		// One shot a frame; the last of the 100 rounds (under 30%) flows at 1/30 of the speed.
		float[] speeds = new float[100];
		for (int i = 0; i < 100; i++) {
			TestPlayScene.Touch(target, true);
			speeds[i] = Take("WaterGunShot(Clone)").particleSystem.startSpeed;
		}
		TestPlayScene.Touch(target, false);
		Assert.Equal(10, speeds[0], 3);
		Assert.Equal(10 / 30f, speeds[99], 3);
		while (Take("WaterGun(Clone)") != null) {
		}

		// The reload: 1 s, then the pump goes up and down three times, each stroke over half a second.
		Host.Run(1.45f);
		Assert.Equal(0.1f, pump.localPosition.y, 3);
		TestPlayScene.Touch(target, true);
		TestPlayScene.Touch(target, false);
		Assert.Null(GameObject.Find("WaterGun(Clone)"));
		Host.Run(0.45f);
		Assert.Equal(0, pump.localPosition.y, 3);
		Host.Run(2.2f);

		// The first reload of a new player is hot water: the tank shows, the shots steam.
		Assert.Equal(1, tank.color.a, 3);
		BossScript boss = playScene.GetBoss();
		tk2dSprite head = boss.head.GetBodyPartSprite();
		for (int i = 0; i < 2; i++) {
			TestPlayScene.Touch(target, true);
			TestPlayScene.Touch(target, false);
			Assert.NotNull(Take("WaterGunHotSteam(Clone)"));
			Host.Collide(Take("WaterGun(Clone)"), boss.head.gameObject);
			Host.Run(2f);
			Assert.Equal(0.5f, head.color.g, 2);
		}
		Host.Run(3f);
		Assert.Equal(Color.white, head.color);
	}

	[Fact]
	public void TheCauldronTrapsTheHeadOrTorsoUntilTheJointBreaksTheNextComesOrItBoilsTheBossToDeath() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		Physics.gravity = Vector3.zero;
		playScene.SelectWeapon(WeaponID.WitchCauldron);
		GameObject cauldron = Throw(WeaponID.WitchCauldron, FROM, FROM);
		GameObject tip = cauldron.transform.Find("Tip").gameObject;

		// Its tip on a wall traps nothing.
		Host.Collide(tip, Wall());
		Assert.Null(cauldron.GetComponent<FixedJoint>());
		Assert.Equal(Vector3.one, boss.leftFoot.transform.localScale);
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

		// The next cauldron removes this one, which lets the boss go; the box inside a cauldron
		// hurts a part staying in it once every 0.5 s.
		cauldron = Throw(WeaponID.WitchCauldron, FROM, FROM);
		Assert.True(tip == null);
		Assert.Equal(Vector3.one, boss.head.transform.localScale);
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
		WeaponID killer = WeaponID.None;
		BossScript.bossDeathDelegate += (iDramatic, iBossID, iWeaponID, iPart) => killer = iWeaponID;
		while (!boss.IsBossDead()) {
			Host.Run(0.5f);
			Host.Stay(box, boss.body.gameObject);
		}
		Assert.Equal(WeaponID.WitchCauldron, killer);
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
