// A weapon's level from the save, for the managers; a change raises updatedWeaponLevelDelegate.
public class WeaponInfo {
	public delegate void UpdatedWeaponLevelDelegate(WeaponLevel iWeaponLevel);

	public UpdatedWeaponLevelDelegate updatedWeaponLevelDelegate;
	public WeaponLevel weaponLevel;

	public void SetWeaponLevel(WeaponLevel iWeaponLevel) {
		if (iWeaponLevel != weaponLevel && updatedWeaponLevelDelegate != null) {
			updatedWeaponLevelDelegate(iWeaponLevel);
		}
		weaponLevel = iWeaponLevel;
	}
}
