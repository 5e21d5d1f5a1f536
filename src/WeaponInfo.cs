public class WeaponInfo {
	public delegate void UpdatedWeaponLevelDelegate(WeaponLevel iWeaponLevel);

	public UpdatedWeaponLevelDelegate updatedWeaponLevelDelegate;
	public WeaponLevel weaponLevel;
}
