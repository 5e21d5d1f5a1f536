using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

using MiniJSON;

public class AdsHandler : MonoBehaviour
{
    bool noMoreCheckOutGamesMessageShown;
    public int checkFlurryCount;
    public bool isFlurryVideoFetched;
    public int lastIGFRShownKillCount;
    int sessionKillToShowAds;
    bool rateTheGamePromptedInThisSession;
    bool canShowHackerAds = true;

    public bool needToCheckTapjoy;
    bool isQueryingTapjoy;
    bool queryingTapPoints;

    int tapjoyRewardAmount;
    bool tapjoyInitialized;

    public GameObject AnnouncementGO;
    public GameObject AnnouncementAdsGO;
    public GameObject UpdateAnnouncementGO;
    
    public GameObject BossDeathGO;
    public GameObject FreeCoinGO;
    public GameObject MoreGamesGO;

    DateTime freeCoinTaskStartTime;
    bool tapjoyComShown;


    static bool enableKiipForAndroid = false;
    

    

    void Start()
    {
        checkFlurryCount = 0;
        sessionKillToShowAds = UnityEngine.Random.Range(2, 5);

        if (GameModel.instance.serverVars.enableTapjoy)
        {
            InitTapjoy();
        }

        if (GameModel.instance.serverVars.enableChartboost)
        {
            InitChartboost();
        }

        Debug.Log("=== Init AppLovin ===");
        AppLovin.InitializeSdk();

        StartCoroutine(AdsLoop(4));
        StartCoroutine(CheckBattleRunAd());
    }

    void Update()
    {
    }

    void OnEnable()
    {
        if (enableKiipForAndroid || GameModel.IsIPhone())
        {

            Kiip.sessionFailedToStartEvent += sessionFailedToStartEvent;
            Kiip.sessionStartedEvent += sessionStartedEvent;
            Kiip.onSaveMomentFailedEvent += onSaveMomentFailedEvent;
            Kiip.onSaveMomentFinishedEvent += onSaveMomentFinishedEvent;
            Kiip.onContentEvent += onContentEvent;
            Kiip.onSwarmEvent += onSwarmEvent;
            Kiip.onShowNotificationEvent += onShowNotificationEvent;
            Kiip.onClickNotificationEvent += onClickNotificationEvent;
            Kiip.onDismissNotificationEvent += onDismissNotificationEvent;
            Kiip.onShowModalEvent += onShowModalEvent;
            Kiip.onDismissModalEvent += onDismissModalEvent;
            Kiip.onShowPoptartEvent += onShowPoptartEvent;
            Kiip.onDismissPoptartEvent += onDismissPoptartEvent;
        }

        Chartboost.didFinishInterstitialEvent += ChartBoostDidFinishInterstitialEvent;

        FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
        FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
    }
    
    void OnDisable()
    {
        if (enableKiipForAndroid || GameModel.IsIPhone())
        {
            Kiip.sessionFailedToStartEvent -= sessionFailedToStartEvent;
            Kiip.sessionStartedEvent -= sessionStartedEvent;
            Kiip.onSaveMomentFailedEvent -= onSaveMomentFailedEvent;
            Kiip.onSaveMomentFinishedEvent -= onSaveMomentFinishedEvent;
            Kiip.onContentEvent -= onContentEvent;
            Kiip.onSwarmEvent -= onSwarmEvent;
            Kiip.onShowNotificationEvent -= onShowNotificationEvent;
            Kiip.onClickNotificationEvent -= onClickNotificationEvent;
            Kiip.onDismissNotificationEvent -= onDismissNotificationEvent;
            Kiip.onShowModalEvent -= onShowModalEvent;
            Kiip.onDismissModalEvent -= onDismissModalEvent;
            Kiip.onShowPoptartEvent -= onShowPoptartEvent;
            Kiip.onDismissPoptartEvent -= onDismissPoptartEvent;
        }

        Chartboost.didFinishInterstitialEvent -= ChartBoostDidFinishInterstitialEvent;

        FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
        FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;

    }
    
    public void DoHackerAds()
    {
        if (canShowHackerAds && GameModel.instance.playerInfo != null && GameModel.instance.playerInfo.IsHacker())
        {
            MonoBehaviour.print("GH: showing ads because player's a hacker");
            canShowHackerAds = false;

            StopCoroutine("CanShowHackerAdsSoon");
            StartCoroutine("CanShowHackerAdsSoon");

            ServerVars serverVars = GameModel.instance.serverVars;
            float roll = UnityEngine.Random.value;

            if (roll <
                serverVars.bossDeathAdsChartboostPercentage)
            {
                ShowChartboostAds(ChartboostPlacement.FreeCoin);
            }
            else if (roll <
                     serverVars.bossDeathAdsChartboostPercentage +
                     serverVars.bossDeathAdsPlayHavenPercentage)
            {
                AppLovin.ShowInterstitial();
            }
            else if (roll <
                     serverVars.bossDeathAdsChartboostPercentage +
                     serverVars.bossDeathAdsPlayHavenPercentage +
                     serverVars.bossDeathAdsFlurryPercentage)
            {
                ShowFlurryVideoAds();
            }
            else if (roll <
                     serverVars.bossDeathAdsChartboostPercentage +
                     serverVars.bossDeathAdsPlayHavenPercentage +
                     serverVars.bossDeathAdsFlurryPercentage +
                     serverVars.bossDeathAdsTapjoyPercentage)
            {
                ShowTapjoyOfferWall();
            }
            else
            {
                ShowTapjoyOfferWall();
            }
        }
    }

    IEnumerator CanShowHackerAdsSoon()
    {
        yield return new WaitForSeconds(120);
        canShowHackerAds = true;
    }

    IEnumerator CheckBattleRunAd()
    {
        yield return new WaitForSeconds(1);

        if (GameModel.instance.serverVars.needToShowBattleRunAds &&
            GameModel.instance.playerInfo.battleRunAdCount < 2)
        {
            GameModel.instance.adsHandler.PromptDownLoadBattleRun();
            GameModel.instance.playerInfo.battleRunAdCount++;
        }
    }

    #region Kiip

    public static bool IsKiipEnabledForAndroid()
    {
        return enableKiipForAndroid;
    }

    public void KiipRewardHandler(float iAmount)
    {
        if (enableKiipForAndroid || GameModel.IsIPhone())
        {
            ShowDiamondRewardPanel(iAmount, IncomeType.Ads);
        }
    }

