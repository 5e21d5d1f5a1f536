/*
 * Start hands the timing to a coroutine. When fuseTime has passed, the coroutine plays the
 * explosion with the inherited radius and force settings, damages body-part colliders inside that
 * radius, and then destroys the weapon.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Explodes fuseTime after it is thrown, damaging the boss parts in explosionRadius.
/// </summary>
public class GrenadeWeaponScript : WeaponScript {
	public float fuseTime = 2f;

	protected override void Start() {
		base.Start();
		StartCoroutine(ExplodeAfterFuse());
	}

	private IEnumerator ExplodeAfterFuse() {
		yield return new WaitForSeconds(fuseTime);
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, theTransform.position);
		DestroyWeapon();
	}

	public virtual void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition) {
		DoExplosion(GetExplosionPrefabOnBoss(), iPower, explosionTorque, iRadius, iUpwardMult, iPosition);
		// OverlapSphere returns colliders, so a body part with several colliders in range gets one
		// SendBossDamage call for each of them.
		foreach (Collider hit in Physics.OverlapSphere(iPosition, iRadius)) {
			if (hit.gameObject.tag == GHConst.TAG_BODY_PART) {
				SendBossDamage(hit);
			}
		}
	}
}
