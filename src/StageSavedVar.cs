/// <summary>
/// Five stage variable keys, with values 0 to 4 in declared order.
/// </summary>
public enum StageSavedVar {
	PlaygroundSeasawPartCollect,
	PlaygroundTestPylonFlicked,
	HallwayWeaponPart,
	HallwayLastGoodBundleVersion,
	ArcadePinBallMech
}
