/// <summary>
/// The player's save.
/// </summary>
public class PlayerInfo : SaveFile {
    public bool IsHacker() {
        return isHacker;
    }

    /// <summary>
    /// True only when totalIAPBought is exactly zero.
    /// </summary>
    public bool IsACheapPlayer() {
        return totalIAPBought == 0;
    }

    public void IncrementObjectiveCount() {
        objectivesCompleted++;
    }
}
