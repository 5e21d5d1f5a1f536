/*
 * Builds and drives the boss ragdoll. Awake finds the six parts, places and sizes them, joins each
 * limb to the body with a spring, and takes hit points from the server values. AttackBoss pays
 * coins and adds wounds; when hit points reach zero, KillBoss counts the kill, fires the static
 * death delegate and schedules WakeUpBoss, which rejoins severed limbs and restores hit points.
 * Timed expressions and actions are coroutines started by name, so each new one cancels the
 * pending reset. Colour changes share a counter, so a newer change stops an older fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The boss ragdoll: six BodyPart children named after BodyPartType in lower camel case ("head",
/// "leftHand", ...), laid out and sized here, each limb held to the body by a SpringJoint.
/// </summary>
public class BossScript : MonoBehaviour {
	public delegate void BossDeathDelegate(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart);
	public delegate void BossWokeUpDelegate(BossID iBossID);
	public delegate void HoppingLandedDelegate(BodyPart iBodyPart);

	/// <summary>
	/// These are static, so subscribers hear the death or waking of any boss, not just one
	/// instance.
	/// </summary>
	public static BossDeathDelegate bossDeathDelegate;
	public static BossWokeUpDelegate bossWokeUpDelegate;
	/// <summary>
	/// Per instance, and fired at most once per hop, by BodyPartCollided.
	/// </summary>
	public HoppingLandedDelegate hoppingLandedDelegate;

	// Local positions of the parts, indexed by BodyPartType.
	private static readonly Vector3[] PART_POSITIONS = new Vector3[] {
		new Vector3(0, 0.3f, 0), Vector3.zero,
		new Vector3(-0.2f, 0.05f, 0), new Vector3(0.2f, 0.05f, 0),
		new Vector3(-0.08f, -0.3f, 0), new Vector3(0.08f, -0.3f, 0)
	};
	private const float HEAD_RADIUS = 0.12f;
	private const float LIMB_RADIUS = 0.06f;
	private const float LIMB_HEIGHT = 0.25f;
	/// <summary>
	/// Both are velocity changes applied with ForceMode.VelocityChange, so the part's mass does not
	/// matter.
	/// </summary>
	private const float SEVER_FORCE = 3f;
	private const float WAVE_FORCE = 2f;
	/// <summary>
	/// Each fatness step widens and lengthens the body by 10%; at MAX_FATNESS of 5 it is 1.5 times
	/// its size.
	/// </summary>
	private const float FAT_STEP = 0.1f;
	private const int MAX_FATNESS = 5;
	/// <summary>
	/// Action times are in seconds; CHEW_TIME counts per chew, so three chews last 1.5 s.
	/// </summary>
	private const float CHEW_TIME = 0.5f;
	private const float HOP_TIME = 2f;
	private const float LAUGH_LONG_TIME = 3f;
	private const float NEED_CASH_TIME = 2f;
	private const float OUCH_TIME = 1f;
	private const float PUKE_TIME = 2f;
	private const float SURPRISE_TIME = 1f;
	private const float TWITCHING_TIME = 2f;
	private const float WAVE_HAND_TIME = 1f;

	public BossID bossID;
	public BodyPart head;
	public BodyPart body;
	public BodyPart leftHand;
	public BodyPart rightHand;
	public BodyPart leftFoot;
	public BodyPart rightFoot;
	public Transform headTransform;

	public float hitPoints;
	public BossExpression bossExpression;
	/// <summary>
	/// Set by PlayAction and cleared by EndAction once the latest action's time has passed.
	/// </summary>
	public bool isPlayingAction;
	public bool isFruitNinjaKill;

	/// <summary>
	/// Indexed by BodyPartType, in the order Awake fills it.
	/// </summary>
	protected BodyPart[] bodyParts;
	protected bool isDead;
	/// <summary>
	/// True from PlayHopAction until the first collision with something that is not a boss part.
	/// </summary>
	protected bool isHopping;
	/// <summary>
	/// Ranges from 0 to MAX_FATNESS and goes back to 0 after a puke or an explosion.
	/// </summary>
	protected int fatness;
	/// <summary>
	/// Every colour change bumps this; a running fade that sees a different value stops.
	/// </summary>
	private int colourChangeID;

	void Awake() {
		bodyParts = new BodyPart[PART_POSITIONS.Length];
		// Relies on PART_POSITIONS having one entry per BodyPartType value, six in all.
		for (int i = 0; i < bodyParts.Length; i++) {
			// Turns the enum name into the child's name, so LeftHand becomes leftHand; if that
			// child is missing, Find returns null and the GetComponent call throws.
			string partName = ((BodyPartType)i).ToString();
			BodyPart part = transform.Find(char.ToLower(partName[0]) + partName.Substring(1)).GetComponent<BodyPart>();
			part.bodyPartType = (BodyPartType)i;
			part.bossScript = this;
			part.transform.localPosition = PART_POSITIONS[i];
			bodyParts[i] = part;
		}
		head = bodyParts[(int)BodyPartType.Head];
		body = bodyParts[(int)BodyPartType.Body];
		leftHand = bodyParts[(int)BodyPartType.LeftHand];
		rightHand = bodyParts[(int)BodyPartType.RightHand];
		leftFoot = bodyParts[(int)BodyPartType.LeftFoot];
		rightFoot = bodyParts[(int)BodyPartType.RightFoot];
		headTransform = head.transform;
		head.GetComponent<SphereCollider>().radius = HEAD_RADIUS;
		// This covers every CapsuleCollider under the boss object, not only those on the five
		// parts.
		foreach (CapsuleCollider limbCollider in GetComponentsInChildren<CapsuleCollider>()) {
			limbCollider.radius = LIMB_RADIUS;
			limbCollider.height = LIMB_HEIGHT;
		}
		// The body gets no joint, and a missing Joint is how SeverBossLimb and WakeUpBoss
		// recognise a limb that is already loose.
		foreach (BodyPart part in bodyParts) {
			if (part != body) {
				part.gameObject.AddComponent<SpringJoint>().connectedBody = body.rigidbody;
			}
		}
		hitPoints = GameModel.instance.serverVars.boosDefaultHP;
	}

	/// <summary>
	/// A dead boss takes no damage, but the hit still pays its coins and leaves its wound.
	/// </summary>
	public void AttackBoss(float iDamage, float iCoins, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart) {
		if (iCoins > 0) {
			GameModel.instance.AddCoins(iCoins);
		}
		// A null part or WoundID.None pays the coins but leaves no wound.
		if (iBodyPart != null && iWoundID != WoundID.None) {
			AddWound(iBodyPart, iWoundID);
		}
		if (isDead) {
			return;
		}
		// Example: with 100 HP, four hits of 30 leave 70, 40, 10 and then -20, so the fourth hit
		// kills; from then on isDead makes later hits stop before this line.
		hitPoints -= iDamage;
		if (hitPoints <= 0) {
			KillBoss(iWeaponID, iBodyPart);
		}
	}

	/// <summary>
	/// A part keeps one wound: the first WoundScript found under it is reused, or a new one is
	/// created.
	/// </summary>
	private void AddWound(BodyPart iBodyPart, WoundID iWoundID) {
		WoundScript wound = iBodyPart.GetComponentInChildren<WoundScript>();
		int woundLevel = 1;
		if (wound == null) {
			GameObject woundGO = new GameObject("Wound", typeof(tk2dSprite));
			woundGO.transform.parent = iBodyPart.transform;
			woundGO.transform.localPosition = new Vector3(0, 0, -0.01f);
			wound = woundGO.AddComponent<WoundScript>();
			wound.bodyPart = iBodyPart.bodyPartType;
		}
		else if (wound.woundID == iWoundID) {
			woundLevel = wound.CheckIfWoundHasMoreLevel() ? wound.woundLevel + 1 : wound.woundLevel;
		}
		wound.SetWoundImage(iWoundID, woundLevel);
	}

	private void KillBoss(WeaponID iWeaponID, BodyPart iBodyPart) {
		GameModel gameModel = GameModel.instance;
		ServerVars serverVars = gameModel.serverVars;
		// Clamped so that overkill damage does not leave negative hit points.
		hitPoints = 0;
		isDead = true;
		isFruitNinjaKill = iWeaponID == WeaponID.FruitNinja;
		// Random.value lies between 0 and 1, so a chance of 0.25 makes roughly one kill in four
		// dramatic; that choice sets the coin reward and is passed to the delegate.
		bool isDramaticKill = Random.value < serverVars.dramaticKillChance;

		gameModel.sessionKillCount++;
		gameModel.playerInfo.totalKillCount++;
		gameModel.playerInfo.bossDieCount[(int)bossID]++;
		gameModel.AddCoins(isDramaticKill ? serverVars.bossKillDramaticCoins : serverVars.bossKillCoins);
		// A permanent Dead face, which also cancels any pending expression reset.
		SetBossExpression(BossExpression.Dead, true, 0);

		// Fires after the counters and coins are updated, so handlers see the new totals.
		if (bossDeathDelegate != null) {
			bossDeathDelegate(isDramaticKill, bossID, iWeaponID, iBodyPart);
		}
		gameModel.adsHandler.StartCoroutine(gameModel.adsHandler.ShowBossDeathAdsEnum());
		gameModel.adsHandler.TapjoyDoneActionKillBoss();
		// The coroutine runs on this component, so it ends without waking the boss if the object
		// is deactivated or destroyed before the wait is over.
		StartCoroutine(WakeUpBoss(serverVars.bossRecoverWaitTime));
	}

	private IEnumerator WakeUpBoss(float iWaitTime) {
		yield return new WaitForSeconds(iWaitTime);
		foreach (BodyPart part in bodyParts) {
			// Only limbs without a joint, meaning severed ones, are moved; the offset is added in
			// world space from the body's current position, then rotation and velocity are cleared
			// before the spring is reattached.
			if (part != body && part.GetComponent<Joint>() == null) {
				part.transform.position = body.transform.position + PART_POSITIONS[(int)part.bodyPartType];
				part.transform.rotation = Quaternion.identity;
				part.rigidbody.velocity = Vector3.zero;
				part.gameObject.AddComponent<SpringJoint>().connectedBody = body.rigidbody;
			}
		}
		hitPoints = GameModel.instance.serverVars.boosDefaultHP;
		isDead = false;
		isFruitNinjaKill = false;
		// Replaces the permanent Dead face that KillBoss set.
		SetBossExpression(BossExpression.Normal, true, 0);
		if (bossWokeUpDelegate != null) {
			bossWokeUpDelegate(bossID);
		}
	}

	public bool IsBossDead() {
		return isDead;
	}

	/// <summary>
	/// Makes every part kinematic; iDisableDragging also stops the player dragging the parts.
	/// </summary>
	public void LockBoss(bool iDisableDragging) {
		SetBossLocked(true, iDisableDragging);
	}

	public void UnlockBoss() {
		// Always makes the parts draggable again, even after a LockBoss call that left dragging
		// alone.
		SetBossLocked(false, true);
	}

	private void SetBossLocked(bool iLocked, bool iSetDragging) {
		foreach (BodyPart part in bodyParts) {
			part.rigidbody.isKinematic = iLocked;
			DraggableObject dragScript = part.GetComponent<DraggableObject>();
			// When iSetDragging is false, the isDraggable flags keep their current values; parts
			// without a DraggableObject are skipped.
			if (iSetDragging && dragScript != null) {
				dragScript.isDraggable = !iLocked;
			}
		}
	}

	public void SetCollidersTrigger(bool iIsTrigger) {
		foreach (BodyPart part in bodyParts) {
			// Only each part's own collider is changed, not colliders on its children.
			part.collider.isTrigger = iIsTrigger;
		}
	}

	public void SeverBossLimb(GameObject iLimbGO, bool iWithBlood) {
		BodyPart part = iLimbGO.GetComponent<BodyPart>();
		// Objects without a BodyPart are ignored.
		if (part != null) {
			SeverBossLimb(part.bodyPartType, iWithBlood);
		}
	}

	/// <summary>
	/// Breaks the limb's joint and pushes it away from the body; the body and a limb already
	/// severed are left alone. The limb is put back when the boss wakes up.
	/// </summary>
	public void SeverBossLimb(BodyPartType iBodyPartType, bool iWithBlood) {
		BodyPart part = bodyParts[(int)iBodyPartType];
		Joint joint = part.GetComponent<Joint>();
		// The body never has a joint and a severed limb has lost its own, so both return here
		// without a push or a wound.
		if (joint == null) {
			return;
		}
		// DestroyImmediate rather than Destroy, so the joint is gone at once; a second call in the
		// same frame, as in the explosion loop, then finds no joint and returns.
		DestroyImmediate(joint);
		// Pushes the limb straight away from the body; for a left hand at its starting offset
		// (-0.2, 0.05), the direction is about (-0.97, 0.24), giving a change of about (-2.91,
		// 0.73). A limb exactly on the body's centre gets no push.
		part.rigidbody.AddForce((part.transform.position - body.transform.position).normalized * SEVER_FORCE, ForceMode.VelocityChange);
		if (iWithBlood) {
			AddWound(part, WoundID.Cut);
		}
	}

	public void changeBossColour(Color iColor, float iTime) {
		StartCoroutine(ChangeColour(iColor, iTime, false));
	}

	public void changeEntireBossColour(Color iColor, float iTime, bool iIncludeHair) {
		StartCoroutine(ChangeColour(iColor, iTime, iIncludeHair));
	}

	/// <summary>
	/// Moves the parts' colour the fraction iAmount of the way to iColor at once, so repeated
	/// calls tint the boss step by step.
	/// </summary>
	public void changeBossColourTowards(Color iColor, float iAmount) {
		// Bumping the id makes any running fade stop on its next frame instead of overwriting this
		// tint. Example: two calls toward red at 0.5 from white give a half-red tint, then a
		// three-quarter red one.
		colourChangeID++;
		foreach (tk2dSprite sprite in GetBossSprites(false)) {
			sprite.color = Color.Lerp(sprite.color, iColor, iAmount);
		}
	}

	// A newer colour change stops this one.
	private IEnumerator ChangeColour(Color iColor, float iTime, bool iIncludeHair) {
		int changeID = ++colourChangeID;
		List<tk2dSprite> sprites = GetBossSprites(iIncludeHair);
		Color[] startColors = sprites.ConvertAll(iSprite => iSprite.color).ToArray();
		float startTime = Time.time;
		// A time of zero or less skips the loop and sets the final colour at once, so there is no
		// division by zero.
		while (Time.time < startTime + iTime) {
			for (int i = 0; i < sprites.Count; i++) {
				// Example: with iTime 2, at 0.5 s the sprites are 25% of the way from their start
				// colours.
				sprites[i].color = Color.Lerp(startColors[i], iColor, (Time.time - startTime) / iTime);
			}
			yield return null;
			// Checked after each yield; a fade replaced by a newer change stops here without
			// setting its final colour.
			if (changeID != colourChangeID) {
				yield break;
			}
		}
		// The last frame's fraction is below 1, so the exact colour is set here.
		foreach (tk2dSprite sprite in sprites) {
			sprite.color = iColor;
		}
	}

	private List<tk2dSprite> GetBossSprites(bool iIncludeHair) {
		List<tk2dSprite> sprites = new List<tk2dSprite>();
		foreach (BodyPart part in bodyParts) {
			// One sprite per part, in BodyPartType order; the hair, when requested and present,
			// comes last.
			sprites.Add(part.GetBodyPartSprite());
		}
		if (iIncludeHair && head.hairGO != null) {
			sprites.Add(head.hairGO.GetComponent<tk2dSprite>());
		}
		return sprites;
	}

	/// <summary>
	/// Shows the expression on the head sprite ("BossHead_<expression>" when the collection has
	/// it); unless permanent it goes back to Normal (Dead while dead) after iTime.
	/// </summary>
	public void SetBossExpression(BossExpression iBossExpression, bool iIsPermanent, float iTime) {
		bossExpression = iBossExpression;
		tk2dSprite headSprite = head.GetBodyPartSprite();
		// An id of 0 is treated as no such sprite, so the head keeps its current image while
		// bossExpression still changes.
		int spriteID = headSprite.GetSpriteIdByName("BossHead_" + iBossExpression);
		if (spriteID != 0) {
			headSprite.spriteId = spriteID;
		}
		// StopCoroutine with a string stops only coroutines started with the same string, which is
		// why ResetBossExpression is always started by name.
		StopCoroutine("ResetBossExpression");
		if (!iIsPermanent) {
			StartCoroutine("ResetBossExpression", iTime);
		}
	}

	private IEnumerator ResetBossExpression(float iTime) {
		yield return new WaitForSeconds(iTime);
		// Passes permanent so the reset does not schedule itself again; it chooses Dead if the
		// boss died in the meantime.
		SetBossExpression(isDead ? BossExpression.Dead : BossExpression.Normal, true, 0);
	}

	private void PlayAction(float iTime, BossExpression iBossExpression) {
		SetBossExpression(iBossExpression, false, iTime);
		isPlayingAction = true;
		// The timer restarts, so the latest action decides when isPlayingAction clears.
		StopCoroutine("EndAction");
		StartCoroutine("EndAction", iTime);
	}

	private IEnumerator EndAction(float iTime) {
		yield return new WaitForSeconds(iTime);
		isPlayingAction = false;
	}

	/// <summary>
	/// Each meal swells the body; with iChance percent the boss then pukes, or explodes (loses
	/// every limb) when at its fattest, and is slim again.
	/// </summary>
	public void MakeBossFatWithChanceToPukeAndExplode(int iChance) {
		// Random.Range with integers returns 0 to 99, so iChance is a percentage: 0 never triggers
		// and 100 always does. Example: at fatness 4 a meal raises it to 5, and a hit with chance
		// 20 then severs every limb instead of puking.
		fatness = Mathf.Min(fatness + 1, MAX_FATNESS);
		if (Random.Range(0, 100) < iChance) {
			if (fatness == MAX_FATNESS) {
				foreach (BodyPart part in bodyParts) {
					// The body has no joint, so SeverBossLimb skips it and only the five limbs fly
					// off.
					SeverBossLimb(part.bodyPartType, true);
				}
			}
			else {
				PlayAction(PUKE_TIME, BossExpression.Puking);
			}
			fatness = 0;
		}
		// Only x and y grow, by 0.1 per step; fatness 3 gives a scale of (1.3, 1.3, 1).
		body.transform.localScale = new Vector3(1 + fatness * FAT_STEP, 1 + fatness * FAT_STEP, 1);
	}

	public void PlayChewingAction(int iTimes) {
		// Example: three chews last 3 × 0.5 = 1.5 s.
		PlayAction(iTimes * CHEW_TIME, BossExpression.Chewing);
	}

	/// <summary>
	/// iHopForce pushes the body; hoppingLandedDelegate gets the part that first touches something
	/// other than the boss afterwards.
	/// </summary>
	public void PlayHopAction(Vector3 iHopForce) {
		// The flag is set before the push, so the next outside contact counts as the landing.
		isHopping = true;
		body.rigidbody.AddForce(iHopForce);
		// Keeps the current expression, but because it is not permanent the face returns to
		// Normal, or Dead, after HOP_TIME.
		PlayAction(HOP_TIME, bossExpression);
	}

	public void BodyPartCollided(BodyPart iBodyPart, Collision iCollision) {
		// Contacts between boss parts are ignored, and clearing isHopping means only the first
		// landing is reported.
		if (isHopping && iCollision.gameObject.tag != GHConst.TAG_BODY_PART) {
			isHopping = false;
			if (hoppingLandedDelegate != null) {
				hoppingLandedDelegate(iBodyPart);
			}
		}
	}

	public void PlayLaughLongAction() {
		PlayAction(LAUGH_LONG_TIME, BossExpression.Laughing);
	}

	public void PlayNeedCashAction() {
		PlayAction(NEED_CASH_TIME, BossExpression.NeedCash);
	}

	public void PlayOuchAction() {
		PlayAction(OUCH_TIME, BossExpression.Ouch);
	}

	public void PlaySurpriseAction() {
		PlayAction(SURPRISE_TIME, BossExpression.Surprised);
	}

	public void PlayTwitchingAction() {
		PlayAction(TWITCHING_TIME, BossExpression.Twitching);
	}

	/// <summary>
	/// Throws the chosen hand upward with a velocity change of WAVE_FORCE, then shows the waving
	/// face for one second.
	/// </summary>
	public void PlayWaveHandAction(bool iLeftHand) {
		(iLeftHand ? leftHand : rightHand).rigidbody.AddForce(Vector3.up * WAVE_FORCE, ForceMode.VelocityChange);
		PlayAction(WAVE_HAND_TIME, BossExpression.Waving);
	}
}
