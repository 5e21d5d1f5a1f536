using UnityEngine;
using System.Collections;

public class TubeManArmWeaponScript : WeaponScript {
	
	bool hitCooldown = false;
	public float cooldownAfterHit = 0.5f;
	public float pushForce = 50f;
	
	/// <summary>
	/// Pushes the boss part away from the arm and damages it, at most once every cooldownAfterHit
	/// seconds.
	/// </summary>
	protected void OnTriggerEnter (Collider iCollision) {
		if(hitCooldown) {
			return;
		}
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			Vector3 forceDirection = iCollision.gameObject.transform.position - transform.position;
			forceDirection.Normalize();
			forceDirection *= pushForce;
			iCollision.gameObject.rigidbody.AddForce(forceDirection);
			SendBossDamage(iCollision);
			StartCoroutine(HitCooldown());
		}
	}

	protected void OnTriggerStay (Collider iCollision) {
		// While the arm stays in contact, hits repeat whenever the cooldown runs out.
		OnTriggerEnter(iCollision);
	}

	private IEnumerator HitCooldown() {
		hitCooldown = true;
		yield return new WaitForSeconds(cooldownAfterHit);
		hitCooldown = false;
	}
}
