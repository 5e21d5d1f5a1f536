public class GunWeaponScript : WeaponScript {
	protected WoundID woundID;
}
