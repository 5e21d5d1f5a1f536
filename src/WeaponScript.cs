using UnityEngine;
using System.Collections;

public class WeaponScript : MonoBehaviour {
	public delegate void DestroyWeaponDelegate(WeaponScript iWeaponScript);

	public DestroyWeaponDelegate destroyWeaponDelegate;
	public WeaponID weaponID;
	public float destroyTime;
	public float damage = 10;
	public float coins = 1;

	protected Transform theTransform;
	protected int weaponLevelInInt;
	protected bool hasCollided;
	protected bool hasCollidedBoss;

	protected float explosionForce;
	protected float explosionTorque;
	protected float explosionRadius;
	protected float explosionUpwardMult;
	protected GameObject[] explosionPSOnBossPrefab;
	protected GameObject destroyPSPrefab;

	protected AudioClip[] collideBossSounds;
	protected AudioClip[] collideWallSounds;
	protected AudioClip[] creationSounds;
	protected AudioClip[] explosionSounds;

	protected virtual void Start() {
		theTransform = transform;
	}

	protected virtual void Update() {
	}

	public void InitWeaponScript(GameObject iTouchedGO, Vector3 iWeaponPosition, WeaponLevel iWeaponLevel) {
		transform.position = iWeaponPosition;
	}

	public virtual void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel) {
	}

	protected virtual void OnCollisionEnter(Collision iCollision) {
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			SendBossDamage(iCollision);
		}
	}

	public virtual void DestroyWeapon() {
	}

	protected virtual void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
	}

	protected GameObject GetExplosionPrefabOnBoss() {
		return null;
	}

	protected void SendBossDamage(Collider iCollider) {
		SendBossDamage(iCollider.GetComponent<BodyPart>());
	}

	protected void SendBossDamage(Collision iCollision) {
		SendBossDamage(iCollision.collider);
	}

	protected void SendBossDamage(BodyPart iBodyPart) {
		PlayScene.instance.GetBoss().AttackBoss(damage, coins, WoundID.Bruise, weaponID, iBodyPart);
	}

	protected IEnumerator RunHitCoolDownTimer() {
		yield break;
	}
}
