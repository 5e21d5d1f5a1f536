/*
 * Pushes a boss body part away from the arm by pushForce and damages it. OnTriggerStay repeats the
 * same check, so steady contact hits once per cooldownAfterHit seconds.
 */
using UnityEngine;
using System.Collections;

public class TubeManArmWeaponScript : WeaponScript {
	
	bool hitCooldown = false;
	public float cooldownAfterHit = 0.5f;
	public float pushForce = 50f;
	
	protected void OnTriggerEnter (Collider iCollider) {
		if(hitCooldown) {
			return;
		}
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
			Vector3 forceDirection = iCollider.gameObject.transform.position - transform.position;
			forceDirection.Normalize();
			// Normalizing first makes the push equal to pushForce whatever the distance.
			forceDirection *= pushForce;
			iCollider.gameObject.rigidbody.AddForce(forceDirection);
			SendBossDamage(iCollider);
			// The cooldown flag is set at once and cleared after cooldownAfterHit (0.5 by
			// default).
			StartCoroutine(HitCooldown());
		}
	}

	protected void OnTriggerStay (Collider iCollider) {
		OnTriggerEnter(iCollider);
	}

	private IEnumerator HitCooldown() {
		hitCooldown = true;
		yield return new WaitForSeconds(cooldownAfterHit);
		hitCooldown = false;
	}
}
