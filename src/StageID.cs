/// <summary>
/// Stage identifiers, with values 0 (HighSchool) to 4 (FishMarket).
/// </summary>
public enum StageID {
	HighSchool,
	Spaceship,
	Arcade,
	FastFood,
	FishMarket
}
