/// <summary>
/// A save file that holds the flag for battle-run ads.
/// </summary>
public class ServerVars : SaveFile {
    public bool needToShowBattleRunAds;
}
