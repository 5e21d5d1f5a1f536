/// <summary>
/// Boss ids; the value indexes the player's per-boss kill counts.
/// </summary>
public enum BossID {
	Default
}
