public enum WeaponLevel {
	Locked,
	Unlocked,
	Maxed
}
