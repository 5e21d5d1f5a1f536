using UnityEngine;
using System.Collections;

/// <summary>
/// A gun standing at gunPosition: while the touch is held it shoots from its child "Muzzle" toward
/// the touch, one round a shot every coolDownAutoFire, and reloads over reloadTime when empty.
/// The arrays are indexed by GetWeaponLevel().
/// </summary>
public class GunWeaponManager : WeaponManager {
	public Vector3 gunPosition = new Vector3(-1.2f, -0.2f, 0);
	public int[] ammoCount = new int[] {100, 100};
	public float[] reloadTime = new float[] {4f, 3f};
	// The spread of the shots, in degrees.
	public float[] accuracyAngle = new float[] {0, 0};
	public float pumpDist = 0.1f;
	public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[2];

	protected Transform muzzleTransform;
	protected int ammoRemain;
	protected bool isReloading;

	protected override void Awake() {
		base.Awake();
		muzzleTransform = theTransform.Find("Muzzle");
	}

	public override void InitWeaponManager(WeaponID iWeaponID) {
		base.InitWeaponManager(iWeaponID);
		theTransform.position = gunPosition;
		ammoRemain = ammoCount[GetWeaponLevel()];
	}

	// The shot's began position is the touch and its ended position the muzzle.
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		if (iTouchType == TouchType.OnEnded || isReloading || coolDownTimer > 0) {
			return;
		}
		coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
		CreateWeapon(iTouchedGO, iEndedPos, muzzleTransform.position, launchForce, iTouchType);
		ammoRemain--;
		if (ammoRemain <= 0) {
			ReloadGun();
		}
	}

	protected virtual void ReloadGun() {
		StartCoroutine(Reload());
	}

	private IEnumerator Reload() {
		isReloading = true;
		yield return new WaitForSeconds(reloadTime[GetWeaponLevel()]);
		ammoRemain = ammoCount[GetWeaponLevel()];
		isReloading = false;
	}
}
