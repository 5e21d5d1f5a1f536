using UnityEngine;

public class WeaponManagerHandler {
	public static GameObject InstantiateWeapon(GameObject iWeaponPrefab) {
		return null;
	}

	public static void RemoveWeaponGO(WeaponID iWeaponID, float iDestroyTime) {
	}
}
