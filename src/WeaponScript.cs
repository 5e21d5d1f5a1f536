using UnityEngine;
using System.Collections;

/// <summary>
/// A launched weapon. Its first hit on a boss part damages the boss (hasCollided keeps it to one
/// hit unless a subclass clears it); arrays are indexed by weaponLevelInInt (0 normal, 1 maxed).
/// </summary>
public class WeaponScript : MonoBehaviour {
	public delegate void DestroyWeaponDelegate(WeaponScript iWeaponScript);

	public DestroyWeaponDelegate destroyWeaponDelegate;
	public WeaponID weaponID;
	// How long a weapon over its manager's maximum count stays before it is removed.
	public float destroyTime;
	public float[] damage = new float[] {10, 20};
	public float[] coins = new float[] {1, 2};
	public WoundID woundID = WoundID.Bruise;
	public float hitBossCoolDownTime = 0.5f;

	public float explosionForce;
	public float explosionTorque;
	public float explosionRadius = 0.5f;
	public float explosionUpwardMult;
	public GameObject[] explosionPSOnBossPrefab = new GameObject[2];
	// Used instead of explosionPSOnBossPrefab in the rated-R build where set.
	public GameObject[] explosionPSRROnBossPrefab = new GameObject[2];
	public GameObject destroyPSPrefab;

	public AudioClip[] collideBossSounds;
	public AudioClip[] collideWallSounds;
	public AudioClip[] creationSounds;
	public AudioClip[] explosionSounds;

	protected Transform theTransform;
	protected int weaponLevelInInt;
	protected bool hasCollided;
	protected bool hasCollidedBoss;

	protected virtual void Awake() {
		theTransform = transform;
	}

	protected virtual void Start() {
		GHTool.PlaySound(creationSounds, theTransform.position);
	}

	protected virtual void Update() {
	}

	public void InitWeaponScript(GameObject iTouchedGO, Vector3 iWeaponPosition, WeaponLevel iWeaponLevel) {
		InitWeaponScript(iWeaponPosition, (int)iWeaponLevel);
	}

	public virtual void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel) {
		theTransform.position = iWeaponPosition;
		weaponLevelInInt = iWeaponLevel;
	}

	protected virtual void OnCollisionEnter(Collision iCollision) {
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (!hasCollided) {
				hasCollided = true;
				SendBossDamage(iCollision);
				DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
			}
		}
		else if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
			GHTool.PlaySound(collideWallSounds, theTransform.position);
		}
	}

	protected GameObject GetExplosionPrefabOnBoss() {
		if (GameModel.IsRatedR() && explosionPSRROnBossPrefab[weaponLevelInInt] != null) {
			return explosionPSRROnBossPrefab[weaponLevelInInt];
		}
		return explosionPSOnBossPrefab[weaponLevelInInt];
	}

	protected virtual void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
		if (iExplosionPrefab != null) {
			PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, iPosition, Quaternion.identity);
		}
		GHTool.PlaySound(explosionSounds, iPosition);
		PushBodies(iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}

	// Pushes and spins (about z) every other body in the radius.
	protected void PushBodies(float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
		foreach (Collider hit in Physics.OverlapSphere(iPosition, iRadius)) {
			Rigidbody body = hit.attachedRigidbody;
			if (body != null && body != rigidbody) {
				body.AddTorque(0, 0, iTorque);
				body.AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
			}
		}
	}

	protected void SendBossDamage(Collider iCollider) {
		SendBossDamage(iCollider.GetComponent<BodyPart>());
	}

	protected void SendBossDamage(Collision iCollision) {
		SendBossDamage(iCollision.collider);
	}

	protected void SendBossDamage(BodyPart iBodyPart) {
		iBodyPart.bossScript.AttackBoss(damage[weaponLevelInInt], coins[weaponLevelInInt], woundID, weaponID, iBodyPart);
	}

	// Lets the weapon hit the boss again after hitBossCoolDownTime.
	protected IEnumerator RunHitCoolDownTimer() {
		yield return new WaitForSeconds(hitBossCoolDownTime);
		hasCollidedBoss = false;
	}

	/// <summary>
	/// Tells the manager once that the weapon is gone, then destroys it.
	/// </summary>
	public virtual void DestroyWeapon() {
		DestroyWeaponDelegate handlers = destroyWeaponDelegate;
		destroyWeaponDelegate = null;
		if (handlers != null) {
			handlers(this);
		}
		Destroy(gameObject);
	}

	public IEnumerator DestroyWeaponSoon(float iDelay) {
		yield return new WaitForSeconds(iDelay);
		DestroyWeapon();
	}
}
