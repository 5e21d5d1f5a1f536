/*
 * The persistent hub that other scripts reach through the static instance. Awake loads the save,
 * or starts a new one stamped with the install time, creates the service objects, finds the ads
 * handler and loads the objective table. Start checks the daily reward, pays a pending free-coin
 * task and starts a periodic autosave. Coins, diamonds and hearts go into PlayerInfo together with
 * running totals and per-income-type tallies. Objective changes are copied into PlayerInfo so that
 * they are saved. The instance and serverVars are only set once Awake has run.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The persistent game object's script: the save, the services and the economy. The object also
/// holds Localization and MessageController, and a child "AdsHandler".
/// </summary>
public class GameModel : MonoBehaviour {
    public delegate void ChangedLanguageDelegate(Language iLanguage);

    /// <summary>
    /// Set in Awake; a second GameModel's Awake would replace it.
    /// </summary>
    public static GameModel instance;
    /// <summary>
    /// Called by the language setter after both the static field and the save have been updated.
    /// </summary>
    public static ChangedLanguageDelegate changedLanguageDelegate;
    public static string appVersion = "1.0";
    public static bool isPreReleaseBuild;
    public static bool isTestMode;
    public static bool isAmazonAppStore;
    // A build setting: the rated-R build shows the gory content and uses the rated-R ad ids.
    public static bool isRatedR;
    public static ScreenRatio screenRatio;
    public static ScreenRatioHUD screenRatioHUD;

    /// <summary>
    /// Backing field for the language property; it mirrors playerInfo.language.
    /// </summary>
    static Language currentLanguage;

    public PlayerInfo playerInfo;
    public ServerVars serverVars;
    public ServerHandler serverHandler;
    public StatsHandler statsHandler;
    public IAPHandler iAPHandler;
    public FontModel fontModel;
    public AdsHandler adsHandler;
    /// <summary>
    /// A field on the model, not in the save, so it counts only the kills since the game was
    /// launched.
    /// </summary>
    public int sessionKillCount;

    /// <summary>
    /// Indexed by ObjectiveID and filled by LoadObjectives.
    /// </summary>
    ObjectiveInfo[] objectiveInfos;
    /// <summary>
    /// Filled lazily by GetWeaponInfo, one entry per WeaponID.
    /// </summary>
    WeaponInfo[] weaponInfos = new WeaponInfo[GHConst.WEAPON_ID_COUNT];

    void Awake() {
        instance = this;
        // Keeps this object, and with it the save and the services, across scene loads.
        DontDestroyOnLoad(gameObject);
        // Computed once at start-up; IsIPhone and IsIPad compute the ratio again on every call.
        screenRatio = GetScreenRatio();
        screenRatioHUD = GetScreenRatioHUD();

        // A null result is what marks a new save.
        playerInfo = SaveLoad.ReadSaveFile<PlayerInfo>(GetSaveFileName());
        bool isNewSave = playerInfo == null;
        if (isNewSave) {
            playerInfo = new PlayerInfo();
            playerInfo.installedDateTime = GetCurrentDateTime();
        }
        else if (GetCurrentDateTime().Date > playerInfo.installedDateTime.Date) {
            playerInfo.isFirstDayPlaying = false;
        }
        currentLanguage = playerInfo.language;

        serverVars = new ServerVars();
        serverHandler = new ServerHandler();
        statsHandler = new StatsHandler();
        iAPHandler = new IAPHandler();
        fontModel = new FontModel();
        // The object must have a child named AdsHandler, or this call throws.
        adsHandler = transform.Find("AdsHandler").GetComponent<AdsHandler>();

        // Must come after playerInfo is ready, because it reads and writes the objective arrays.
        LoadObjectives(isNewSave);
        // Subscribed to a static delegate; OnDestroy removes it, so a destroyed model stops
        // receiving calls.
        ObjectiveInfo.collectRewardNowDelegate += CollectRewardNowHandler;
    }

    void Start() {
        adsHandler.CheckDailyReward();
        // The free-coin task's page was open when the game was closed.
        if (playerInfo.needToRewardFreeCoinTaskOnStartUp) {
            playerInfo.needToRewardFreeCoinTaskOnStartUp = false;
            adsHandler.RewardFreeCoinTask(playerInfo.currentFreeCoinsTaskType);
        }
        StartCoroutine(AutoSaveEnum());
    }

    IEnumerator AutoSaveEnum() {
        while (true) {
            // The period is read again on every pass, so a changed autoSaveDuration applies from
            // the next wait.
            yield return new WaitForSeconds(serverVars.autoSaveDuration);
            SaveGame();
        }
    }

    // Back from an ad or a web page: collects what the video ads and the offer wall paid meanwhile.
    void OnApplicationPause(bool iPaused) {
        // Only the resume matters; the pause itself does nothing.
        if (iPaused) {
            return;
        }
        if (adsHandler.checkFlurryCount > 0) {
            adsHandler.CheckFlurryRewards();
        }
        if (adsHandler.needToCheckTapjoy) {
            adsHandler.needToCheckTapjoy = false;
            adsHandler.UpdateTapjoyUserBalance();
        }
    }

    void OnDestroy() {
        ObjectiveInfo.collectRewardNowDelegate -= CollectRewardNowHandler;
    }

    public static Language language {
        get { return currentLanguage; }
        // The setter writes the save as well, so it needs instance to exist.
        set {
            currentLanguage = value;
            instance.playerInfo.language = value;
            if (changedLanguageDelegate != null) {
                changedLanguageDelegate(value);
            }
        }
    }

    #region Platform

    public static bool IsIPhone() {
        return Application.platform == RuntimePlatform.IPhonePlayer && GetScreenRatio() != ScreenRatio.iPad;
    }

    public static bool IsIPad() {
        return Application.platform == RuntimePlatform.IPhonePlayer && GetScreenRatio() == ScreenRatio.iPad;
    }

    public static bool IsHudIPad() {
        return screenRatioHUD == ScreenRatioHUD.ipad3_4;
    }

    public static bool IsAndroid() {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsRatedR() {
        return isRatedR;
    }

    // The screen's long side over its short side, matched to the nearest ratio (listed in the
    // enum's order): 3:2, 16:9, 4:3 and, for the HUD, 16:10.
    static ScreenRatio GetScreenRatio() {
        // Example: 1136×640 gives 1.775, nearest to 16/9, so index 1; 1024×768 gives 1.333, so
        // index 2.
        float[] ratios = { 3f / 2f, 16f / 9f, 4f / 3f };
        return (ScreenRatio)Nearest(ratios);
    }

    static ScreenRatioHUD GetScreenRatioHUD() {
        float[] ratios = { 3f / 2f, 16f / 9f, 4f / 3f, 16f / 10f };
        return (ScreenRatioHUD)Nearest(ratios);
    }

    static int Nearest(float[] iRatios) {
        // Long side over short side, so portrait and landscape give the same ratio.
        float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        int nearest = 0;
        for (int i = 1; i < iRatios.Length; i++) {
            // The strict less-than keeps the earlier ratio on a tie. Example: 1280×800 gives 1.6,
            // which is exactly 16:10 for the HUD but 3:2 in the shorter list.
            if (Mathf.Abs(iRatios[i] - ratio) < Mathf.Abs(iRatios[nearest] - ratio)) {
                nearest = i;
            }
        }
        return nearest;
    }

    public static string GetBattleRunLink() {
        return "http://www.studio.example/battlerun";
    }

    public int GetAppStoreAppID() {
        return 100000001;
    }

    public string GetAndroidAppID() {
        return "com.studio.example";
    }

    #endregion
    #region Save

    public string GetSaveFileName() {
        return "PlayerSave";
    }

    public void SaveGame() {
        playerInfo.Save();
    }

    public DateTime GetCurrentDateTime() {
        // Every date check in this class adds the saved offset to the device's local time.
        return DateTime.Now + playerInfo.deviceTimeOffset;
    }

    public int GetStageSavedVar(StageID iStageID, StageSavedVar iStageSavedVar) {
        return GetStageSavedVars(iStageID)[(int)iStageSavedVar];
    }

    public void SetStageSavedVar(StageID iStageID, StageSavedVar iStageSavedVar, int iValue) {
        GetStageSavedVars(iStageID)[(int)iStageSavedVar] = iValue;
    }

    int[] GetStageSavedVars(StageID iStageID) {
        PlayerInfo p = playerInfo;
        // StageID values index these twelve arrays; a value above 11 throws
        // IndexOutOfRangeException.
        int[][] allSavedVars = { p.stage0SavedVars, p.stage1SavedVars, p.stage2SavedVars, p.stage3SavedVars, p.stage4SavedVars, p.stage5SavedVars,
                                 p.stage6SavedVars, p.stage7SavedVars, p.stage8SavedVars, p.stage9SavedVars, p.stage10SavedVars, p.stage11SavedVars };
        return allSavedVars[(int)iStageID];
    }

    #endregion
    #region Economy

    public void AddCoins(float iCoins) {
        // This overload records no income type; creating the MessageAddCoins is the whole
        // notification, and the object is not kept.
        playerInfo.coins += iCoins;
        playerInfo.totalCoinsEarnt += iCoins;
        new MessageAddCoins(iCoins);
    }

    public void AddCoins(float iCoins, float iCoinsOnGround, IncomeType iIncomeType) {
        playerInfo.coins += iCoins;
        playerInfo.totalCoinsEarnt += iCoins;
        playerInfo.coinsEarntType[(int)iIncomeType] += iCoins;
        new MessageAddCoins(iCoins, iCoinsOnGround);
    }

    public void AddDiamonds(float iDiamonds, float iDiamondsOnGround, IncomeType iIncomeType) {
        // Unlike coins, diamonds send no message.
        playerInfo.diamonds += iDiamonds;
        playerInfo.totalDiamondsEarnt += iDiamonds;
        playerInfo.diamondsEarntType[(int)iIncomeType] += iDiamonds;
    }

    public void AddHearts(float iHearts, IncomeType iIncomeType) {
        // Revives are truncated to a whole number while the totals keep the fraction: 1.5 hearts
        // give 1 revive but add 1.5 to the totals.
        playerInfo.revives += (int)iHearts;
        playerInfo.totalHeartsEarnt += iHearts;
        playerInfo.heartsEarntType[(int)iIncomeType] += iHearts;
    }

    public void SpendCoins(float iCoins) {
        // No balance check is made here; HasEnoughCoins answers that separately.
        playerInfo.coins -= iCoins;
    }

    public bool HasEnoughCoins(float iCoins) {
        return playerInfo.coins >= iCoins;
    }

    // The HUD's coin counter, top left of the play scene's view.
    public Vector3 GetMenuCoinPositionInPlayScene() {
        return new Vector3(-1.2f, 0.8f, 0);
    }

    // Save level below 0: locked; 0: unlocked; 1 and up: maxed (the weapons have two levels).
    public WeaponInfo GetWeaponInfo(WeaponID iWeaponID) {
        int index = (int)iWeaponID;
        // One WeaponInfo per weapon is cached, but its level is read from the save on every call,
        // so save changes show up; -1 is locked, 0 unlocked and 2 maxed.
        if (weaponInfos[index] == null) {
            weaponInfos[index] = new WeaponInfo();
        }
        int level = playerInfo.weaponLevel[index];
        weaponInfos[index].SetWeaponLevel(level < 0 ? WeaponLevel.Locked : (level == 0 ? WeaponLevel.Unlocked : WeaponLevel.Maxed));
        return weaponInfos[index];
    }

    #endregion
    #region Objectives

    // Documents/Objectives: ID, reward coins, diamonds, hearts, XP, boss face, starting state, then
    // a title and a description per language. A new save takes the starting states.
    void LoadObjectives(bool iIsNewSave) {
        objectiveInfos = new ObjectiveInfo[GHConst.OBJECTIVE_ID_COUNT];
        TextAsset table = (TextAsset)Resources.Load("Documents/Objectives", typeof(TextAsset));
        string[] lines = table.text.Split('\n');
        // Starts at 1 to skip the header row; blank lines, including a trailing one, are skipped.
        for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
            if (lines[lineIndex].Trim() == string.Empty) {
                continue;
            }
            string[] values = GHTool.ParseRow(lines[lineIndex]);
            // Enum.Parse throws on an unknown name, so every row must name a real ObjectiveID,
            // ObjectiveState and BossID.
            ObjectiveID id = (ObjectiveID)Enum.Parse(typeof(ObjectiveID), values[0]);
            int i = (int)id;
            // Only a new save takes the starting state from the table; an existing save keeps its
            // own state.
            if (iIsNewSave) {
                playerInfo.objectiveID[i] = id;
                playerInfo.objectiveState[i] = (ObjectiveState)Enum.Parse(typeof(ObjectiveState), values[6]);
            }
            string[] titles = new string[GHConst.LANGUAGE_COUNT];
            string[] descriptions = new string[GHConst.LANGUAGE_COUNT];
            for (int l = 0; l < GHConst.LANGUAGE_COUNT; l++) {
                // Two columns per language after the seventh: with one language, the title is
                // column 7 and the description column 8.
                titles[l] = values[7 + 2 * l];
                descriptions[l] = values[8 + 2 * l];
            }
            objectiveInfos[i] = new ObjectiveInfo(id, playerInfo.objectiveState[i], titles, descriptions, int.Parse(values[1]), int.Parse(values[2]),
                                                  int.Parse(values[3]), int.Parse(values[4]), (BossID)Enum.Parse(typeof(BossID), values[5]), playerInfo.objectiveCompleteCount[i]);
        }
    }

    public ObjectiveInfo GetObjectiveInfo(ObjectiveID iObjectiveID) {
        return objectiveInfos[(int)iObjectiveID];
    }

    public void UnlockObjective(ObjectiveID iObjectiveID) {
        ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
        info.UnlockObjective();
        // An unlocked objective is shown at once: the scripts complete only objectives being shown.
        info.ShowObjective();
        // Copied after ShowObjective, so the saved state is the one being shown.
        playerInfo.objectiveState[(int)iObjectiveID] = info.objectiveState;
    }

    public void CompleteObjective(ObjectiveID iObjectiveID) {
        ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
        // The count and the Completed state are written to the save before the ObjectiveInfo
        // completes itself.
        info.objectiveCompleteCount++;
        playerInfo.objectiveCompleteCount[(int)iObjectiveID] = info.objectiveCompleteCount;
        playerInfo.objectiveState[(int)iObjectiveID] = ObjectiveState.Completed;
        info.CompleteObjective();
    }

    void CollectRewardNowHandler(ObjectiveID iObjectiveID) {
        ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
        // Marked Collected before the rewards are paid; all three currencies are tallied under
        // IncomeType.Crown, and XP is added directly.
        playerInfo.objectiveState[(int)iObjectiveID] = ObjectiveState.Collected;
        AddCoins(info.rewardCoin, 0, IncomeType.Crown);
        AddDiamonds(info.rewardDiamond, 0, IncomeType.Crown);
        AddHearts(info.rewardHeart, IncomeType.Crown);
        playerInfo.xp += info.rewardXP;
    }

    #endregion
}
