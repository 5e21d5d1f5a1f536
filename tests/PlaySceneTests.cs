/*
 * Checks the play scene and the boss on a booted stage. It covers damage, death and waking,
 * severed limbs, actions and colours, touch routing to stage objects, weapons and dragged parts,
 * the loading screen, the white light, wounds, outer walls and the parallax camera.
 * TestPlayScene.Boot loads a stage and returns the PlayScene. The tests then call scene and boss
 * methods directly and advance time through Host. Waits come from ServerVars or the scripts' own
 * fields where those exist, so the tests keep up with tuned values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Stands in for a dragged weapon's script: records the drag messages.
public class DragListener : MonoBehaviour {
	public List<string> received = new List<string>();

	/// <summary>
	/// The test checks that the drag sends these in the order Begin, Moved, End.
	/// </summary>
	void OnDragBegin() { received.Add("Begin"); }
	void OnDragMoved() { received.Add("Moved"); }
	void OnDragEnd() { received.Add("End"); }
}

public class PlaySceneTests {
	[Fact]
	public void TheBossIsHitKilledAndWokenUp() {
		BossScript boss = TestPlayScene.Boot().GetBoss();
		GameModel gameModel = GameModel.instance;
		PlayerInfo save = gameModel.playerInfo;
		ServerVars serverVars = gameModel.serverVars;
		// 0 makes the first kill plain. It is set to 1 later for a dramatic one.
		serverVars.dramaticKillChance = 0;
		List<string> deaths = new List<string>();
		List<BossID> wakeUps = new List<BossID>();
		// Each death is recorded as "dramatic weapon part", for example "False ThrowingKnife
		// body".
		BossScript.bossDeathDelegate += (iIsDramaticKill, iBossID, iWeaponID, iBodyPart) => deaths.Add(iIsDramaticKill + " " + iWeaponID + " " + iBodyPart.name);
		BossScript.bossWokeUpDelegate += iBossID => wakeUps.Add(iBossID);
		float coins = save.coins;

		// The arguments are damage, coins, wound, weapon and the part hit: 50 damage and 3 coins.
		boss.AttackBoss(50, 3, WoundID.None, WeaponID.ThrowingKnife, boss.head);
		Assert.Equal(serverVars.boosDefaultHP - 50, boss.hitPoints);
		Assert.Equal(coins + 3, save.coins);
		Assert.False(boss.IsBossDead());

		// Full hit points on the body kill the boss. One plain death is recorded, the kill
		// counters rise, the kill coins are paid and a Tapjoy action is reported.
		boss.AttackBoss(serverVars.boosDefaultHP, 0, WoundID.None, WeaponID.ThrowingKnife, boss.body);
		Assert.True(boss.IsBossDead());
		Assert.Equal(new[] { "False ThrowingKnife body" }, deaths);
		Assert.Equal(1, gameModel.sessionKillCount);
		Assert.Equal(1, save.totalKillCount);
		Assert.Equal(1, save.bossDieCount[(int)BossID.Default]);
		Assert.Equal(coins + 3 + serverVars.bossKillCoins, save.coins);
		Assert.Contains(TapjoyPlugin.calls, iCall => iCall.StartsWith("ActionComplete"));

		// A dead boss takes no damage and does not die again, but the hit pays.
		boss.AttackBoss(10, 1, WoundID.None, WeaponID.None, boss.head);
		Assert.Equal(0, boss.hitPoints);
		Assert.Single(deaths);
		Assert.Equal(coins + 4 + serverVars.bossKillCoins, save.coins);

		// The 0.1 s margin allows for frame rounding past bossDeathAdsWait.
		Host.Run(serverVars.bossDeathAdsWait + 0.1f);
		Assert.Contains("Log: GameModel.instance.sessionKillCount:1", Host.Logs);

		// After the recover wait the boss wakes once, with full hit points.
		Host.Run(serverVars.bossRecoverWaitTime);
		Assert.Equal(new[] { BossID.Default }, wakeUps);
		Assert.False(boss.IsBossDead());
		Assert.Equal(serverVars.boosDefaultHP, boss.hitPoints);

		serverVars.dramaticKillChance = 1;
		boss.AttackBoss(serverVars.boosDefaultHP, 0, WoundID.None, WeaponID.None, boss.head);
		Assert.Equal("True None head", deaths[1]);
		// Only one bossKillCoins appears in the total. The dramatic kill pays
		// bossKillDramaticCoins in place of the plain kill coins.
		Assert.Equal(coins + 4 + serverVars.bossKillCoins + serverVars.bossKillDramaticCoins, save.coins);
		Assert.Equal(2, save.totalKillCount);
	}

	[Fact]
	public void SeveredLimbsFlyOffAndComeBackWhenTheBossWakesUp() {
		BossScript boss = TestPlayScene.Boot().GetBoss();

		// Severing by type and by GameObject, then the body: the checks show the left hand off and
		// the right hand still jointed.
		boss.SeverBossLimb(BodyPartType.LeftHand, true);
		boss.SeverBossLimb(boss.leftHand.gameObject, true);
		boss.SeverBossLimb(BodyPartType.Body, true);
		Host.Frame();
		Assert.Null(boss.leftHand.GetComponent<Joint>());
		Assert.NotNull(boss.rightHand.GetComponent<Joint>());
		// The cut hand flies left faster than 1 and carries a level-1 wound.
		Assert.True(boss.leftHand.rigidbody.velocity.x < -1);
		Assert.Equal(1, boss.leftHand.GetComponentInChildren<WoundScript>().woundLevel);

		// A kill with no part hit. Waking joins the hand back to the body with a SpringJoint, 0.2
		// to the body's left.
		boss.AttackBoss(boss.hitPoints, 0, WoundID.None, WeaponID.None, null);
		Host.Run(GameModel.instance.serverVars.bossRecoverWaitTime + 0.1f);
		Assert.Equal(boss.body.rigidbody, boss.leftHand.GetComponent<SpringJoint>().connectedBody);
		Assert.Equal(-0.2f, boss.leftHand.transform.position.x - boss.body.transform.position.x, 3);
	}

	[Fact]
	public void BossActionsColoursAndHops() {
		BossScript boss = TestPlayScene.Boot().GetBoss();
		tk2dSprite headSprite = boss.head.GetBodyPartSprite();
		List<BodyPart> landings = new List<BodyPart>();
		boss.hoppingLandedDelegate += landings.Add;

		// The ouch face shows while the action plays and is back to normal by 1.1 s.
		boss.PlayOuchAction();
		Assert.True(boss.isPlayingAction);
		Assert.Equal(headSprite.GetSpriteIdByName("BossHead_Ouch"), headSprite.spriteId);
		Host.Run(1.1f);
		Assert.False(boss.isPlayingAction);
		Assert.Equal(BossExpression.Normal, boss.bossExpression);

		boss.changeBossColour(Color.red, 1f);
		Host.Run(0.5f);
		// Halfway from white to red over 1 s, green is 0.5, checked to 1 decimal.
		Assert.Equal(0.5f, boss.leftFoot.GetBodyPartSprite().color.g, 1);
		boss.changeEntireBossColour(Color.white, 0.5f, true);
		Host.Run(0.6f);
		Assert.Equal(Color.white, headSprite.color);
		// A step a quarter of the way from white toward green: (0.75, 1, 0.75, 1). The hair is
		// left white.
		boss.changeBossColourTowards(Color.green, 0.25f);
		Assert.Equal(new Color(0.75f, 1, 0.75f, 1), headSprite.color);
		Assert.Equal(Color.white, boss.head.hairGO.GetComponent<tk2dSprite>().color);

		float fallSpeed = boss.body.rigidbody.velocity.y;
		boss.PlayHopAction(new Vector3(0, 250, 0));
		Host.Frame();
		// The push of 250 and gravity's -9.81 act over one 1/30 s frame. From rest, that is 240.19
		// / 30 ≈ 8.006 up.
		Assert.Equal(fallSpeed + (250 - 9.81f) / 30, boss.body.rigidbody.velocity.y, 2);
		Host.Collide(boss.leftFoot.gameObject, boss.rightFoot.gameObject);
		// A foot on a foot is not a landing. On BottomWall, only the first foot fires the
		// delegate.
		Assert.Empty(landings);
		GameObject floor = PlayScene.instance.GetCurrentStage().transform.Find("BottomWall").gameObject;
		Host.Collide(boss.leftFoot.gameObject, floor);
		Host.Collide(boss.rightFoot.gameObject, floor);
		Assert.Equal(new[] { boss.leftFoot }, landings);
	}

	// The stage objects' taps and swipes are tested with each stage.
	[Fact]
	public void ASwipeSlowerThanMaxSwipeTimeDoesNotReachAStageObject() {
		TestPlayScene.Boot(StageID.FishMarket);
		Transform coffee = GameObject.Find("CoffeeStand").transform;
		Vector3 place = coffee.position;

		// Down, held 1.1 s, then up elsewhere is too slow to count, so the stand stays. A quick
		// swipe over the same path moves it.
		TestPlayScene.Touch(place, true);
		Host.Run(1.1f);
		TestPlayScene.Touch(place + Vector3.up * 0.3f, false);
		Assert.Equal(place, coffee.position);
		TestPlayScene.Swipe(place, place + Vector3.up * 0.3f);
		Assert.NotEqual(place, coffee.position);
	}

	private static int WeaponCount() {
		// Number of knives the ThrowingKnife manager currently has out.
		return GameObject.Find("ThrowingKnifeManager(Clone)").GetComponent<WeaponManager>().GetWeaponCount();
	}

	[Fact]
	public void ATouchLaunchesTheSelectedWeaponWhichHitsTheBoss() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		playScene.SelectWeapon(WeaponID.ThrowingKnife);
		float coins = GameModel.instance.playerInfo.coins;

		// The knife appears at the swipe's end x of -0.6 and is flying right by the next frame.
		TestPlayScene.Swipe(new Vector3(-1, -0.3f, 0), new Vector3(-0.6f, 0, 0));
		GameObject knife = GameObject.Find("ThrowingKnife(Clone)");
		Assert.Equal(-0.6f, knife.transform.position.x, 1);
		Host.Frame();
		Assert.True(knife.rigidbody.velocity.x > 0);

		Host.Collide(knife, boss.body.gameObject);
		// A knife on the body takes 10 hit points and pays 1 coin, and the selected weapon stays
		// the knife.
		Assert.Equal(GameModel.instance.serverVars.boosDefaultHP - 10, boss.hitPoints);
		Assert.Equal(coins + 1, GameModel.instance.playerInfo.coins);
		Assert.Equal(WeaponID.ThrowingKnife, playScene.GetCurrentWeaponID());

		// Nothing reaches the weapon while the play scene is blocked.
		playScene.isPlaySceneBlocked = true;
		TestPlayScene.Swipe(new Vector3(-1, -0.3f, 0), new Vector3(-0.6f, 0, 0));
		// The count stays at the single knife thrown above.
		Assert.Equal(1, WeaponCount());
	}

	[Fact]
	public void ATouchOnTheBossDragsItUnlessTheWeaponDisablesDragging() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		// Unlocked, so the parts can be moved.
		boss.LockBoss(false);
		DraggableObject head = boss.head.GetComponent<DraggableObject>();
		DragListener listener = head.gameObject.AddComponent<DragListener>();
		playScene.SelectWeapon(WeaponID.ThrowingKnife);
		// Touches go along the view ray, so a part in front of the stage is reached too.
		head.transform.position += new Vector3(0, 0, -2);

		// A touch held down on the head and then moved to (0.5, 0.4) drags the head there. Release
		// ends the drag. No knife is thrown while dragging.
		TestPlayScene.Touch(head.transform.position, true);
		TestPlayScene.Touch(new Vector3(0.5f, 0.4f, 0), true);
		Assert.True(head.isBeingDragged);
		Assert.Equal(0.5f, head.transform.position.x, 3);
		Assert.Equal(0.4f, head.transform.position.y, 3);
		TestPlayScene.Touch(new Vector3(0.5f, 0.4f, 0), false);
		Assert.False(head.isBeingDragged);
		Assert.Equal(new[] { "Begin", "Moved", "End" }, listener.received);
		Assert.Equal(0, WeaponCount());

		// The water gun shoots where the boss is touched.
		playScene.SelectWeapon(WeaponID.WaterGun);
		// The swipe adds no drag messages, and a water gun is spawned.
		TestPlayScene.Swipe(head.transform.position, head.transform.position);
		Assert.Equal(3, listener.received.Count);
		Assert.NotNull(GameObject.Find("WaterGun(Clone)"));
	}

	[Fact]
	public void TheLoadingScreenShowsProgressThenHundredOrDotsOnFailure() {
		PlayScene playScene = TestPlayScene.StartPlayScene();
		playScene.LoadStage(StageID.HighSchool);
		Host.Frame();
		SpriteText progress = GameObject.Find("loadingText").GetComponent<SpriteText>();
		// Both cameras stay off while loading.
		Assert.False(playScene.FPSCamera.enabled);
		Assert.False(playScene.HUDCamera.enabled);
		int first = int.Parse(progress.Text.TrimEnd('%'));
		Host.Run(0.35f);
		Assert.True(playScene.IsStageLoading());
		// Progress grows but stays under 100 while loading.
		Assert.InRange(int.Parse(progress.Text.TrimEnd('%')), first + 1, 99);

		Host.Run(0.5f);
		// Loaded by then: the stage and boss are present and the text reads 100%. 3 s later the
		// loading screen is gone and the cameras are back on.
		Assert.Equal("StageHighSchool", playScene.GetCurrentStage().name);
		Assert.NotNull(playScene.GetBoss());
		Assert.Equal("100%", progress.Text);
		Host.Run(3f);
		Assert.Null(GameObject.Find("LoadingScreen(Clone)"));
		Assert.True(playScene.FPSCamera.enabled);
		Assert.True(playScene.HUDCamera.enabled);

		// An id cast from 99 fails to load, and the text shows dots.
		playScene.LoadStage((StageID)99);
		Host.Run(1f);
		Assert.Equal("......", GameObject.Find("loadingText").GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void TheWhiteLightSetsItsAlphaAtOnceOrFadesButNotOnTheSpaceship() {
		WhiteLightScript whiteLight = TestPlayScene.Boot().whiteLightController;
		Material material = whiteLight.renderer.material;

		whiteLight.SetAlpha(0.5f);
		Assert.Equal(0.5f, material.color.a);
		// Fading from 0.5 to 1 over 2 s is halfway, 0.75, at 1 s, and it ends at exactly 1.
		whiteLight.SetAlpha(1f, 2f);
		Host.Run(1f);
		Assert.Equal(0.75f, material.color.a, 1);
		Host.Run(1.1f);
		Assert.Equal(1f, material.color.a);

		whiteLight = TestPlayScene.Boot(StageID.Spaceship).whiteLightController;
		// On the Spaceship stage the alpha stays 0 after either call.
		whiteLight.SetAlpha(0.5f);
		whiteLight.SetAlpha(1f, 0.1f);
		Host.Run(0.2f);
		Assert.Equal(0f, whiteLight.renderer.material.color.a);
	}

	[Fact]
	public void WoundsShowByNameRiseALevelAndFadeAway() {
		BossScript boss = TestPlayScene.Boot().GetBoss();

		boss.AttackBoss(1, 0, WoundID.Cut, WeaponID.None, boss.leftHand);
		// The part keeps one WoundScript; later hits change its sprite.
		WoundScript wound = boss.leftHand.GetComponentInChildren<WoundScript>();
		tk2dSprite sprite = wound.GetComponent<tk2dSprite>();
		Assert.Equal(sprite.GetSpriteIdByName("Wound_Cut_LeftHand_1"), sprite.spriteId);
		boss.AttackBoss(1, 0, WoundID.Cut, WeaponID.None, boss.leftHand);
		boss.AttackBoss(1, 0, WoundID.Cut, WeaponID.None, boss.leftHand);
		boss.AttackBoss(1, 0, WoundID.Cut, WeaponID.None, boss.leftHand);
		// Four cuts end at level 3.
		Assert.Equal(sprite.GetSpriteIdByName("Wound_Cut_LeftHand_3"), sprite.spriteId);
		boss.AttackBoss(1, 0, WoundID.Bruise, WeaponID.None, boss.leftHand);
		// A different wound kind restarts at level 1 under its own name.
		Assert.Equal(sprite.GetSpriteIdByName("Wound_Bruise_LeftHand_1"), sprite.spriteId);

		// Halfway through the fade the alpha is partial; after the rest of the fade plus 0.6 s the
		// wound is destroyed.
		Host.Run(wound.woundLastTime + wound.fadeOutTime / 2);
		Assert.InRange(sprite.color.a, 0.1f, 0.9f);
		Host.Run(wound.fadeOutTime + 0.6f);
		Assert.True(wound == null);
	}

	[Fact]
	public void AnOutterWallTurnsABodyPartColliderOffShortly() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();

		// The head's collider turns off on contact with LeftWall and is back on within 0.6 s.
		Host.Collide(playScene.GetCurrentStage().transform.Find("LeftWall").gameObject, boss.head.gameObject);
		Assert.False(boss.head.collider.enabled);
		Host.Run(0.6f);
		Assert.True(boss.head.collider.enabled);
	}

	[Fact]
	public void ParallaxObjectsMoveWithTheCameraFollowingTheBoss() {
		PlayScene playScene = TestPlayScene.Boot();
		BossScript boss = playScene.GetBoss();
		// Unlocked, so the body can be placed by hand.
		boss.LockBoss(false);
		ParallaxObjectScript background = playScene.GetCurrentStage().GetComponentInChildren<ParallaxObjectScript>();
		Transform cameraT = playScene.mainCamera.transform;
		float cameraY = cameraT.position.y;
		float backgroundY = background.transform.position.y;

		boss.body.transform.position = new Vector3(0, 0.6f, 0);
		Host.Frame();
		Assert.Equal(0.6f, cameraT.position.y, 4);
		// The camera moves to the body's y in the same frame, and the background moves half as
		// far. For example, a camera going from 0 to 0.6 moves it by 0.3.
		Assert.Equal(backgroundY + (0.6f - cameraY) * 0.5f, background.transform.position.y, 4);

		boss.body.transform.position = new Vector3(0, 3f, 0);
		Host.Frame();
		// A body at y = 3 leaves the camera clamped at maxY.
		Assert.Equal(playScene.GetCurrentStage().GetComponent<CameraFollowScript>().maxY, cameraT.position.y, 4);
	}
}