    public void SubmitKiipMoment()
    {
        if (enableKiipForAndroid || GameModel.IsIPhone())
        {
            Kiip.saveMoment("BOSS_KILL_" + PlayScene.instance.GetCurrentWeaponID());
        }
    }


    public static string GetKiipKey()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_KIIP_KEY_IPHONE_R";
            }
            else
            {
                result = "YOUR_KIIP_KEY_IPHONE";
            }
        }
        else if (GameModel.IsIPad())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_KIIP_KEY_IPAD_R";
            }
            else
            {
                result = "YOUR_KIIP_KEY_IPAD";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "YOUR_KIIP_KEY_AMAZON_R";
                }
                else
                {
                    result = "YOUR_KIIP_KEY_AMAZON";
                }
            }
            else
            {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_KIIP_KEY_ANDROID_R";
            }
            else
            {
                result = "YOUR_KIIP_KEY_ANDROID";
                }
            }
        }

        return result;
    }
    public static string GetKiipSecret()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_KIIP_SECRET_IPHONE_R";
            }
            else
            {
                result = "YOUR_KIIP_SECRET_IPHONE";
            }
        }
        else if (GameModel.IsIPad())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_KIIP_SECRET_IPAD_R";
            }
            else
            {
                result = "YOUR_KIIP_SECRET_IPAD";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "YOUR_KIIP_SECRET_AMAZON_R";
                }
                else
                {
                    result = "YOUR_KIIP_SECRET_AMAZON";
                }
            }
            else
            {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_KIIP_SECRET_ANDROID_R";
            }
            else
            {
                result = "YOUR_KIIP_SECRET_ANDROID";
                }
            }
        }

        return result;
    }

    void sessionFailedToStartEvent(string param)
    {
        Debug.Log("sessionFailedToStartEvent: " + param);
    }
    
    void sessionStartedEvent()
    {
        Debug.Log("sessionStartedEvent");
    }
    
    void onSaveMomentFailedEvent(string param)
    {
        Debug.Log("onSaveMomentFailedEvent: " + param);
    }

    void onSaveMomentFinishedEvent()
    {
        Debug.Log("onSaveMomentFinishedEvent");
    }

    void onContentEvent(Kiip.Content content)
    {
        Debug.Log("onContentEvent: " + content);

        GameModel.instance.adsHandler.ShowDiamondRewardPanel(content.quantity, IncomeType.Ads);
    }

    void onSwarmEvent(string id)
    {
        Debug.Log("onSwarmEvent: " + id);
    }
    
    void onShowNotificationEvent()
    {
        Debug.Log("onShowNotificationEvent");
    }

    void onClickNotificationEvent()
    {
        Debug.Log("onClickNotificationEvent");
    }

    void onDismissNotificationEvent()
    {
        Debug.Log("onDismissNotificationEvent");
    }
    
    void onShowModalEvent()
    {
        Debug.Log("onShowModalEvent");
    }
    
    void onDismissModalEvent()
    {
        Debug.Log("onDismissModalEvent");
    }
    
    void onShowPoptartEvent()
    {
        Debug.Log("onShowPoptartEvent");
    }
    
    void onDismissPoptartEvent()
    {
        Debug.Log("onDismissPoptartEvent");
    }

    #endregion

    #region Tapjoy

    void InitTapjoy()
    {
#if UNITY_ANDROID
        AndroidJNI.AttachCurrentThread();
#endif

        // Enable Tapjoy debug logging
        TapjoyPlugin.EnableLogging(true);
        
        // Set the name of the callback game object.
        TapjoyPlugin.SetCallbackHandler("AdsHandler");
        
        // Connect to the Tapjoy server.
        TapjoyPlugin.RequestTapjoyConnect(GetTapjoyAppID(), GetTapjoyAppSecretKey());

        TapjoyPlugin.GetTapPoints();

        TapjoyPlugin.GetDisplayAd();
    }


    public void TapjoyDoneActionKillBoss()
    {
        TapjoyPlugin.ActionComplete(GetTapjoyActionKillBossID());
    }

    public string GetTapjoyAppID()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_APP_ID_IPHONE_R";
            }
            else
            {
                result = "YOUR_TAPJOY_APP_ID_IPHONE";
            }
        }
        else if (GameModel.IsIPad())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_APP_ID_IPAD_R";
            }
            else
            {
                result = "YOUR_TAPJOY_APP_ID_IPAD";
            }
        }
        else if (GameModel.IsAndroid())
        {

            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "YOUR_TAPJOY_APP_ID_AMAZON_R";
                }
                else
                {
                    result = "YOUR_TAPJOY_APP_ID_AMAZON";
                }
            }
            else
            {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_APP_ID_ANDROID_R";
            }
            else
            {
                result = "YOUR_TAPJOY_APP_ID_ANDROID";
                }
            }
        }
        return result;
    }

    public string GetTapjoyAppSecretKey()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_SECRET_IPHONE_R";
            }
            else
            {
                result = "YOUR_TAPJOY_SECRET_IPHONE";
            }
        }
        else if (GameModel.IsIPad())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_SECRET_IPAD_R";
            }
            else
            {
                result = "YOUR_TAPJOY_SECRET_IPAD";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "YOUR_TAPJOY_SECRET_AMAZON_R";
                }
                else
                {
                    result = "YOUR_TAPJOY_SECRET_AMAZON";
                }
            }
            else
            {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_SECRET_ANDROID_R";
            }
            else
            {
                result = "YOUR_TAPJOY_SECRET_ANDROID";
                }
            }

        }

        return result;
    }

    string GetTapjoyActionKillBossID()
    {
        string result = null;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_ACTION_KILL_BOSS_IPHONE_R";
            }
            else
            {
                result = "YOUR_TAPJOY_ACTION_KILL_BOSS_IPHONE";
            }
        }
        else if (GameModel.IsIPad())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_ACTION_KILL_BOSS_IPAD_R";
            }
            else
            {
                result = "YOUR_TAPJOY_ACTION_KILL_BOSS_IPAD";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_TAPJOY_ACTION_KILL_BOSS_ANDROID_R";
            }
            else
            {
                result = "YOUR_TAPJOY_ACTION_KILL_BOSS_ANDROID";
            }
        }

        return result;
    }

    public string GetTapjoyEarnLink()
    {
        string result = string.Empty;


        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_IPHONE_R&referrer=YOUR_REFERRER_IPHONE_R";
            }
            else
            {
                result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_IPHONE&referrer=YOUR_REFERRER_IPHONE";
            }
        }
        else if (GameModel.IsIPad())
        {
            if (GameModel.IsRatedR())
            {
                result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_IPAD_R&referrer=YOUR_REFERRER_IPAD_R";
            }
            else
            {
                result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_IPAD&referrer=YOUR_REFERRER_IPAD";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_ANDROID_R&referrer=YOUR_REFERRER_ANDROID_R";
                }
                else
                {
                    result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_ANDROID&referrer=YOUR_REFERRER_ANDROID";
                }
            }
            else
            {
                if (GameModel.IsRatedR())
                {
                    result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_ANDROID_R&referrer=YOUR_REFERRER_ANDROID_R";
                }
                else
                {
                    result = "https://www.tapjoy.com/earn?eid=YOUR_TAPJOY_EID_ANDROID&referrer=YOUR_REFERRER_ANDROID";
                }
            }
        }

        return result;
    }

    public void UpdateTapjoyUserBalance()
    {
        TapjoyPlugin.GetTapPoints();
    }

    public void ShowTapjoyOfferWall()
    {
        TapjoyPlugin.ShowOffers();
        needToCheckTapjoy = true;
    }

    #region PlayHaven

    public void PlayHavenContentUpdateAction(int requestId, string badge)
    {


        MonoBehaviour.print("GH: AdsHandler - playhaven received new content:" + requestId + ", " + badge);
    }

    public void ShowPlayHavenPlacement(PlayHavenPlacement iPlayHavenPlacement)
    {
    }

    #endregion
    #region Tap Points

    public void TapPointsLoaded(string message)
    {
        MonoBehaviour.print("GH: got loaded:" + message);
        int tapPoints = 0;
        Int32.TryParse(message, out tapPoints);

        tapjoyRewardAmount = tapPoints;
        if (tapjoyRewardAmount > 0)
        {
            // clear out earned currency
            TapjoyPlugin.SpendTapPoints(tapjoyRewardAmount);
        }
    }

    public void TapPointsSpent(string message)
    {
        int spent = 0;
        Int32.TryParse(message, out spent);
        MonoBehaviour.print("GH: HandleSpendTapPointsSucceeded: " + spent);
        MonoBehaviour.print("GH: Showing tapjoy diamond reward panel:" + tapjoyRewardAmount);
        ShowDiamondRewardPanel(tapjoyRewardAmount, IncomeType.Ads);
    }
    #endregion

    #endregion

    #region Chartboost

    void InitChartboost()
    {
        MonoBehaviour.print("initing chartboost:" + GetChartboostAppID());
        Chartboost.init(GetChartboostAppID(), GetChartboostAppSignature(), GetChartboostAppID(), GetChartboostAppSignature(), true);
    }

    public void ShowChartboostAds(ChartboostPlacement iChartboostPlacement)
    {
        string showLocation = GHConst.CHARTBOOST_UNKNOWN;
        if (iChartboostPlacement == ChartboostPlacement.BossDeath)
        {
            showLocation = GHConst.CHARTBOOST_BOSS_DEATH;
        }
        else if (iChartboostPlacement == ChartboostPlacement.FreeCoin)
        {
            showLocation = GHConst.CHARTBOOST_FREE_COIN;
        }
        else if (iChartboostPlacement == ChartboostPlacement.FreeDiamond)
        {
            showLocation = GHConst.CHARTBOOST_FREE_DIAMOND;
        }
        else if (iChartboostPlacement == ChartboostPlacement.MoreGames)
        {
            showLocation = GHConst.CHARTBOOST_MORE_GAMES;
        }
        else if (iChartboostPlacement == ChartboostPlacement.Announcement)
        {
            showLocation = GHConst.CHARTBOOST_ANNOUNCEMENT;
        }
        else if (iChartboostPlacement == ChartboostPlacement.UpdateAnnouncement)
        {
            showLocation = GHConst.CHARTBOOST_UPDATE_ANNOUNCEMENT;
        }
        else if (iChartboostPlacement == ChartboostPlacement.AnnouncementAds)
        {
            showLocation = GHConst.CHARTBOOST_ANNOUNCEMENT_ADS;
        }

        Chartboost.showInterstitial(showLocation);
    }

    public string GetChartboostAppID()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_CHARTBOOST_APP_ID_IPHONE_R";
            }
            else
            {
                result = "YOUR_CHARTBOOST_APP_ID_IPHONE";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "YOUR_CHARTBOOST_APP_ID_AMAZON_R";
                }
                else
                {
                    result = "YOUR_CHARTBOOST_APP_ID_AMAZON";
                }
            }
            else
            {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_CHARTBOOST_APP_ID_ANDROID_R";
            }
            else
            {
                result = "YOUR_CHARTBOOST_APP_ID_ANDROID";
                }
            }
        }

        return result;
    }

    public string GetChartboostAppSignature()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_CHARTBOOST_APP_SIGNATURE_IPHONE_R";
            }
            else
            {
                result = "YOUR_CHARTBOOST_APP_SIGNATURE_IPHONE";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.isAmazonAppStore)
            {
                if (GameModel.IsRatedR())
                {
                    result = "YOUR_CHARTBOOST_APP_SIGNATURE_AMAZON_R";
                }
                else
                {
                    result = "YOUR_CHARTBOOST_APP_SIGNATURE_AMAZON";
                }
            }
            else
            {
            if (GameModel.IsRatedR())
            {
                result = "YOUR_CHARTBOOST_APP_SIGNATURE_ANDROID_R";
            }
            else
            {
                result = "YOUR_CHARTBOOST_APP_SIGNATURE_ANDROID";
                }
            }
        }

        return result;
    }

    void ChartBoostDidFinishInterstitialEvent(string param, string location)
    {
        if (param == "click")
        {
            RewardFreeCoinForCheckingOutGames();
        }

        Debug.Log("GH: Chartboost didFinishInterstitialEvent: " + param);
    }

    void ChartBoostDidFinishMoreAppsEvent(string param)
    {
        Debug.Log("didFinishMoreAppsEvent: " + param);
    }

    void ChartBoostDidFailToLoadMoreAppsEvent()
    {
        Debug.Log("didFailToLoadMoreAppsEvent");
    }

    void ChartBoostDidFailToLoadInterstitialEvent()
    {
        Debug.Log("didFailToLoadInterstitialEvent");
    }

    #endregion
    #region Rewards

    #region Daily Reward

    public void CheckDailyReward()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        if (playerInfo.isFirstDayPlaying)
        {
            return;
        }

        bool needToShowRewardForDailyLogin = false;
        int dayDif = (GameModel.instance.GetCurrentDateTime().Date - playerInfo.lastDailyRewardReceivedTime.Date).Days;

        if (dayDif > 0)
        {
            needToShowRewardForDailyLogin = true;
        }
        else if (dayDif < 0)
        {
            Debug.LogError("last player reward was in future, error handling...");
            playerInfo.lastDailyRewardReceivedTime = GameModel.instance.GetCurrentDateTime();
        }

        if (needToShowRewardForDailyLogin)
        {
            print("new day! Time to reward player");
            playerInfo.lastDailyRewardReceivedTime = GameModel.instance.GetCurrentDateTime();
            ResetDailyFreeCoinAndDiamondAdsCount();
            playerInfo.freePirateContinueLeft = 1;
        }
    }

    #endregion
    #region Diamond
    public void ShowDiamondRewardPanel(float iDiamonds, IncomeType iIncomeType)
    {
        ShowDiamondRewardPanel(iDiamonds, Localization.GetLocalizedString(1),
            Localization.GetLocalizedString(2) + iDiamonds + " " + Localization.GetDiamondString(iDiamonds) +
                               Localization.GetLocalizedString(3), iIncomeType);
    }

    public void ShowDiamondRewardPanel(float iDiamonds, string iTitle, string iDescription, IncomeType iIncomeType)
    {
        if (iIncomeType == IncomeType.IAP)
        {
            GameModel.instance.AddDiamonds(iDiamonds + 8f, 8f, iIncomeType);
        }
        else
        {
            GameModel.instance.AddDiamonds(iDiamonds, 8f, iIncomeType);
        }
        GameModel.instance.SaveGame();
        GHTool.CreateAlertPanel(DiamondRewardPanelOkAction, DiamondRewardPanelOkAction, iTitle, iDescription);
    }


    void DiamondRewardPanelOkAction(PanelScript iPanelScript)
    {
        Destroy(iPanelScript.gameObject);
    }

    #endregion

    #region Coin
    public void ShowCoinRewardPanel(float iCoins, IncomeType iIncomeType)
    {
        ShowCoinRewardPanel(iCoins, Localization.GetLocalizedString(1),
           Localization.GetLocalizedString(2) + iCoins + " " + Localization.GetCoinString(iCoins) +
                               Localization.GetLocalizedString(3), iIncomeType);
    }

    public void ShowCoinRewardPanel(float iCoins, string iTitle, string iDescription, IncomeType iIncomeType)
    {
        if (iIncomeType == IncomeType.IAP)
        {
            GameModel.instance.AddCoins(iCoins + 15f, 15f, iIncomeType);
        }
        else
        {
            GameModel.instance.AddCoins(iCoins, 15f, iIncomeType);
        }
        GameModel.instance.SaveGame();
        GHTool.CreateAlertPanel(CoinRewardPanelOkAction, CoinRewardPanelOkAction, iTitle, iDescription);
    }


    void CoinRewardPanelOkAction(PanelScript iPanelScript)
    {
        Destroy(iPanelScript.gameObject);
    }
    #endregion

    #region Free Coin Tasks


    public void FreeCoinButtonAction()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        ServerVars serverVars = GameModel.instance.serverVars;

        bool needToShowConfirmationPanel = false;
        bool needToCheckGameOffers = false;
        string freeCoinsConfirmationPanelMessage = string.Empty;

        if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.facebook &&
            playerInfo.freeCoinTaskLeft[(int)playerInfo.currentFreeCoinsTaskType] >= 1)
        {
            freeCoinsConfirmationPanelMessage = Localization.GetLocalizedString(4) + serverVars.freeCoinTaskRewardAmount + " " + Localization.GetCoinString(serverVars.freeCoinTaskRewardAmount) + Localization.GetLocalizedString(117);
            needToShowConfirmationPanel = true;
        }
        else if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.twitter &&
            playerInfo.freeCoinTaskLeft[(int)playerInfo.currentFreeCoinsTaskType] >= 1)
        {
            freeCoinsConfirmationPanelMessage = Localization.GetLocalizedString(5) + serverVars.freeCoinTaskRewardAmount + " " + Localization.GetCoinString(serverVars.freeCoinTaskRewardAmount)+ Localization.GetLocalizedString(118);
            needToShowConfirmationPanel = true;
        }
        else if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.ghWebsite &&
            playerInfo.freeCoinTaskLeft[(int)playerInfo.currentFreeCoinsTaskType] >= 1)
        {
            freeCoinsConfirmationPanelMessage = "Check out our webiste for " + serverVars.freeCoinTaskRewardAmount + " coins!";
            needToShowConfirmationPanel = true;
        }
        else if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.checkOutGames)
        {
            needToCheckGameOffers = true;
        }



        if (needToShowConfirmationPanel)
        {
            GHTool.CreateConfirmationPanel(FreeCoinPanelYesButtonHandler, FreeCoinPanelNoButtonHandler, null,
                Localization.GetLocalizedString(12),
                freeCoinsConfirmationPanelMessage,
                "OKAY", Localization.GetLocalizedString(14));
        }
        else if (needToCheckGameOffers)
        {
            IncrementFreeCoinTask();
            ShowFreeCoinAds();

        }
        else
        {
            GetNextFreeCoinTask();
        }
    }

    void IncrementFreeCoinTask()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        int task = (int)playerInfo.currentFreeCoinsTaskType;
        task++;
        task %= GHConst.FREE_COINT_TASK_TYPE_COUNT;
        playerInfo.currentFreeCoinsTaskType = (FreeCoinsTaskType)task;
    }

    void GetNextFreeCoinTask()
    {
        IncrementFreeCoinTask();
        FreeCoinButtonAction();
    }

    private void FreeCoinPanelYesButtonHandler(PanelScript iPanelScript)
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        string pageAddress = GHConst.FACEBOOK_PAGE_ADDRESS;
        if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.facebook)
        {
            pageAddress = GHConst.FACEBOOK_PAGE_ADDRESS;
        }
        else if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.ghWebsite)
        {
            pageAddress = "http://www.studio.example";
        }
        else if (playerInfo.currentFreeCoinsTaskType == FreeCoinsTaskType.twitter)
        {
            pageAddress = "http://twitter.com/examplestudio";
        }

        playerInfo.needToRewardFreeCoinTaskOnStartUp = true;

        GameModel.instance.SaveGame();
        StartCoroutine(CheckIfNeedToRewardFreeCoinTaskEnum());

        Application.OpenURL(pageAddress);

    }

    IEnumerator CheckIfNeedToRewardFreeCoinTaskEnum()
    {


        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        ServerVars serverVars = GameModel.instance.serverVars;

        freeCoinTaskStartTime = DateTime.Now;
        yield return new WaitForSeconds(1);

        playerInfo.needToRewardFreeCoinTaskOnStartUp = false;
        double timeTaken = (DateTime.Now - freeCoinTaskStartTime).TotalSeconds;

        MonoBehaviour.print("timeTaken:" + timeTaken + ", need:" + serverVars.secondsToRewardFreeCoinTask);

        if (timeTaken > serverVars.secondsToRewardFreeCoinTask)
        {
            MonoBehaviour.print("current task:" + playerInfo.currentFreeCoinsTaskType);
            RewardFreeCoinTask(playerInfo.currentFreeCoinsTaskType);
        }
    }

    public void RewardFreeDiamondForCheckingOutGames()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;

        int checkoutGamesFreeDiamondRewardsLeft = playerInfo.freeDiamondsTaskLeft;

        MonoBehaviour.print("checkOutGamesFreeDiamondRewardsLeft:" + checkoutGamesFreeDiamondRewardsLeft);
    
        if (checkoutGamesFreeDiamondRewardsLeft <= 0)
        {
            if (!noMoreCheckOutGamesMessageShown)
            {
                noMoreCheckOutGamesMessageShown = true;
                StartCoroutine(ShowNoMoreCheckOutGamesMessageEnum(true));
            }
        }
        else
        {
            playerInfo.freeDiamondsTaskLeft--;

            StopCoroutine("RewardFreeDiamondsForCheckingOutGamesEnum");
            StartCoroutine("RewardFreeDiamondsForCheckingOutGamesEnum");
        }
    }

    public void RewardFreeCoinForCheckingOutGames()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;

        int checkoutGamesFreeCoinRewardsLeft = playerInfo.freeCoinTaskLeft[(int)FreeCoinsTaskType.checkOutGames];

        MonoBehaviour.print("checkOutGamesFreeCoinRewardsLeft:" + checkoutGamesFreeCoinRewardsLeft);

        if (checkoutGamesFreeCoinRewardsLeft <= 0)
        {
            if (!noMoreCheckOutGamesMessageShown)
            {
                noMoreCheckOutGamesMessageShown = true;
                StartCoroutine(ShowNoMoreCheckOutGamesMessageEnum(false));
            }
        }
        else
        {

            StopCoroutine("RewardFreeCoinForCheckingOutGamesEnum");
            StartCoroutine("RewardFreeCoinForCheckingOutGamesEnum");
        }
    }

    IEnumerator ShowNoMoreCheckOutGamesMessageEnum(bool iIsDiamond)
    {
        yield return new WaitForSeconds(4);

        if (iIsDiamond)
        {
            GHTool.CreateAlertPanel(null, null, Localization.GetLocalizedString(15),
                Localization.GetLocalizedString(17));
        }

        else
        {
            GHTool.CreateAlertPanel(null, null, Localization.GetLocalizedString(15),
                Localization.GetLocalizedString(16));
        }
    }

    IEnumerator RewardFreeDiamondsForCheckingOutGamesEnum()
    {
        yield return new WaitForSeconds(4);

        ServerVars serverVars = GameModel.instance.serverVars;

        string rewardMessage = Localization.GetLocalizedString(18) + "\n" + serverVars.freeDiamondTaskRewardAmount + " " + Localization.GetDiamondString(serverVars.freeDiamondTaskRewardAmount) + "!";

        GHTool.CreateAlertPanel(FreeDiamondsRewardOkayButton, null, Localization.GetLocalizedString(1), rewardMessage);
    }

    void FreeDiamondsRewardOkayButton(PanelScript iPanelScript)
    {
        ServerVars serverVars = GameModel.instance.serverVars;
        GameModel.instance.AddDiamonds(serverVars.freeDiamondTaskRewardAmount,
                                    8f, IncomeType.Ads);
    }

    IEnumerator RewardFreeCoinForCheckingOutGamesEnum()
    {
        yield return new WaitForSeconds(4);


        RewardFreeCoinTask(FreeCoinsTaskType.checkOutGames);
    }

    #endregion
    #region Promotion Package
    public void RewardPromotionPackage(int iCoins, int iDiamonds, int iHearts, DateTime iExpireTime)
    {
        int daysLeft;

       
        DateTime currentTime = GameModel.instance.GetCurrentDateTime();
        
        TimeSpan remainingTime = iExpireTime - currentTime.ToLocalTime();

        daysLeft = Mathf.FloorToInt((float)remainingTime.TotalDays);

        string titleString = string.Empty;
        if (daysLeft <= 1)
        {
            titleString = Localization.GetLocalizedString(20) + "\n(" + Localization.GetLocalizedString(21) + ")";
        }
        else
        {
            titleString = Localization.GetLocalizedString(20) + "\n(" + Localization.GetLocalizedString(22) + " " + daysLeft + " " + Localization.GetLocalizedString(23)+")";
        }

        string rewardString = string.Empty;
        if (iCoins > 0)
        {
            rewardString += iCoins + " " + Localization.GetCoinString(iCoins);
        }
        if (iDiamonds > 0)
        {
            rewardString += ", " + iDiamonds + " " + Localization.GetDiamondString(iDiamonds);
        }
        if (iHearts > 0)
        {
            rewardString += ",\n and " + iHearts + " " + Localization.GetHeartString(iHearts) + "!!\n";
        }

        rewardString += "\n[#fd3130]Tell your friends now!";

        PanelScript tempPanelScript = GHTool.CreateAlertPanel(RewardPromotionPackageOkayButton, RewardPromotionPackageOkayButton, titleString, rewardString);
        tempPanelScript.parameter1 = iCoins;
        tempPanelScript.parameter2 = iDiamonds;
        tempPanelScript.parameter3 = iHearts;
    }

    void RewardPromotionPackageOkayButton(PanelScript iPanelScript)
    {
        int tempCoins = (int)iPanelScript.parameter1;
        int tempDiamonds = (int)iPanelScript.parameter2;
        int tempHearts = (int)iPanelScript.parameter3;

        if (tempCoins > 0)
        {
            GameModel.instance.AddCoins(tempCoins, 5f, IncomeType.Crown);
        }

        if (tempDiamonds > 0)
        {
            GameModel.instance.AddDiamonds(tempDiamonds, 5f, IncomeType.Crown);
        }

        if (tempHearts > 0)
        {
            GameModel.instance.AddHearts(tempHearts, IncomeType.Crown);
        }
    }
    #endregion

    #region Free Coins

    public void RewardFreeCoinTask(FreeCoinsTaskType iFreeCoinsTaskType)
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        ServerVars serverVars = GameModel.instance.serverVars;

        playerInfo.freeCoinTaskLeft[(int)iFreeCoinsTaskType]--;

        if (iFreeCoinsTaskType == FreeCoinsTaskType.facebook ||
            iFreeCoinsTaskType == FreeCoinsTaskType.twitter ||
            iFreeCoinsTaskType == FreeCoinsTaskType.checkOutGames ||
            iFreeCoinsTaskType == FreeCoinsTaskType.checkOutVideos ||
            iFreeCoinsTaskType == FreeCoinsTaskType.ghWebsite)
        {
            string alertContent = Localization.GetLocalizedString(2) + " " + serverVars.freeCoinTaskRewardAmount + " " + Localization.GetCoinString(serverVars.freeCoinTaskRewardAmount) + "!";
            if (iFreeCoinsTaskType == FreeCoinsTaskType.checkOutGames)
            {
                alertContent = Localization.GetLocalizedString(18) + " " + serverVars.freeCoinTaskRewardAmount + " " + Localization.GetCoinString(serverVars.freeCoinTaskRewardAmount) + "!";
            }
            GHTool.CreateAlertPanel(FreeCoinTaskOkayButton, FreeCoinTaskOkayButton, Localization.GetLocalizedString(1), alertContent);
        }
    }

    void FreeCoinTaskOkayButton(PanelScript iPanelScript)
    {
        ServerVars serverVars = GameModel.instance.serverVars;
        GameModel.instance.AddCoins(serverVars.freeCoinTaskRewardAmount,
                                    15f, IncomeType.Ads);
    }

    private void FreeCoinPanelNoButtonHandler(PanelScript iPanelScript)
    {

        GetNextFreeCoinTask();
    }


    #endregion

    #region Free Diamond
    public void FreeDiamondButtonAction()
    {
        if (GameModel.IsIPhone() || GameModel.IsIPad())
        {
            if (tapjoyComShown)
            {

                ShowFreeDiamondAds();
            }
            else
            {
                tapjoyComShown = true;
                MonoBehaviour.print("tapjoy.com panel");

                PanelScript tempPanelScript = GHTool.CreatePanel(Resources.Load("HUD/TapjoyComPanelPrefab") as GameObject).GetComponent<PanelScript>();
                tempPanelScript.yesButtonDelegate += TapjoyComPanelYesAction;
                tempPanelScript.SetDescription(Localization.GetLocalizedString(25), false);
            }
        }

        else if (GameModel.IsAndroid())
        {
            MonoBehaviour.print("showing offerall");
            ShowFreeDiamondAds();
        }
    }

    void TapjoyComPanelYesAction(PanelScript iPanelScript)
    {
        AdsHandler adsHandler = GameModel.instance.adsHandler;
        PlayerInfo playerInfo = GameModel.instance.playerInfo;

        playerInfo.tapJoyComShownCount--;

        Application.OpenURL(adsHandler.GetTapjoyEarnLink());

        MonoBehaviour.print("showing tapjoy.com:" + playerInfo.tapJoyComShownCount);
    }

    #endregion

    #region Check Out Game Offers

    void ResetDailyFreeCoinAndDiamondAdsCount()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        ServerVars serverVars = GameModel.instance.serverVars;
        playerInfo.freeCoinTaskLeft[(int)FreeCoinsTaskType.checkOutGames] = serverVars.dailyCheckOutGameFreeCoinCount;
        playerInfo.freeDiamondsTaskLeft = serverVars.dailyCheckOutGameFreeDiamondCount;
        playerInfo.inGameFreeRewardShowCount = 0;
    }

    #endregion
    #region Boss Death, rate

    public void NotifyLevelUpPanelShowing()
    {
        StartCoroutine(rankUpPanleShowingEnum());
    }

    IEnumerator rankUpPanleShowingEnum()
    {
        rankUpPanleShowing = true;
        yield return new WaitForSeconds(5);
        rankUpPanleShowing = false;
    }


    bool rankUpPanleShowing;
    public IEnumerator ShowBossDeathAdsEnum()
    {
        ServerVars serverVars = GameModel.instance.serverVars;
        yield return new WaitForSeconds(serverVars.bossDeathAdsWait);

		if (rankUpPanleShowing)
			yield break;
	    
        PlayerInfo playerInfo = GameModel.instance.playerInfo;



        bool messageShown = false;

        bool needToShowAds = false;
        bool needToShowKiip = false;

        MonoBehaviour.print("GameModel.instance.sessionKillCount:" + GameModel.instance.sessionKillCount);
        if (GameModel.instance.sessionKillCount < sessionKillToShowAds)
        {
            if (playerInfo.IsACheapPlayer())
            {
                needToShowKiip = true;

            }
            needToShowAds = false;
        }
        else if (GameModel.instance.sessionKillCount == sessionKillToShowAds)
        {
            needToShowAds = true;
        }
        else
        {

            float roll = UnityEngine.Random.value;
            MonoBehaviour.print("many session kills: " + roll + "  serverVars.bossDeathShowGHMessagePercentage:" + serverVars.bossDeathShowGHMessagePercentage);
            if (roll < serverVars.bossDeathShowGHMessagePercentage)
            {
                MonoBehaviour.print("random value show ads");
                needToShowAds = true;
            }
            else if (UnityEngine.Random.value < serverVars.bossDeathShowGHMessagePercentage &&
                playerInfo.IsACheapPlayer())
            {
                needToShowKiip = true;
            }
        }

        if (playerInfo.IsHacker())
        {
            needToShowAds = true;
        }
        
        if (needToShowAds)
        {
            if (playerInfo.needToPromptRate &&
                playerInfo.ratePromtCountLeft > 0 &&
                !rateTheGamePromptedInThisSession && playerInfo.level >= GHConst.LEVEL_TO_BE_SHOWN_RATE_PANEL)
            {
                rateTheGamePromptedInThisSession = true;

                playerInfo.ratePromtCountLeft--;

                PromptRateGamePanel();

                messageShown = true;

            }
            MonoBehaviour.print("GameModel.instance.playerInfo.IsACheapPlayer():" + GameModel.instance.playerInfo.IsACheapPlayer());
            MonoBehaviour.print("messageShown:" + messageShown);
            if (GameModel.instance.playerInfo.IsACheapPlayer() && !messageShown)
            {
                ShowBossDeathAds();
                messageShown = true;
                MonoBehaviour.print("GH: SHOWING BOSS DEATH ADS");
            }



            if (playerInfo.IsHacker())
            {

                DoHackerAds();
                MonoBehaviour.print("GH: SHOWING hacker ADS");
            }
        }

        if (needToShowKiip)
        {
            SubmitKiipMoment();
        }
    }

    IEnumerator AdsLoop(float iDuration)
    {
        while (true)
        {

            yield return new WaitForSeconds(iDuration);

            if (GameModel.instance.playerInfo.IsACheapPlayer() || GameModel.isTestMode)
            {

                if (!isFlurryVideoFetched)
                {
                    FlurryAndroid.fetchAdsForSpace(GetFlurryAdsLocationString(), FlurryAdPlacement.FullScreen);
                    FlurryAndroid.checkIfAdIsAvailable(GetFlurryAdsLocationString(), FlurryAdPlacement.FullScreen, 10);
                }
            }
        }
    }

    void ShowBossDeathAds()
    {
        if (GameModel.instance.playerInfo.totalIAPBought > 0)
        {
            return;
        }

        ServerVars serverVars = GameModel.instance.serverVars;

        float roll = UnityEngine.Random.value;

        if (roll <
            serverVars.bossDeathAdsChartboostPercentage)
        {
            ShowChartboostAds(ChartboostPlacement.BossDeath);
        }
        else if (roll <
                 serverVars.bossDeathAdsChartboostPercentage +
                 serverVars.bossDeathAdsPlayHavenPercentage)
        {
            AppLovin.ShowInterstitial();
        }
        else if (roll <
            serverVars.bossDeathAdsChartboostPercentage +
            serverVars.bossDeathAdsPlayHavenPercentage +
            serverVars.bossDeathAdsFlurryPercentage)
        {
            ShowFlurryVideoAds();
        }
        else if (roll <
            serverVars.bossDeathAdsChartboostPercentage +
            serverVars.bossDeathAdsPlayHavenPercentage +
            serverVars.bossDeathAdsFlurryPercentage+
            serverVars.bossDeathAdsTapjoyPercentage)
        {
            ShowTapjoyOfferWall();
        }
        else
        {
            ShowTapjoyOfferWall();
        }
    }

    void ShowFreeCoinAds()
    {
        ServerVars serverVars = GameModel.instance.serverVars;
        float roll = UnityEngine.Random.value;

        if (roll < serverVars.freeCoinsChartboostPercentage)
        {
            ShowChartboostAds(ChartboostPlacement.FreeCoin);
        }
        else if (roll <
                 serverVars.freeCoinsChartboostPercentage + serverVars.freeCoinsPlayHavenPercentage)
        {
            ShowPlayHavenPlacement(PlayHavenPlacement.FreeCoin);
        }
        else if (roll <
            serverVars.freeCoinsChartboostPercentage +
            serverVars.freeCoinsPlayHavenPercentage +
            serverVars.freeCoinsFlurryPercentage)
        {
            ShowFlurryVideoAds();
        }
        else if (roll <
            serverVars.freeCoinsChartboostPercentage +
            serverVars.freeCoinsPlayHavenPercentage +
            serverVars.freeCoinsFlurryPercentage +
            serverVars.freeCoinsTapjoyPercentage)
        {
            ShowTapjoyOfferWall();
        }
        else
        {
            ShowTapjoyOfferWall();
        }
    }

    void ShowFreeDiamondAds()
    {
        ServerVars serverVars = GameModel.instance.serverVars;
        float roll = UnityEngine.Random.value;

        if (roll < serverVars.freeDiamondsChartboostPercentage)
        {
            ShowChartboostAds(ChartboostPlacement.FreeDiamond);
        }
        else if (roll <
                 serverVars.freeDiamondsChartboostPercentage + serverVars.freeDiamondsPlayHavenPercentage)
        {
            ShowPlayHavenPlacement(PlayHavenPlacement.FreeCoin);
        }
        else if (roll <
            serverVars.freeDiamondsChartboostPercentage +
            serverVars.freeDiamondsPlayHavenPercentage +
            serverVars.freeDiamondsFlurryPercentage)
        {
            ShowFlurryVideoAds();
        }
        else if (roll <
            serverVars.freeDiamondsChartboostPercentage +
            serverVars.freeDiamondsPlayHavenPercentage +
            serverVars.freeDiamondsFlurryPercentage +
            serverVars.freeDiamondsTapjoyPercentage)
        {
            ShowTapjoyOfferWall();
        }
        else
        {
            ShowTapjoyOfferWall();
        }
    }


    public void PromptRateGamePanel()
    {
        GHTool.CreateAlertPanel(RateGamePanelOkButtonHandler, null, Localization.GetLocalizedString(26), Localization.GetLocalizedString(27));
    }

    public void PromptDownLoadBattleRun()
    {
        GHTool.CreateBattleRunAdPanel(DownloadBattleRunHandler);
    }

    void RateGamePanelOkButtonHandler(PanelScript iPanelScript)
    {

        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        ServerHandler serverHandler = GameModel.instance.serverHandler;

        playerInfo.needToPromptRate = false;
        GameModel.instance.SaveGame();

        serverHandler.UpdatePlayerLastRatedVersion();

        string ratingLink = string.Empty;

        if (GameModel.IsIPhone() || GameModel.IsIPad())
        {
            int appStoreAppID = GameModel.instance.GetAppStoreAppID();
            ratingLink = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=" + appStoreAppID + "&pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8";
        }
        else if (GameModel.IsAndroid())
        {
            string androidAppID = GameModel.instance.GetAndroidAppID();
            if (GameModel.isAmazonAppStore)
            {
                ratingLink = "http://www.amazon.com/gp/mas/dl/android?p=" + androidAppID;
            }
            else
            {
                ratingLink = "market://details?id=" + androidAppID;
            }
        }

        Application.OpenURL(ratingLink);
    }

    void DownloadBattleRunHandler(PanelScript iPanelScript)
    {
        string ratingLink = GameModel.GetBattleRunLink();
        Application.OpenURL(ratingLink);
    }


    #endregion
    #region Flurry
    public static string GetFlurryAdsLocationString()
    {
        string result = "DEFAULT_KTB2_Ads";

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "KTB2R_Ads";
            }
            else
            {
                result = "KTB2_Ads";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.IsRatedR())
            {
                result = "KTB2RAndroid_Ads";
            }
            else
            {
                result = "KTB2Android_Ads";
            }
        }

        return result;
    }

    public void ShowFlurryVideoAds()
    {
        FlurryAndroid.displayAd(GetFlurryAdsLocationString(), FlurryAdPlacement.FullScreen, 10);
        checkFlurryCount = 2;
    }

    public void CheckFlurryRewards()
    {
        StartCoroutine(CheckFlurryRewardsEnum());
        checkFlurryCount--;
        if (checkFlurryCount < 0)
        {
            checkFlurryCount = 0;
        }
    }

    public string GetFlurryAppBundleCode()
    {
        string result = string.Empty;

        if (GameModel.IsIPhone())
        {
            if (GameModel.IsRatedR())
            {
                result = "KTB2R";
            }
            else
            {
                result = "KTB2";
            }
        }
        else if (GameModel.IsAndroid())
        {
            if (GameModel.IsRatedR())
            {
                result = "KTB2RAndroid";
            }
            else
            {
                result = "KTB2Android";
            }
        }

        return result;
    }

    IEnumerator CheckFlurryRewardsEnum()
    {
        string sha1Mac = string.Empty;
        string androidImei = GHTool.SHA1Sum(SystemInfo.deviceUniqueIdentifier);

        string url = GameModel.instance.serverHandler.baseGHServerURL + "FlurryGetRewards.php";

        Debug.Log("GH: url:" + url);



        WWWForm form = new WWWForm();
        form.AddField("sha1Mac", sha1Mac);
        form.AddField("imei", androidImei);
        form.AddField("appBundle", GetFlurryAppBundleCode());
        form.AddField("needToClear", 1);

        WWW www = new WWW(url, form);

        yield return www;


        if (www.error == null)
        {
            if (www.text == string.Empty)
            {
                MonoBehaviour.print("No result returned. Don't do anything...(CheckGHServerRewardsEnum)");
            }
            else if (Json.Deserialize(www.text) == null)
            {
                MonoBehaviour.print("error in parsing the www.text, Probably page missing:" + url);
             
            }
            else
            {
                MonoBehaviour.print(www.text);
                Dictionary<string, object> responseData = Json.Deserialize(www.text) as Dictionary<string, object>;

                if (responseData != null)
                {

                    float adsRewardCoins = 0;
                    float adsRewardDiamonds = 0;

                    Single.TryParse(ServerHandler.TryGettingResponseData(responseData, "adsRewardCoins"), out adsRewardCoins);
                    Single.TryParse(ServerHandler.TryGettingResponseData(responseData, "adsRewardDiamonds"), out adsRewardDiamonds);

                    MonoBehaviour.print("adsRewardCoins:" + adsRewardCoins);
                    MonoBehaviour.print("adsRewardDiamonds:" + adsRewardDiamonds);
                    MonoBehaviour.print("log:" + ServerHandler.TryGettingResponseData(responseData, "returnLog"));

                    if (adsRewardCoins > 0)
                    {
                        ShowCoinRewardPanel(adsRewardCoins, IncomeType.Ads);
                    }

                    if (adsRewardDiamonds > 0)
                    {
                        ShowDiamondRewardPanel(adsRewardDiamonds, IncomeType.Ads);
                    }
                }
                else
                {
                    MonoBehaviour.print("GH var page not reacting. - CheckFlurryRewardsEnum");
                }
            }
        }
        else
        {
            Debug.LogError("WWW error:" + www.error);
        }
    }

    void adAvailableForSpaceEvent(string adSpace)
    {
        Debug.Log("GH: adAvailableForSpaceEvent: " + adSpace);
        isFlurryVideoFetched = true;
    }

    void adNotAvailableForSpaceEvent(string adSpace)
    {
        Debug.Log("GH: adNotAvailableForSpaceEvent: " + adSpace);
        isFlurryVideoFetched = false;
    }
    #endregion
    #region in game free reward
    public void DoInGameFreeReward()
    {
        GameModel.instance.playerInfo.inGameFreeRewardShowCount++;
        GameModel.instance.adsHandler.ShowFlurryVideoAds();
        StartCoroutine(CheckFlurryRewardSoon());
        GameModel.instance.adsHandler.checkFlurryCount = 2;
    }

    IEnumerator CheckFlurryRewardSoon()
    {
        yield return new WaitForSeconds(30);
        print("checking flrry_1");
        GameModel.instance.adsHandler.CheckFlurryRewards();


        yield return new WaitForSeconds(50);
        print("checking flrry_2");
        GameModel.instance.adsHandler.CheckFlurryRewards();

    }

    public bool IfCanDoInGameFreeReward()
    {
        if (GameModel.IsAndroid())
        {
            return false;
        }

        PlayerInfo playerInfo = GameModel.instance.playerInfo;

        if (GameModel.isTestMode)
        {
            MonoBehaviour.print("session kill count:" + GameModel.instance.sessionKillCount +
            ", lastIGFRShownKillCount:" + lastIGFRShownKillCount +
            ", playerInfo.inGameFreeRewardIgnoreCount:" +
            playerInfo.inGameFreeRewardIgnoreCount +
            ", playerInfo.inGameFreeRewardShowCount:" +
            playerInfo.inGameFreeRewardShowCount);
        }

        bool result = false;
        if (playerInfo.level > GHConst.LEVEL_TO_BE_SHOWN_ADS)
        {
            if (GameModel.instance.sessionKillCount - lastIGFRShownKillCount >=
                playerInfo.inGameFreeRewardIgnoreCount)
            {

                if (playerInfo.inGameFreeRewardShowCount < GameModel.instance.serverVars.dailyCheckOutGameFreeCoinCount)
                {
                    result = true;
                }
                else                
                {
                  MonoBehaviour.print("GH:daily max prevents flurry"); 
                }
            }
            else
            {
                MonoBehaviour.print("GH:ignore count prevents flurry");
            }
        }

        return result;
    }
    #endregion
    #endregion
}
