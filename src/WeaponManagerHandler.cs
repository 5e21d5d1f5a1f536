using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates the weapons and keeps them, oldest first, so that a manager over its maximum count can
/// remove the oldest weapon of its ID.
/// </summary>
public class WeaponManagerHandler {
	private static List<WeaponScript> weapons = new List<WeaponScript>();

	public static GameObject InstantiateWeapon(GameObject iWeaponPrefab) {
		GameObject weaponGO = Object.Instantiate(iWeaponPrefab) as GameObject;
		WeaponScript weaponScript = weaponGO.GetComponent<WeaponScript>();
		weapons.RemoveAll(iWeapon => iWeapon == null);
		if (weaponScript != null) {
			weapons.Add(weaponScript);
		}
		return weaponGO;
	}

	// The weapon goes through its DestroyWeapon, after iDestroyTime.
	public static void RemoveWeaponGO(WeaponID iWeaponID, float iDestroyTime) {
		weapons.RemoveAll(iWeapon => iWeapon == null);
		WeaponScript oldest = weapons.Find(iWeapon => iWeapon.weaponID == iWeaponID);
		if (oldest != null) {
			weapons.Remove(oldest);
			oldest.StartCoroutine(oldest.DestroyWeaponSoon(iDestroyTime));
		}
	}
}
