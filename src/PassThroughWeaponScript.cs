using UnityEngine;

/// <summary>
/// A weapon with a trigger collider: it passes through the boss, hitting the parts it enters (and,
/// with activateTriggerStay, those it stays in) once every hitBossCoolDownTime.
/// </summary>
public class PassThroughWeaponScript : WeaponScript {
	public bool activateTriggerStay = true;

	protected override void Awake() {
		base.Awake();
		collider.isTrigger = true;
	}

	public virtual void OnTriggerEnter(Collider iCollider) {
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss) {
			hasCollidedBoss = true;
			SendBossDamage(iCollider);
			StartCoroutine(RunHitCoolDownTimer());
			DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.transform.position);
			GHTool.PlaySound(collideBossSounds, iCollider.transform.position);
		}
	}

	public virtual void OnTriggerStay(Collider iCollider) {
		if (activateTriggerStay) {
			OnTriggerEnter(iCollider);
		}
	}
}
