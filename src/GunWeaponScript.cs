using UnityEngine;

// A bullet: spent on its first contact.
public class GunWeaponScript : WeaponScript {
	protected override void OnCollisionEnter(Collision iCollision) {
		base.OnCollisionEnter(iCollision);
		DestroyWeapon();
	}
}
