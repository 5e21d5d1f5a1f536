using UnityEngine;

public class BossScript : MonoBehaviour {
	public delegate void BossDeathDelegate(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart);
	public delegate void BossWokeUpDelegate(BossID iBossID);
	public delegate void HoppingLandedDelegate(BodyPart iBodyPart);

	public static BossDeathDelegate bossDeathDelegate;
	public static BossWokeUpDelegate bossWokeUpDelegate;
	public HoppingLandedDelegate hoppingLandedDelegate;

	public BodyPart head;
	public BodyPart body;
	public BodyPart leftHand;
	public BodyPart rightHand;
	public BodyPart leftFoot;
	public BodyPart rightFoot;
	public Transform headTransform;

	public bool isPlayingAction;
	public bool isFruitNinjaKill;

	public void AttackBoss(float iDamage, float iCoins, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart) {
	}

	public bool IsBossDead() {
		return false;
	}

	public void LockBoss(bool iLock) {
	}

	public void UnlockBoss() {
	}

	public void SetCollidersTrigger(bool iIsTrigger) {
	}

	public void SeverBossLimb(GameObject iLimbGO, bool iWithBlood) {
	}

	public void SeverBossLimb(BodyPartType iBodyPartType, bool iWithBlood) {
	}

	public void changeBossColour(Color iColor, float iTime) {
	}

	public void changeBossColourTowards(Color iColor, float iTime) {
	}

	public void changeEntireBossColour(Color iColor, float iTime, bool iIncludeHair) {
	}

	public void SetBossExpression(BossExpression iBossExpression, bool iTemporary, float iTime) {
	}

	public void MakeBossFatWithChanceToPukeAndExplode(int iChance) {
	}

	public void PlayChewingAction(int iTimes) {
	}

	public void PlayHopAction(Vector3 iPosition) {
	}

	public void PlayLaughLongAction() {
	}

	public void PlayNeedCashAction() {
	}

	public void PlayOuchAction() {
	}

	public void PlaySurpriseAction() {
	}

	public void PlayTwitchingAction() {
	}

	public void PlayWaveHandAction(bool iLeftHand) {
	}
}
