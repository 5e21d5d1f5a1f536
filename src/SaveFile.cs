/*
 * Holds the player's whole persistent state as one serializable object: currencies and progress,
 * per-weapon, per-boss, per-stage and per-objective arrays, purchase, spending and earning
 * statistics, and a large block of gameplay, pricing and ad-share values. Field initializers set
 * most defaults, and the constructor then sets the values that need code, such as weapon levels,
 * the first unlocked stage and boss, and the saved price table. The Save overloads pass the object
 * to SaveLoad.WriteSaveFile under either the current save name or a version-keyed backup name.
 * PrintSaveFile returns a readable text dump of part of the fields.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Marked serializable so that serializers requiring the attribute can process the object that Save
/// passes to SaveLoad.WriteSaveFile. Every public field, including the tuning values near the end,
/// is part of that object.
/// </summary>
[Serializable]
public class SaveFile {

    public int battleRunAdCount;
    public bool canDoPhoto;
    public BossID customBossCostume;
    public string customBossName = "Name your boss!";

    public string[] allStoredReceipts;
    public bool previousReceiptsStored;
    public int inGameFreeRewardShowCount;
    public int inGameFreeRewardIgnoreCount;
    public bool promptCopyRegularSaveFiles = true;
    public int objectiveExMarkCount;
    public bool isHacker;
    public Language language;
    public float xp;
    /// <summary>
    /// Holds one flag per weapon. Its length comes from GHConst.WEAPON_ID_COUNT at construction, so
    /// any code that indexes it by weapon must stay below that count.
    /// </summary>
    public bool[] isNewWeapon = new bool[GHConst.WEAPON_ID_COUNT];

    public int defaultInGameFreeRewardAmount = 250;
    public bool isLowHealingRate = true;
    public float gameVolume = 1;
    public float bossVoiceVolume = 0.25f;
    public bool bossTalkBubbleIsOn = true;
    public string GHID = string.Empty;
    public float diamonds;
    public string playerName = string.Empty;
    public bool workshopUnlocked;
    public int level = 1;
    /// <summary>
    /// The starting balance is 2000, but for pre-release builds the constructor raises it to 3000
    /// and raises diamonds from 0 to 250.
    /// </summary>
    public float coins = 2000;
    public int revives = 8;
    /// <summary>
    /// Holds one counter per boss. PrintSaveFile labels slot i by casting i to BossID, so the slot
    /// order follows that enum's values.
    /// </summary>
    public int[] bossDieCount = new int[GHConst.BOSS_ID_COUNT];
    public System.TimeSpan deviceTimeOffset = TimeSpan.Zero;
    public int ratePromtCountLeft = 3;
    public int saveCount = 0;
    public bool needToPromptRate = false;
    public int totalKillCount = 0;
    public string lastSavedVersion = "1.0";
    public WeaponID lastSelectedWeapon = WeaponID.None;
    public bool lastSelectedMap = false;
    public BossID lastSelectedBoss;

    public TimeSpan totalGameTime = TimeSpan.Zero;
    public int pirateTokens = 1;
    public int freePirateContinueLeft = 1;
    /// <summary>
    /// Timestamps start at DateTime.MinValue. Until a timestamp is set, any elapsed-time check
    /// against it sees a gap of thousands of years.
    /// </summary>
    public System.DateTime lastPromotionCollectedDateTime = System.DateTime.MinValue;
    public float dropItemTimer = 600;
    public int dropItemKillCounter = 3;
    public StageID lastSelectedStage = StageID.HighSchool;
    public string backupIAPProductIdentifier = string.Empty;
    public string backupIAPBase64EncodedTransactionReceipt = string.Empty;
    public string deviceID = string.Empty;
    public System.DateTime lastConnectToGHServerTime = System.DateTime.MinValue;
    public System.DateTime lastStatsSubmissionTime = System.DateTime.MinValue;
    public System.DateTime lastSavedDateTime = System.DateTime.MinValue;
    public int tapJoyComShownCount = 3;
    public string pushNotificationToken = string.Empty;
    /// <summary>
    /// Holds one counter per free-coin task type. PrintSaveFile labels slot i with the
    /// FreeCoinsTaskType whose value is i.
    /// </summary>
    public int[] freeCoinTaskLeft = new int[GHConst.FREE_COINT_TASK_TYPE_COUNT];
    public FreeCoinsTaskType currentFreeCoinsTaskType;
    public bool needToRewardFreeCoinTaskOnStartUp;
    public int freeDiamondsTaskLeft = 5;
    public bool needToRewardFreeDiamondTaskOnStartUp = false;

    public System.DateTime lastDailyRewardReceivedTime = System.DateTime.MinValue;
    public System.DateTime freePirateTokenUsedTime = System.DateTime.MinValue;
    public bool isPirateTokenTimeRunning = false;
    public string installedVersion = string.Empty;
    public System.DateTime installedDateTime = System.DateTime.MinValue;
    public bool needToUpdateInstalledDateTimeFromServer = true;
    public bool isFirstDayPlaying = true;

    public int stagesUnlocked = 0;
    public int objectivesCompleted = 0;
    public int totalWeaponsBought = 0;
    public int totalWeaponsUpgraded = 0;
    public int totalWeaponPartCollected = 0;
	public int totalAssembleWeaponCount = 0;
    public int coinWeaponsBought = 0;
    public int uniqueWeaponsBought = 0;
    public int coinWeaponsUpgraded = 0;
    public int uniqueWeaponsUpgraded = 0;
    public int weaponsSpedUp = 0;
    public float coinsSpentCoinWeaponUpgrade = 0;
    public float coinsSpentUniqueWeaponUpgrade = 0;
    /// <summary>
    /// These three arrays share one length, StatsHandler.MAX_IAP_TRACK_COUNT, so a slot index that
    /// is valid in one is valid in all three.
    /// </summary>
    public IAPItem[] purchasedIAPType = new IAPItem[StatsHandler.MAX_IAP_TRACK_COUNT];
    public TimeSpan[] purchasedIAPPlayTime = new TimeSpan[StatsHandler.MAX_IAP_TRACK_COUNT];
    public int[] purchasedIAPLevel = new int[StatsHandler.MAX_IAP_TRACK_COUNT];
    public int totalIAPBought = 0;
    public float totalIAPSpendingInUSD = 0;
    public float totalIAPSpending = 0;

    /// <summary>
    /// The constructor sets every entry to -3, so a weapon level never starts at the array's zero
    /// default.
    /// </summary>
    public int[] weaponLevel = new int[GHConst.WEAPON_ID_COUNT];
    /// <summary>
    /// Entries start as default(DateTime), which equals DateTime.MinValue, the same start value as
    /// the single timestamps above.
    /// </summary>
    public DateTime[] weaponAssembleStartTime = new DateTime[GHConst.WEAPON_ID_COUNT];
    /// <summary>
    /// The constructor unlocks boss 0 here and stage 1 in stageStates. Every other entry keeps its
    /// enum's zero value.
    /// </summary>
    public BossPurchaseState[] bossPurchaseStates = new BossPurchaseState[GHConst.BOSS_ID_COUNT];
    public StageState[] stageStates = new StageState[GHConst.STAGE_ID_COUNT];
    public DateTime[] stageConstructionStartTimes = new DateTime[GHConst.STAGE_ID_COUNT];
    /// <summary>
    /// These are twelve separate 30-slot arrays, numbered 0 to 11. Their size is fixed at 30 and
    /// their count is fixed at twelve, neither taken from GHConst.STAGE_ID_COUNT.
    /// </summary>
    public int[] stage0SavedVars = new int[30];
    public int[] stage1SavedVars = new int[30];
    public int[] stage2SavedVars = new int[30];
    public int[] stage3SavedVars = new int[30];
    public int[] stage4SavedVars = new int[30];
    public int[] stage5SavedVars = new int[30];
    public int[] stage6SavedVars = new int[30];
    public int[] stage7SavedVars = new int[30];
    public int[] stage8SavedVars = new int[30];
    public int[] stage9SavedVars = new int[30];
    public int[] stage10SavedVars = new int[30];
    public int[] stage11SavedVars = new int[30];
    /// <summary>
    /// The part count and the found flag are both sized by GHConst.WEAPON_PART_ID_COUNT, so one
    /// part index addresses both arrays.
    /// </summary>
    public int[] weaponPartCount = new int[GHConst.WEAPON_PART_ID_COUNT];
    public bool[] weaponPartHasFound = new bool[GHConst.WEAPON_PART_ID_COUNT];
    /// <summary>
    /// The state, ID and completion-count arrays all have length GHConst.OBJECTIVE_ID_COUNT.
    /// </summary>
    public ObjectiveState[] objectiveState = new ObjectiveState[GHConst.OBJECTIVE_ID_COUNT];
    public ObjectiveID[] objectiveID = new ObjectiveID[GHConst.OBJECTIVE_ID_COUNT];
    public int[] objectiveCompleteCount = new int[GHConst.OBJECTIVE_ID_COUNT];
    /// <summary>
    /// The key and value arrays are the same size, GHConst.NARRATOR_EVENT_COUNT, so an index that
    /// is valid in one is valid in the other.
    /// </summary>
    public int[] allNarratorMessageTimesHasShownKey = new int[GHConst.NARRATOR_EVENT_COUNT];
    public int[] allNarratorMessageTimesHasShownValue = new int[GHConst.NARRATOR_EVENT_COUNT];
    /// <summary>
    /// The constructor writes slots 0 to 11 of both price arrays, so GHConst.IAP_ITEM_COUNT must be
    /// at least 12 or construction throws IndexOutOfRangeException. Any slots past 11 stay at 0 and
    /// null.
    /// </summary>
    public float[] savedIAPPrice = new float[GHConst.IAP_ITEM_COUNT];
    public string[] savedIAPFormattedPrice = new string[GHConst.IAP_ITEM_COUNT];
    public string savedIAPCurrencySymbol = "$";
    public string savedIAPCurrencyCode = "Unknown";
    public bool canDoFirstTimeBonus = true;

    public bool isDoingFirstTimeBonus = false;
    /// <summary>
    /// This is left unset here and copied from iapPromotionMaxCount at the end of the constructor.
    /// Because initializers run first, it receives 1.
    /// </summary>
    public int iapPromotionCountLeft;
    public bool showFreeDiamondButton = false;
    public bool canCutLimbsAndBulletHoles;

    public float bossRecoverWaitTime = 25;
    public float bossRecoverWaitTimeMin = 15;
    public float dramaticKillChance = 0.03f;
    public float bossDeathAdsWait = 1;
    public float bossKillCoins = 8;
    public float bossKillDramaticCoins = 15;
    public float bossGroanChance = 0.3f;
    public float bossSayMessageChance = 0.6f;
    public float bossRandomActionWait = 5;
    public float bossDefaultHealRate = 1;
    public float bossDeathHealRate = 10;
    public float bossFastRecoverPowerUpRate = 60;
    public float boosDefaultHP = 200;
    public int maxLevelCap = 50;
    public float bossWeaponPartDropChance = 0.15f;
    public float freeCoinTaskRewardAmount = 500;
    public int defaultCoinsOnGround = 10;
    public int defaultDiamondsOnGround = 10;
    public int initialBoostWeaponsUnlocked = 7;
    public float initialBoostRate = 2;
    public int numCoinsPerDiamondSell = 15;
    public int chestGameContinueMaxTime = 10;
    public float chestGameHeartValue = 3;
    public float chestGameDiamondValue = 1.2f;
    public float chestGameCoinValue = 0.04f;
    public int chestGamePlayCost = 9;
    /// <summary>
    /// There are eight continue prices, stored as separate fields rather than an array, rising from
    /// 19 to 499.
    /// </summary>
    public int pirateContinueCost1 = 19;
    public int pirateContinueCost2 = 29;
    public int pirateContinueCost3 = 49;
    public int pirateContinueCost4 = 99;
    public int pirateContinueCost5 = 149;
    public int pirateContinueCost6 = 299;
    public int pirateContinueCost7 = 399;
    public int pirateContinueCost8 = 499;
    public float timeToShowSpeedUpButton = 3;
    public System.DateTime iapPromotionStartTime = System.DateTime.MinValue;
    public float iapPromotionDurationInHours = 24;
    public float iapPromotionPercentage = 0.5f;
    public int iapPromotionMaxCount = 1;
    public float firstTimeBonusPercentage = 0.5f;
    public float maxDropItemTime = 600;
    public float timeDecreasedByKill = 60;
    public int maxDropItemKillCount = 3;
    public int levelToStartShowingAds = 9;
    public int levelToStartShowingGHAds = 7;
    public float secondsToRewardFreeCoinTask = 4;
    public float bossDeathShowAdsPercentage = 0.15f;
    public float bossDeathShowGHMessagePercentage = 0.2f;
    public int dailyCheckOutGameFreeCoinCount = 5;
    public int dailyCheckOutGameFreeDiamondCount = 5;
    public float freeDiamondTaskRewardAmount = 10;
    public bool enableTapjoy = true;
    public bool enableKiip = true;
    public bool enablePlayHaven = true;
    public bool enableChartboost = true;
    public bool enableFlurry = true;

    /// <summary>
    /// Within each five-field group the default shares add up to 1, with all of the weight on a
    /// single network. For boss-death ads, for example, the shares are 0+0+0+1+0.
    /// </summary>
    public float bossDeathAdsTapjoyPercentage = 0;
    public float bossDeathAdsKiipPercentage = 0;
    public float bossDeathAdsPlayHavenPercentage = 0;
    public float bossDeathAdsChartboostPercentage = 1;
    public float bossDeathAdsFlurryPercentage = 0;

    public float freeCoinsTapjoyPercentage = 0;
    public float freeCoinsKiipPercentage = 0;
    public float freeCoinsPlayHavenPercentage = 0;
    public float freeCoinsChartboostPercentage = 1;
    public float freeCoinsFlurryPercentage = 0;

    public float freeDiamondsTapjoyPercentage = 1;
    public float freeDiamondsKiipPercentage = 0;
    public float freeDiamondsPlayHavenPercentage = 0;
    public float freeDiamondsChartboostPercentage = 0;
    public float freeDiamondsFlurryPercentage = 0;

    public float moreGamesTapjoyPercentage = 1;
    public float moreGamesKiipPercentage = 0;
    public float moreGamesPlayHavenPercentage = 0;
    public float moreGamesChartboostPercentage = 0;
    public float moreGamesFlurryPercentage = 0;
    public bool needInternetToCollectWeapon = false;

    /// <summary>
    /// There are six coin pack sizes and six diamond pack sizes, and each rises with its pack
    /// number. Coins go from 2500 in pack 1 to 450000 in pack 6.
    /// </summary>
    public int coins1Amount = 2500;
    public int coins2Amount = 14000;
    public int coins3Amount = 30000;
    public int coins4Amount = 65000;
    public int coins5Amount = 180000;
    public int coins6Amount = 450000;
    public int diamonds1Amount = 110;
    public int diamonds2Amount = 580;
    public int diamonds3Amount = 1210;
    public int diamonds4Amount = 2530;
    public int diamonds5Amount = 6600;
    public int diamonds6Amount = 15500;
    public bool showCoinPack5 = true;
    public bool showCoinPack6 = true;
    public bool showDiamondPack5 = true;
    public bool showDiamondPack6 = true;
    /// <summary>
    /// These default costs are the same six values that the constructor writes into savedIAPPrice
    /// slots 0 to 5 and again into slots 6 to 11.
    /// </summary>
    public float defaultCoins1Cost = 0.99f;
    public float defaultCoins2Cost = 4.99f;
    public float defaultCoins3Cost = 9.99f;
    public float defaultCoins4Cost = 19.99f;
    public float defaultCoins5Cost = 49.99f;
    public float defaultCoins6Cost = 99.99f;
    public float defaultDiamonds1Cost = 0.99f;
    public float defaultDiamonds2Cost = 4.99f;
    public float defaultDiamonds3Cost = 9.99f;
    public float defaultDiamonds4Cost = 19.99f;
    public float defaultDiamonds5Cost = 49.99f;
    public float defaultDiamonds6Cost = 99.99f;
    public string latestVersion = "1.0";
    public float autoSaveDuration = 180;
    public float serverVarsCheckWait = 30;
    public float minutesToShowAnnouncement = 15;
    public float hoursToNextFreePirateToken = 4;
    public float speedUpCostDiamondRatio = 1.5f;
    public int hoursToShowNotification1 = 24;
    public int hoursToShowNotification2 = 48;
    public int iAPStatsTrackCount = 10;

    /// <summary>
    /// Six slots, each starting as WeaponID.None. The array length comes from this literal, not
    /// from a constant.
    /// </summary>
    public WeaponID[] fastAssembleWeapons = new WeaponID[]{WeaponID.None, WeaponID.None, WeaponID.None, WeaponID.None, WeaponID.None, WeaponID.None};

    public float diamondsSpentTotal = 0;
    public float diamondsSpentWeaponPartsCommon = 0;
    public float diamondsSpentWeaponPartsUnique = 0;
    public float diamondsSpentWeaponAssembleSpeedUp = 0;
    public float diamondsSpentStageBuy = 0;
    public float diamondsSpentStageSpeedUp = 0;
    public float diamondsSpentRevive = 0;
    public float diamondsSpentChestGamePlay = 0;
    public float diamondsSpentBossBuy = 0;
    /// <summary>
    /// The two template arrays are sized by ChestGame.TEMPLATE_COUNT, and the continue-spend array
    /// by ChestGame.CONTINUE_COUNT.
    /// </summary>
    public int[] chestGameTemplateDiamondSpent = new int[ChestGame.TEMPLATE_COUNT];
    public int[] chestGameTemplatePlayCount = new int[ChestGame.TEMPLATE_COUNT];
    public float[] diamondsSpentChestGameContinue = new float[ChestGame.CONTINUE_COUNT];

    public int totalIAPConvert = 0;
    /// <summary>
    /// A new string array holds nulls. The constructor replaces each one with string.Empty.
    /// </summary>
    public string[] iapConvertTypeAndNote = new string[StatsHandler.MAX_IAP_TRACK_COUNT];

    public float totalCoinsEarnt = 0;
    public float totalDiamondsEarnt = 0;
    public float totalHeartsEarnt = 0;
    /// <summary>
    /// The three earning arrays are sized by StatsHandler.INCOME_TYPE_COUNT. PrintSaveFile labels
    /// slot i with the IncomeType whose value is i.
    /// </summary>
    public float[] coinsEarntType = new float[StatsHandler.INCOME_TYPE_COUNT];
    public float[] diamondsEarntType = new float[StatsHandler.INCOME_TYPE_COUNT];
    public float[] heartsEarntType = new float[StatsHandler.INCOME_TYPE_COUNT];
    public int lastLoggedPlayTimeMinute;



    /// <summary>
    /// The constructor body runs after all field initializers. Every array above therefore already
    /// exists at its final length when the loops and indexed writes below touch it.
    /// </summary>
    public SaveFile() {
        // Replaces the zero default of every weapon level with -3, covering all
        // GHConst.WEAPON_ID_COUNT slots.
        for (int i = 0; i < weaponLevel.Length; i++) {
            weaponLevel[i] = -3;
        }
        // This is a static build flag checked only at construction. Changing it later does not
        // touch coin or diamond balances that are already set.
        if(GameModel.isPreReleaseBuild){
            coins = 3000;
            diamonds = 250;
        }

        // Only index 1 is unlocked, not index 0. Stage 0 keeps the enum's zero value like the
        // remaining stages.
        stageStates[1] = StageState.Unlocked;

        bossPurchaseStates[0] = BossPurchaseState.Unlocked;

        // Slots 0 to 5 and 6 to 11 receive the same six prices, each paired with a
        // dollar-formatted string.
        savedIAPPrice[0] = 0.99f;
        savedIAPFormattedPrice[0] = "$0.99";
        savedIAPPrice[1] = 4.99f;
        savedIAPFormattedPrice[1] = "$4.99";
        savedIAPPrice[2] = 9.99f;
        savedIAPFormattedPrice[2] = "$9.99";
        savedIAPPrice[3] = 19.99f;
        savedIAPFormattedPrice[3] = "$19.99";
        savedIAPPrice[4] = 49.99f;
        savedIAPFormattedPrice[4] = "$49.99";
        savedIAPPrice[5] = 99.99f;
        savedIAPFormattedPrice[5] = "$99.99";

        savedIAPPrice[6] = 0.99f;
        savedIAPFormattedPrice[6] = "$0.99";
        savedIAPPrice[7] = 4.99f;
        savedIAPFormattedPrice[7] = "$4.99";
        savedIAPPrice[8] = 9.99f;
        savedIAPFormattedPrice[8] = "$9.99";
        savedIAPPrice[9] = 19.99f;
        savedIAPFormattedPrice[9] = "$19.99";
        savedIAPPrice[10] = 49.99f;
        savedIAPFormattedPrice[10] = "$49.99";
        savedIAPPrice[11] = 99.99f;
        savedIAPFormattedPrice[11] = "$99.99";

        // Covers every slot of StatsHandler.MAX_IAP_TRACK_COUNT, so no entry is left null after
        // construction.
        for (int i = 0; i < iapConvertTypeAndNote.Length; i++) {
            iapConvertTypeAndNote[i] = string.Empty;
        }

        // This must come after the initializers. It resets the promotion count to the maximum,
        // which is 1 by default.
        iapPromotionCountLeft = iapPromotionMaxCount;
    }


    ///////////////////////////////////////////////////////////////////
    ///////////////////// Methods ////////////////////////////////////
    ///////////////////////////////////////////////////////////////////

    public void Save(string saveFileName) {
        // The actual writing is left entirely to SaveLoad.WriteSaveFile. This object is passed as
        // it is, with no copy made first.
        SaveLoad.WriteSaveFile(saveFileName, this);
    }
    public void Save() {
        // Requires GameModel.instance to be set. If it is null, this call throws
        // NullReferenceException before anything is written.
        Save(GameModel.instance.GetSaveFileName());
    }

    public void SaveBackUp() {
        // The file name is the app version followed by a fixed suffix. Every backup made under the
        // same version therefore reuses one name, and a new version gets a new name.
        Save(GameModel.appVersion + "_KICK_THE_BOSS_2_SAVE_");
    }

    /// <summary>
    /// Builds the dump in a StringBuilder. Single fields appear as "name:value", one per line. Each
    /// array is printed on one line with tab separators, followed by a blank line. Enum-indexed
    /// arrays are labeled with enum names and the others with plain indexes. Many fields, such as
    /// weaponLevel, the stage arrays and the tuning values, are not printed.
    /// </summary>
    public string PrintSaveFile() {
        StringBuilder saveString = new StringBuilder();

        saveString.Append("====== Printing Save File ======\n");

        saveString.Append("GHID:" + GHID + "\n");
        saveString.Append("deviceTimeOffset:" + deviceTimeOffset + "\n");
        saveString.Append("xp:" + xp + "\n");
        saveString.Append("level:" + level + "\n");
        saveString.Append("coins:" + coins + "\n");
        saveString.Append("diamonds:" + diamonds + "\n");
        saveString.Append("workshopUnlocked:" + workshopUnlocked + "\n");
        saveString.Append("revives:" + revives + "\n");
        saveString.Append("saveCount:" + saveCount + "\n");
        saveString.Append("needToPromptRate:" + needToPromptRate + "\n");

        // Casting i to BossID prints the member name. If the array is longer than the enum, the
        // extra slots print as bare numbers, for example "bossDieCount[12]" when no member has the
        // value 12.
        for (int i = 0; i < bossDieCount.Length; i++) {
            saveString.Append("bossDieCount[" + (BossID)i + "]:" + bossDieCount[i] + "\t\t");
        }
        saveString.Append("\n\n");

        saveString.Append("totalKillCount:" + totalKillCount + "\n");
        saveString.Append("lastSavedVersion:" + lastSavedVersion + "\n");
        saveString.Append("lastSelectedWeapon:" + lastSelectedWeapon + "\n");

        // TimeSpan uses its default text form, such as "1.02:03:04" for one day, two hours, three
        // minutes and four seconds.
        saveString.Append("totalGameTime:" + totalGameTime + "\n");
        saveString.Append("pirateTokens:" + pirateTokens + "\n");
        saveString.Append("freePirateContinueLeft:" + freePirateContinueLeft + "\n");
        saveString.Append("dropItemTimer:" + dropItemTimer + "\n");
        saveString.Append("dropItemKillCounter:" + dropItemKillCounter + "\n");
        saveString.Append("lastSelectedStage:" + lastSelectedStage + "\n");
        saveString.Append("lastSelectedBoss:" + lastSelectedBoss + "\n");
        saveString.Append("backupIAPProductIdentifier:" + backupIAPProductIdentifier + "\n");
        // The receipt's value is never printed. A fixed placeholder appears in its place.
        saveString.Append("backupIAPBase64EncodedTransactionReceipt:NOT PRINTING TOO BIG" + "\n");
        saveString.Append("deviceID:" + deviceID + "\n");
        saveString.Append("lastConnectToGHServerTime:" + lastConnectToGHServerTime + "\n");
        saveString.Append("tapJoyComShownCount:" + tapJoyComShownCount + "\n");
        saveString.Append("pushNotificationToken:" + pushNotificationToken + "\n\n");

        for (int i = 0; i < freeCoinTaskLeft.Length; i++) {
            saveString.Append("freeCoinTaskLeft[" + (FreeCoinsTaskType)i + "]:" + freeCoinTaskLeft[i] + "\t\t");
        }
        saveString.Append("\n\n");

        saveString.Append("currentFreeCoinsTaskType:" + currentFreeCoinsTaskType + "\n");
        saveString.Append("needToRewardFreeCoinTaskOnStartUp:" + needToRewardFreeCoinTaskOnStartUp + "\n");

        saveString.Append("freeDiamondsTaskLeft: " + freeDiamondsTaskLeft + "\n");
        saveString.Append("needToRewardFreeDiamondTaskOnStartUp: " + needToRewardFreeDiamondTaskOnStartUp + "\n");




        // DateTime values use DateTime's default ToString, so their text follows the current
        // culture. A timestamp that was never set shows DateTime.MinValue.
        saveString.Append("lastDailyRewardReceivedTime:" + lastDailyRewardReceivedTime + "\n");
        saveString.Append("freePirateTokenUsedTime:" + freePirateTokenUsedTime + "\n");
        saveString.Append("isPirateTokenTimeRunning:" + isPirateTokenTimeRunning + "\n");
        saveString.Append("installedVersion:" + installedVersion + "\n");
        saveString.Append("installedDateTime:" + installedDateTime + "\n");
        saveString.Append("needToUpdateInstalledDateTimeFromServer:" + needToUpdateInstalledDateTimeFromServer + "\n");
        saveString.Append("isFirstDayPlaying:" + isFirstDayPlaying + "\n");
        saveString.Append("stagesUnlocked:" + stagesUnlocked + "\n");
        saveString.Append("objectivesCompleted:" + objectivesCompleted + "\n");
        saveString.Append("totalWeaponsBought:" + totalWeaponsBought + "\n");
        saveString.Append("totalWeaponsUpgraded:" + totalWeaponsUpgraded + "\n");
        saveString.Append("coinWeaponsBought:" + coinWeaponsBought + "\n");
        saveString.Append("uniqueWeaponsBought:" + uniqueWeaponsBought + "\n");
        saveString.Append("coinWeaponsUpgraded:" + coinWeaponsUpgraded + "\n");
        saveString.Append("uniqueWeaponsUpgraded:" + uniqueWeaponsUpgraded + "\n");
        saveString.Append("weaponsSpedUp:" + weaponsSpedUp + "\n");
        saveString.Append("coinsSpentCoinWeaponUpgrade:" + coinsSpentCoinWeaponUpgrade + "\n");
        saveString.Append("coinsSpentUniqueWeaponUpgrade:" + coinsSpentUniqueWeaponUpgrade + "\n\n");

        // The purchase arrays are labeled by plain index rather than by enum. Each one is printed
        // in full, including unused slots that still hold their default values.
        for (int i = 0; i < purchasedIAPType.Length; i++) {
            saveString.Append("purchasedIAPType[" + i + "]:" + purchasedIAPType[i] + "\t\t");
        }
        saveString.Append("\n\n");
        for (int i = 0; i < purchasedIAPPlayTime.Length; i++) {
            saveString.Append("purchasedIAPPlayTime[" + i + "]:" + purchasedIAPPlayTime[i] + "\t\t");
        }
        saveString.Append("\n\n");
        for (int i = 0; i < purchasedIAPLevel.Length; i++) {
            saveString.Append("purchasedIAPLevel[" + i + "]:" + purchasedIAPLevel[i] + "\t\t");
        }
        saveString.Append("\n\n");
        saveString.Append("totalIAPBought:" + totalIAPBought + "\n");
        saveString.Append("totalIAPSpendingInUSD:" + totalIAPSpendingInUSD + "\n");
        saveString.Append("totalIAPSpending:" + totalIAPSpending + "\n\n");

        for (int i = 0; i < chestGameTemplateDiamondSpent.Length; i++) {
            saveString.Append("chestGameTemplateDiamondSpent[" + i + "]:" + chestGameTemplateDiamondSpent[i] + "\t\t");
        }
        saveString.Append("\n\n");
        for (int i = 0; i < chestGameTemplatePlayCount.Length; i++) {
            saveString.Append("chestGameTemplatePlayCount[" + i + "]:" + chestGameTemplatePlayCount[i] + "\t\t");
        }
        saveString.Append("\n\n");

        saveString.Append("diamondsSpentTotal:" + diamondsSpentTotal + "\n");
        saveString.Append("diamondsSpentWeaponPartsCommon:" + diamondsSpentWeaponPartsCommon + "\n");
        saveString.Append("diamondsSpentWeaponPartsUnique:" + diamondsSpentWeaponPartsUnique + "\n");
        saveString.Append("diamondsSpentWeaponAssembleSpeedUp:" + diamondsSpentWeaponAssembleSpeedUp + "\n");
        saveString.Append("diamondsSpentStageBuy:" + diamondsSpentStageBuy + "\n");
        saveString.Append("diamondsSpentStageSpeedUp:" + diamondsSpentStageSpeedUp + "\n");
        saveString.Append("diamondsSpentRevive:" + diamondsSpentRevive + "\n");
        saveString.Append("diamondsSpentChestGamePlay:" + diamondsSpentChestGamePlay + "\n");
        saveString.Append("diamondsSpentBossBuy:" + diamondsSpentBossBuy + "\n\n");
        for (int i = 0; i < diamondsSpentChestGameContinue.Length; i++) {
            saveString.Append("diamondsSpentChestGameContinue[" + i + "]:" + diamondsSpentChestGameContinue[i] + "\t\t");
        }
        saveString.Append("\n\n");

        saveString.Append("totalIAPConvert:" + totalIAPConvert + "\n\n");
        // Every slot prints, even empty ones, because the constructor set them all to
        // string.Empty.
        for (int i = 0; i < iapConvertTypeAndNote.Length; i++) {
            saveString.Append("iapConvertTypeAndNote[" + i + "]:" + iapConvertTypeAndNote[i] + "\t\t");
        }
        saveString.Append("\n\n");

        saveString.Append("totalCoinsEarnt:" + totalCoinsEarnt + "\n");
        saveString.Append("totalDiamondsEarnt:" + totalDiamondsEarnt + "\n");
        saveString.Append("totalHeartsEarnt:" + totalHeartsEarnt + "\n\n");
        // Uses the same IncomeType labeling for coins, diamonds and hearts, so all three lines
        // line up slot for slot.
        for (int i = 0; i < coinsEarntType.Length; i++) {
            saveString.Append("coinsEarntType[" + (IncomeType)i + "]:" + coinsEarntType[i] + "\t\t");
        }
        saveString.Append("\n\n");
        for (int i = 0; i < diamondsEarntType.Length; i++) {
            saveString.Append("diamondsEarntType[" + (IncomeType)i + "]:" + diamondsEarntType[i] + "\t\t");
        }
        saveString.Append("\n\n");
        for (int i = 0; i < heartsEarntType.Length; i++) {
            saveString.Append("heartsEarntType[" + (IncomeType)i + "]:" + heartsEarntType[i] + "\t\t");
        }
        saveString.Append("\n\n");

        saveString.Append("lastLoggedPlayTimeMinute: " + lastLoggedPlayTimeMinute + "\n");

        saveString.Append("====== End of Save File ======\n");

        // Returns the whole dump as one string. Nothing is written to disk or to the log here.
        return saveString.ToString();
    }
}
