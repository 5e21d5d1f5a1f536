using UnityEngine;

public class GrenadeWeaponScript : WeaponScript {
	public virtual void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition) {
	}
}
