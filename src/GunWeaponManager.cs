using UnityEngine;

public class GunWeaponManager : WeaponManager {
	protected Transform muzzleTransform;
	protected int[] ammoCount;
	protected int ammoRemain;
	protected float[] reloadTime;
	protected float[] accuracyAngle;
	protected float pumpDist;
	protected GameObject[] shotPSOnBulletCreationPrefab;

	protected virtual void ReloadGun() {
	}
}
