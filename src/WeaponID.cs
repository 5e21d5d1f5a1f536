/// <summary>
/// None is 0, and NONE is a separate last value, 15.
/// </summary>
public enum WeaponID {
	None,
	ThrowingKnife,
	Thumbtack,
	VampireStake,
	TinySpider,
	TubeMan,
	ThorsHammer,
	VikingSword,
	VortexGrenade,
	WaterGun,
	WitchCauldron,
	TestRope,
	FruitNinja,
	Landmine,
	StageWeapon,
	NONE
}
