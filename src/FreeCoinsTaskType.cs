/// <summary>
/// Free-coin tasks; GameModel pays the saved one at start-up when flagged.
/// </summary>
public enum FreeCoinsTaskType {
	facebook,
	twitter,
	ghWebsite,
	checkOutGames,
	checkOutVideos
}
