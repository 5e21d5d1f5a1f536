/// <summary>
/// Locked is 0, the default, and Unlocked is 1.
/// </summary>
public enum StageState {
	Locked,
	Unlocked
}
