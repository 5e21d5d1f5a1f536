using UnityEngine;

public class PassThroughWeaponScript : WeaponScript {
	protected bool activateTriggerStay;

	public virtual void OnTriggerEnter(Collider iCollider) {
	}

	public virtual void OnTriggerStay(Collider iCollider) {
	}
}
