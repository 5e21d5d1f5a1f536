using UnityEngine;
using System;

public class GameModel : MonoBehaviour {
    public delegate void ChangedLanguageDelegate(Language iLanguage);

    public static GameModel instance;
    public static ChangedLanguageDelegate changedLanguageDelegate;
    public static Language language;
    public static string appVersion;
    public static bool isPreReleaseBuild;
    public static bool isTestMode;
    public static bool isAmazonAppStore;
    public static ScreenRatio screenRatio;
    public static ScreenRatioHUD screenRatioHUD;

    public PlayerInfo playerInfo;
    public ServerVars serverVars;
    public ServerHandler serverHandler;
    public StatsHandler statsHandler;
    public IAPHandler iAPHandler;
    public FontModel fontModel;
    public AdsHandler adsHandler;
    public int sessionKillCount;

    void Awake() {
        instance = this;
        playerInfo = new PlayerInfo();
        serverVars = new ServerVars();
        serverHandler = new ServerHandler();
        statsHandler = new StatsHandler();
        iAPHandler = new IAPHandler();
        fontModel = new FontModel();
        adsHandler = GetComponent<AdsHandler>();
    }

    public static bool IsIPhone() {
        return false;
    }

    public static bool IsIPad() {
        return false;
    }

    public static bool IsHudIPad() {
        return false;
    }

    public static bool IsAndroid() {
        return false;
    }

    public static bool IsRatedR() {
        return false;
    }

    public static string GetBattleRunLink() {
        return null;
    }

    public int GetAppStoreAppID() {
        return 0;
    }

    public string GetAndroidAppID() {
        return null;
    }

    public string GetSaveFileName() {
        return null;
    }

    public void SaveGame() {
    }

    public DateTime GetCurrentDateTime() {
        return default(DateTime);
    }

    public void AddCoins(float iCoins) {
    }

    public void AddCoins(float iCoins, float iCoinsOnGround, IncomeType iIncomeType) {
    }

    public void AddDiamonds(float iDiamonds, float iDiamondsOnGround, IncomeType iIncomeType) {
    }

    public void AddHearts(float iHearts, IncomeType iIncomeType) {
    }

    public void SpendCoins(float iCoins) {
    }

    public bool HasEnoughCoins(float iCoins) {
        return false;
    }

    public Vector3 GetMenuCoinPositionInPlayScene() {
        return Vector3.zero;
    }

    public int GetStageSavedVar(StageID iStageID, StageSavedVar iStageSavedVar) {
        return 0;
    }

    public void SetStageSavedVar(StageID iStageID, StageSavedVar iStageSavedVar, int iValue) {
    }

    public ObjectiveInfo GetObjectiveInfo(ObjectiveID iObjectiveID) {
        return null;
    }

    public void UnlockObjective(ObjectiveID iObjectiveID) {
    }

    public void CompleteObjective(ObjectiveID iObjectiveID) {
    }

    public WeaponInfo GetWeaponInfo(WeaponID iWeaponID) {
        return null;
    }
}
