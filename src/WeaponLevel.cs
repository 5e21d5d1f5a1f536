// Unlocked and Maxed are the level indexes 0 and 1 (WaterGunWeaponManager casts the index).
public enum WeaponLevel {
	Locked = -1,
	Unlocked,
	Maxed
}
