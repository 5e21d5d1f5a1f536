using UnityEngine;

public class WeaponManagerHandler {
	public static GameObject InstantiateWeapon(GameObject iWeaponPrefab) {
		return Object.Instantiate(iWeaponPrefab) as GameObject;
	}

	public static void RemoveWeaponGO(WeaponID iWeaponID, float iDestroyTime) {
	}
}
