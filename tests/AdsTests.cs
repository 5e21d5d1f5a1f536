using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class AdsTests {
	/// <summary>
	/// The key under which the test server credits rewards and records ratings for this device; the
	/// tests pass it to CreditAdsReward and LastRatedVersion.
	/// </summary>
	static readonly string device = GHTool.SHA1Sum(SystemInfo.deviceUniqueIdentifier);

	// The game started on the platform over a save the test prepared; the first frame not yet run.
	static GameModel Load(RuntimePlatform iPlatform, Action<PlayerInfo> iSave = null) {
		// The host is reset before the save is written, so each call starts from empty call lists,
		// logs and opened URLs, as the second half of the first test relies on. installedDateTime
		// is set to now before iSave runs, so a callback can still move it, as the daily-reward
		// test does with yesterday. The save must be on disk before the prefab is instantiated,
		// since GameModel.instance is read right after.
		Host.Reset();
		Host.SetPlatform(iPlatform);
		PlayerInfo save = new PlayerInfo();
		save.installedDateTime = DateTime.Now;
		iSave?.Invoke(save);
		SaveLoad.WriteSaveFile("PlayerSave", save);
		UnityEngine.Object.Instantiate(Resources.Load("GameModel"));
		return GameModel.instance;
	}

	/// <summary>
	/// Load followed by one frame, so start-up work has run when the test begins; a test that must
	/// change serverVars before that frame calls Load itself, as the first test does.
	/// </summary>
	static GameModel Boot(RuntimePlatform iPlatform = RuntimePlatform.IPhonePlayer, Action<PlayerInfo> iSave = null) {
		GameModel gameModel = Load(iPlatform, iSave);
		Host.Frame();
		return gameModel;
	}

	// The game closed and started again over its save.
	static GameModel Restart() {
		// The frame between Destroy and StartGame lets the destruction take effect before the new
		// game reads the save.
		UnityEngine.Object.Destroy(GameModel.instance.gameObject);
		Host.Frame();
		return TestScene.StartGame();
	}

	static PanelScript Panel(string iPrefab) {
		// Instantiate names a copy after its prefab with "(Clone)" added, so the prefab name finds
		// the open panel; null when none is open, which tests use to check that a panel closed or
		// never opened.
		GameObject panel = GameObject.Find(iPrefab + "(Clone)");
		return panel == null ? null : panel.GetComponent<PanelScript>();
	}

	static void Press(string iPrefab, string iButton) {
		// Fails the test with a null reference if the panel or the named button is missing. One
		// frame runs after the press so the outcome can be checked at once.
		Panel(iPrefab).transform.Find(iButton).GetComponent<tk2dButton>().Press();
		Host.Frame();
	}

	[Fact]
	public void StartUpInitialisesTheEnabledAdServicesWithThePlatformKeys() {
		// Load rather than Boot, so Tapjoy is switched off before the first frame; the empty
		// Tapjoy list shows initialisation happens in that frame. AppLovin initialises on both
		// platforms, Chartboost only where enabled, and each with that platform's keys.
		Load(RuntimePlatform.IPhonePlayer).serverVars.enableTapjoy = false;
		Host.Frame();
		Assert.Empty(TapjoyPlugin.calls);
		Assert.Equal(new[] { "init YOUR_CHARTBOOST_APP_ID_IPHONE, YOUR_CHARTBOOST_APP_SIGNATURE_IPHONE, YOUR_CHARTBOOST_APP_ID_IPHONE, YOUR_CHARTBOOST_APP_SIGNATURE_IPHONE, True" }, Chartboost.calls);
		Assert.Equal(new[] { "InitializeSdk" }, AppLovin.calls);

		Load(RuntimePlatform.Android).serverVars.enableChartboost = false;
		Host.Frame();
		Assert.Equal(new[] { "EnableLogging True", "SetCallbackHandler AdsHandler", "RequestTapjoyConnect YOUR_TAPJOY_APP_ID_ANDROID, YOUR_TAPJOY_SECRET_ANDROID",
			"GetTapPoints", "GetDisplayAd" }, TapjoyPlugin.calls);
		Assert.Empty(Chartboost.calls);
		Assert.Equal(new[] { "InitializeSdk" }, AppLovin.calls);
	}

	[Fact]
	public void KiipContentIsPaidAsDiamondsOnIPhoneOnly() {
		// A fresh save holds no diamonds, so 7 here is exactly the Kiip content, shown in an
		// alert. The same content on Android leaves the count at 0.
		GameModel gameModel = Boot();
		Kiip.ContentReceived(7);
		Assert.Equal(7, gameModel.playerInfo.diamonds);
		Assert.Equal("You got 7 diamonds!", Panel("AlertPanelPrefab").descriptionText.Text);
		Kiip.MomentSaved();
		Assert.Contains("Log: onSaveMomentFinishedEvent", Host.Logs);

		gameModel = Boot(RuntimePlatform.Android);
		Kiip.ContentReceived(7);
		Assert.Equal(0, gameModel.playerInfo.diamonds);
	}

	// Kills the boss and waits for its death ads and its waking up; gives the ads asked for meanwhile.
	static string KillBoss() {
		// Clearing every list first makes the result hold only this kill's calls. Of Flurry's
		// calls only displayAd counts, so its fetch and availability checks don't show up. The
		// order of concatenation fixes the order of the expected strings, for example the Kiip
		// moment before the Tapjoy action. With bossRecoverWaitTime at 1.5 s in the callers, the 2
		// s run spans the death and the waking. A rate prompt is recorded and dismissed with No so
		// the next kill starts with no panel open.
		foreach (List<string> calls in new[] { Chartboost.calls, Kiip.calls, AppLovin.calls, FlurryAndroid.calls, TapjoyPlugin.calls }) {
			calls.Clear();
		}
		BossScript boss = PlayScene.instance.GetBoss();
		boss.AttackBoss(1e6f, 0, WoundID.None, WeaponID.None, boss.head);
		Host.Run(2);
		List<string> ads = Chartboost.calls.Concat(Kiip.calls).Concat(AppLovin.calls).Concat(TapjoyPlugin.calls)
			.Concat(FlurryAndroid.calls.Where(iCall => iCall.StartsWith("displayAd"))).ToList();
		if (Panel("AlertPanelPrefab") != null && Panel("AlertPanelPrefab").titleText.Text == "Enjoying the game?") {
			ads.Add("rate prompt");
			Press("AlertPanelPrefab", "NoButton");
		}
		return string.Join("; ", ads);
	}

	/// <summary>
	/// The Tapjoy action sent on every boss kill, so it appears in every result.
	/// </summary>
	const string KILL = "ActionComplete YOUR_TAPJOY_ACTION_KILL_BOSS_IPHONE";

	[Fact]
	public void BossDeathAdsComeFromTheSessionKillThresholdOn() {
		// Kills are repeated until the Boss Death interstitial shows, at most five times; it must
		// come on the second to fourth kill, and each earlier kill gives only the Kiip moment and
		// the Tapjoy action. The rate prompt takes the ad's place only when needToPromptRate is
		// set, prompts are left and the level is at least 3: with 2 left and level 3 the prompt
		// shows and the count drops to 1. One bought IAP stops the interstitial.
		TestPlayScene.Boot();
		PlayerInfo save = GameModel.instance.playerInfo;
		ServerVars serverVars = GameModel.instance.serverVars;
		serverVars.bossRecoverWaitTime = 1.5f;

		List<string> kills = new List<string>();
		do {
			kills.Add(KillBoss());
		} while (kills.Count < 5 && !kills.Last().Contains("Boss Death"));
		Assert.InRange(kills.Count, 2, 4);
		Assert.All(kills.SkipLast(1), iAds => Assert.Equal("saveMoment BOSS_KILL_None; " + KILL, iAds));
		Assert.Equal("showInterstitial Boss Death; " + KILL, kills.Last());

		serverVars.bossDeathShowGHMessagePercentage = 0;
		Assert.Equal(KILL, KillBoss());
		serverVars.bossDeathShowGHMessagePercentage = 1;
		Assert.Equal("showInterstitial Boss Death; " + KILL, KillBoss());

		save.needToPromptRate = true;
		save.ratePromtCountLeft = 0;
		save.level = 3;
		Assert.Equal("showInterstitial Boss Death; " + KILL, KillBoss());
		save.ratePromtCountLeft = 2;
		save.level = 2;
		Assert.Equal("showInterstitial Boss Death; " + KILL, KillBoss());
		save.level = 3;
		Assert.Equal(KILL + "; rate prompt", KillBoss());
		Assert.Equal(1, save.ratePromtCountLeft);
		Assert.Equal("showInterstitial Boss Death; " + KILL, KillBoss());

		save.totalIAPBought = 1;
		Assert.Equal(KILL, KillBoss());
	}

	[Fact]
	public void BossDeathAdsFollowTheProviderShares() {
		using GameServer server = GameServer.Start();
		TestPlayScene.Boot();
		GameModel.instance.serverHandler.baseGHServerURL = server.url;
		GameModel.instance.sessionKillCount = 10;
		PlayerInfo save = GameModel.instance.playerInfo;
		ServerVars serverVars = GameModel.instance.serverVars;
		serverVars.bossRecoverWaitTime = 1.5f;
		serverVars.bossDeathShowGHMessagePercentage = 1;
		serverVars.bossDeathAdsChartboostPercentage = 0;

		serverVars.bossDeathAdsPlayHavenPercentage = 1;
		Assert.Equal("ShowInterstitial; " + KILL, KillBoss());
		serverVars.bossDeathAdsPlayHavenPercentage = 0;
		serverVars.bossDeathAdsFlurryPercentage = 1;
		Assert.Equal(KILL + "; displayAd KTB2_Ads, FullScreen, 10", KillBoss());
		// Back from the video, the reward the server holds for it is paid.
		server.CreditAdsReward(device, "KTB2", 0, 20);
		// Pausing and resuming stands for coming back from the video; the next frame collects the
		// 20 diamonds the server holds for this device.
		Host.Pause(true);
		Host.Pause(false);
		Host.Frame();
		Assert.Equal(20, save.diamonds);
		serverVars.bossDeathAdsFlurryPercentage = 0;
		Assert.Equal(KILL + "; ShowOffers", KillBoss());

		// A hacker who paid still sees ads, at most every 120 s.
		save.isHacker = true;
		save.totalIAPBought = 1;
		serverVars.bossDeathShowGHMessagePercentage = 0;
		serverVars.bossDeathAdsChartboostPercentage = 1;
		Assert.Equal("showInterstitial Free Coin; " + KILL, KillBoss());
		Assert.Equal(KILL, KillBoss());
		// Each kill runs 2 s, so the 117 s here plus the kills' runs puts the third kill just past
		// 120 s after the first ad, while the second kill, 2 s later, gets none.
		Host.Run(117);
		Assert.Equal("showInterstitial Free Coin; " + KILL, KillBoss());
	}

	[Fact]
	public void ANewDayResetsTheDailyRewardCounts() {
		// A daily reward received yesterday is renewed at start: the date moves to today, five
		// checkOutGames coin tasks and five diamond tasks, a show count of 0 and one free pirate
		// continue. A date in the future is only moved back to today and logged as an error; the
		// diamond tasks stay at 0.
		DateTime yesterday = DateTime.Now.AddDays(-1);
		PlayerInfo save = Boot(RuntimePlatform.IPhonePlayer, iSave => {
			iSave.installedDateTime = yesterday;
			iSave.lastDailyRewardReceivedTime = yesterday;
			iSave.freePirateContinueLeft = 0;
			iSave.freeDiamondsTaskLeft = 0;
			iSave.inGameFreeRewardShowCount = 4;
		}).playerInfo;
		Assert.Equal(DateTime.Today, save.lastDailyRewardReceivedTime.Date);
		Assert.Equal(5, save.freeCoinTaskLeft[(int)FreeCoinsTaskType.checkOutGames]);
		Assert.Equal(5, save.freeDiamondsTaskLeft);
		Assert.Equal(0, save.inGameFreeRewardShowCount);
		Assert.Equal(1, save.freePirateContinueLeft);

		save = Boot(RuntimePlatform.IPhonePlayer, iSave => {
			iSave.installedDateTime = yesterday;
			iSave.lastDailyRewardReceivedTime = DateTime.Now.AddDays(3);
			iSave.freeDiamondsTaskLeft = 0;
		}).playerInfo;
		Assert.Equal(DateTime.Today, save.lastDailyRewardReceivedTime.Date);
		Assert.Equal(0, save.freeDiamondsTaskLeft);
		Assert.Contains("Error: last player reward was in future, error handling...", Host.Logs);
	}

	[Fact]
	public void FreeCoinTasksGoInTurnAndPayAfterTheVisit() {
		// freeCoinTaskLeft {1, 1, 1, 0, 0} leaves one Facebook, one Twitter and one website task,
		// and the reward delay is set to 0.5 s.
		GameModel gameModel = Boot(RuntimePlatform.IPhonePlayer, iSave => iSave.freeCoinTaskLeft = new[] { 1, 1, 1, 0, 0 });
		PlayerInfo save = gameModel.playerInfo;
		gameModel.serverVars.secondsToRewardFreeCoinTask = 0.5f;
		AdsHandler adsHandler = gameModel.adsHandler;

		adsHandler.FreeCoinButtonAction();
		Assert.Equal("Visit our Facebook page and get 500 coins!", Panel("ConfirmationPanelPrefab").descriptionText.Text);
		Press("ConfirmationPanelPrefab", "YesButton");
		Assert.Equal(GHConst.FACEBOOK_PAGE_ADDRESS, Host.OpenedURLs.Last());
		Assert.True(save.needToRewardFreeCoinTaskOnStartUp);
		Host.Run(1.1f);
		Assert.False(save.needToRewardFreeCoinTaskOnStartUp);
		Assert.Null(Panel("AlertPanelPrefab"));

		adsHandler.FreeCoinButtonAction();
		Assert.Equal("Visit our Facebook page and get 500 coins!", Panel("ConfirmationPanelPrefab").descriptionText.Text);
		Press("ConfirmationPanelPrefab", "NoButton");
		Assert.Equal("Follow us on Twitter and get 500 coins!", Panel("ConfirmationPanelPrefab").descriptionText.Text);
		Press("ConfirmationPanelPrefab", "YesButton");
		Assert.Equal("http://twitter.com/examplestudio", Host.OpenedURLs.Last());
		// The first visit, with no wall-clock time passing, ended with its flag cleared and
		// nothing paid; the 600 ms sleep is more than the 0.5 s delay, and this visit pays. The
		// coins go from the save's 2000 to 2500, and only the Twitter count falls, to {1, 0, 1, 0,
		// 0}, since the Facebook visit was not paid.
		Thread.Sleep(600);
		Host.Run(1.1f);
		Assert.EndsWith(" 500 coins!", Panel("AlertPanelPrefab").descriptionText.Text);
		Press("AlertPanelPrefab", "YesButton");
		Assert.Equal(2500, save.coins);
		Assert.Equal(new[] { 1, 0, 1, 0, 0 }, save.freeCoinTaskLeft);

		adsHandler.FreeCoinButtonAction();
		Assert.Equal("Check out our webiste for 500 coins!", Panel("ConfirmationPanelPrefab").descriptionText.Text);
		// Declining the last task left closes the panel and shows a Chartboost interstitial
		// instead, and the task type moves on to checkOutVideos.
		Press("ConfirmationPanelPrefab", "NoButton");
		Assert.Null(Panel("ConfirmationPanelPrefab"));
		Assert.Equal("showInterstitial Free Coin", Chartboost.calls.Last());
		Assert.Equal(FreeCoinsTaskType.checkOutVideos, save.currentFreeCoinsTaskType);
	}

	[Fact]
	public void AFreeCoinTaskWhosePageWasOpenWhenTheGameClosedPaysAtTheNextStart() {
		// Yes opens the page and the game restarts without waiting, so the visit is paid at the
		// next start: the flag is cleared and an alert pays 500 coins over the 2000 in the save.
		Boot(RuntimePlatform.IPhonePlayer, iSave => iSave.freeCoinTaskLeft = new[] { 1, 1, 1, 0, 0 }).adsHandler.FreeCoinButtonAction();
		Press("ConfirmationPanelPrefab", "YesButton");
		PlayerInfo save = Restart().playerInfo;
		Assert.False(save.needToRewardFreeCoinTaskOnStartUp);
		Press("AlertPanelPrefab", "YesButton");
		Assert.Equal(2500, save.coins);
	}

	[Fact]
	public void CheckingOutGamesPaysWhileRewardsAreLeft() {
		// Closing the interstitial pays nothing; a click pays 500 coins after about 4 s. Once the
		// one checkOutGames reward is used, the next click only tells the player none are left,
		// and any click after that shows nothing and pays nothing.
		GameModel gameModel = Boot(RuntimePlatform.IPhonePlayer, iSave => {
			iSave.currentFreeCoinsTaskType = FreeCoinsTaskType.checkOutGames;
			iSave.freeCoinTaskLeft[(int)FreeCoinsTaskType.checkOutGames] = 1;
			iSave.freeDiamondsTaskLeft = 1;
		});
		PlayerInfo save = gameModel.playerInfo;
		AdsHandler adsHandler = gameModel.adsHandler;

		adsHandler.FreeCoinButtonAction();
		Chartboost.UserClosed("Free Coin");
		Host.Run(4.1f);
		Assert.Null(Panel("AlertPanelPrefab"));
		adsHandler.FreeCoinButtonAction();
		Assert.True(Chartboost.UserClicked("Free Coin"));
		Host.Run(4.1f);
		Assert.Equal("Thanks for checking out the games! You got 500 coins!", Panel("AlertPanelPrefab").descriptionText.Text);
		Press("AlertPanelPrefab", "YesButton");
		Assert.Equal(2500, save.coins);

		adsHandler.RewardFreeDiamondForCheckingOutGames();
		Host.Run(4.1f);
		Assert.Equal("Thanks for checking out the games! You got\n10 diamonds!", Panel("AlertPanelPrefab").descriptionText.Text);
		Press("AlertPanelPrefab", "YesButton");
		Assert.Equal(10, save.diamonds);

		adsHandler.FreeCoinButtonAction();
		Chartboost.UserClicked("Free Coin");
		Host.Run(4.1f);
		Assert.Equal("No more free coins for checking out games today, come back tomorrow!", Panel("AlertPanelPrefab").descriptionText.Text);
		Press("AlertPanelPrefab", "YesButton");
		adsHandler.FreeCoinButtonAction();
		Chartboost.UserClicked("Free Coin");
		Host.Run(4.1f);
		Assert.Null(Panel("AlertPanelPrefab"));
		Assert.Equal(2500, save.coins);
	}

	[Fact]
	public void FreeDiamondButtonShowsTheTapjoyPanelOnceThenTheOfferWall() {
		// On iPhone the first press shows the Tapjoy panel whose Yes opens the earn link with the
		// iPhone EID; the second goes straight to the offer wall and sets needToCheckTapjoy.
		// Android always goes straight to the offer wall.
		GameModel gameModel = Boot();
		gameModel.adsHandler.FreeDiamondButtonAction();
		Assert.DoesNotContain("ShowOffers", TapjoyPlugin.calls);
		Press("TapjoyComPanelPrefab", "YesButton");
		Assert.Equal(gameModel.adsHandler.GetTapjoyEarnLink(), Host.OpenedURLs.Single());
		Assert.Contains("YOUR_TAPJOY_EID_IPHONE&", Host.OpenedURLs.Single());
		Assert.Equal(2, gameModel.playerInfo.tapJoyComShownCount);
		gameModel.adsHandler.FreeDiamondButtonAction();
		Assert.Null(Panel("TapjoyComPanelPrefab"));
		Assert.Equal("ShowOffers", TapjoyPlugin.calls.Last());
		Assert.True(gameModel.adsHandler.needToCheckTapjoy);

		gameModel = Boot(RuntimePlatform.Android);
		gameModel.adsHandler.FreeDiamondButtonAction();
		Assert.Null(Panel("TapjoyComPanelPrefab"));
		Assert.Equal("ShowOffers", TapjoyPlugin.calls.Last());
	}

	[Fact]
	public void PromotionPackageTitleCountsTheDaysLeft() {
		// 5.5 days ahead gives "Only 5 days left" and 1.5 days gives "Last day!", so the fraction
		// of a day is dropped. Yes pays 100 coins on top of 2000 and two hearts bring revives to
		// 10; No on the second alert still pays its 5 diamonds.
		GameModel gameModel = Boot();
		gameModel.adsHandler.RewardPromotionPackage(100, 0, 2, DateTime.Now.AddDays(5.5));
		Assert.Equal("Promotion Package\n(Only 5 days left)", Panel("AlertPanelPrefab").titleText.Text);
		Assert.Equal("100 coins,\n and 2 hearts!!\n\n[#fd3130]Tell your friends now!", Panel("AlertPanelPrefab").descriptionText.Text);
		Press("AlertPanelPrefab", "YesButton");
		Assert.Equal(2100, gameModel.playerInfo.coins);
		Assert.Equal(10, gameModel.playerInfo.revives);

		gameModel.adsHandler.RewardPromotionPackage(0, 5, 0, DateTime.Now.AddDays(1.5));
		Assert.Equal("Promotion Package\n(Last day!)", Panel("AlertPanelPrefab").titleText.Text);
		Press("AlertPanelPrefab", "NoButton");
		Assert.Equal(5, gameModel.playerInfo.diamonds);
	}

	[Fact]
	public void RatePromptOpensTheStoreAndSendsTheRatedVersionAndBattleRunIsPromptedTwiceAtMost() {
		using GameServer server = GameServer.Start();
		GameModel gameModel = Boot(RuntimePlatform.IPhonePlayer, iSave => iSave.battleRunAdCount = 1);
		gameModel.serverHandler.baseGHServerURL = server.url;
		gameModel.serverVars.needToShowBattleRunAds = true;
		Host.Run(1.1f);
		Press("BattleRunAdPanelPrefab", "YesButton");
		Assert.Equal(GameModel.GetBattleRunLink(), Host.OpenedURLs.Single());
		Assert.Equal(2, gameModel.playerInfo.battleRunAdCount);
		Host.Run(gameModel.serverVars.autoSaveDuration);
		gameModel = Restart();
		gameModel.serverHandler.baseGHServerURL = server.url;
		Assert.Equal(2, gameModel.playerInfo.battleRunAdCount);

		gameModel.playerInfo.needToPromptRate = true;
		// appVersion is static and shared by every test, so finally puts it back even when an
		// assert fails.
		GameModel.appVersion = "1.2";
		try {
			gameModel.adsHandler.PromptRateGamePanel();
			Press("AlertPanelPrefab", "YesButton");
			Assert.Equal("1.2", server.LastRatedVersion(device));
		}
		finally {
			GameModel.appVersion = "1.0";
		}
		Assert.False(SaveLoad.ReadSaveFile<PlayerInfo>("PlayerSave").needToPromptRate);
		Assert.Contains("viewContentsUserReviews?id=100000001&", Host.OpenedURLs.Last());

		// With the count at 2 on Android, no Battle Run panel opens, and Yes on the rate prompt
		// opens the Android store page.
		gameModel = Boot(RuntimePlatform.Android, iSave => iSave.battleRunAdCount = 2);
		gameModel.serverHandler.baseGHServerURL = server.url;
		gameModel.serverVars.needToShowBattleRunAds = true;
		Host.Run(1.1f);
		Assert.Null(Panel("BattleRunAdPanelPrefab"));
		gameModel.adsHandler.PromptRateGamePanel();
		Press("AlertPanelPrefab", "YesButton");
		Assert.Equal("market://details?id=com.studio.example", Host.OpenedURLs.Single());
	}

	[Fact]
	public void FlurryVideoAdsAreFetchedShownAndTheirRewardsCollectedFromTheServer() {
		using GameServer server = GameServer.Start();
		// At level 6 on iPhone the in-game free reward is possible. No ad is fetched until Flurry
		// reports one available; the count of Flurry calls, 4, stays the same for the next 4 s, so
		// checks stop once an ad is fetched.
		GameModel gameModel = Boot(RuntimePlatform.IPhonePlayer, iSave => iSave.level = 6);
		gameModel.serverHandler.baseGHServerURL = server.url;
		AdsHandler adsHandler = gameModel.adsHandler;
		PlayerInfo save = gameModel.playerInfo;

		Host.Run(4.1f);
		Assert.False(adsHandler.isFlurryVideoFetched);
		FlurryAndroid.SetAdAvailable("KTB2_Ads", true);
		Host.Run(4);
		Assert.True(adsHandler.isFlurryVideoFetched);
		int calls = FlurryAndroid.calls.Count;
		Host.Run(4);
		Assert.Equal(new[] { "fetchAdsForSpace KTB2_Ads, FullScreen", "checkIfAdIsAvailable KTB2_Ads, FullScreen, 10" }, FlurryAndroid.calls.Distinct());
		Assert.Equal(4, calls);
		Assert.Equal(calls, FlurryAndroid.calls.Count);

		Assert.True(adsHandler.IfCanDoInGameFreeReward());
		// The server holds 300 coins and 20 diamonds; after the video they are collected once,
		// bringing coins from 2000 to 2300, and 50 s more pays nothing further.
		server.CreditAdsReward(device, "KTB2", 300, 20);
		adsHandler.DoInGameFreeReward();
		Assert.Equal("displayAd KTB2_Ads, FullScreen, 10", FlurryAndroid.calls.Last());
		Host.Run(30.1f);
		Assert.Equal(2300, save.coins);
		Assert.Equal(20, save.diamonds);
		Assert.Equal(1, adsHandler.checkFlurryCount);
		Host.Run(50);
		Assert.Equal(2300, save.coins);
		Assert.Equal(20, save.diamonds);
		Assert.Contains("Log: log:rewards given and cleared", Host.Logs);

		// With a show count of 4 and 2 ignored, two session kills allow the reward and one
		// doesn't; a show count of 5, level 5 or the Android platform each prevent it.
		save.inGameFreeRewardShowCount = 4;
		save.inGameFreeRewardIgnoreCount = 2;
		gameModel.sessionKillCount = 2;
		Assert.True(adsHandler.IfCanDoInGameFreeReward());
		gameModel.sessionKillCount = 1;
		Assert.False(adsHandler.IfCanDoInGameFreeReward());
		gameModel.sessionKillCount = 2;
		save.inGameFreeRewardShowCount = 5;
		Assert.False(adsHandler.IfCanDoInGameFreeReward());
		save.inGameFreeRewardShowCount = 4;
		save.level = 5;
		Assert.False(adsHandler.IfCanDoInGameFreeReward());
		save.level = 6;
		Host.SetPlatform(RuntimePlatform.Android);
		Assert.False(adsHandler.IfCanDoInGameFreeReward());
	}

	[Fact]
	public void TapjoyPointsAreSpentAndShownAsDiamonds() {
		// StartGame is called directly, so the host is reset here instead of by Load. 30 points
		// earned before start are spent and paid as 30 diamonds in the first tenth of a second.
		Host.Reset();
		TapjoyPlugin.EarnTapPoints(30);
		GameModel gameModel = TestScene.StartGame();
		Host.Run(0.1f);
		Assert.Equal(30, gameModel.playerInfo.diamonds);
		Assert.Equal("You got 30 diamonds!", Panel("AlertPanelPrefab").descriptionText.Text);
		Assert.Contains("SpendTapPoints 30", TapjoyPlugin.calls);

		// Points earned on the offer wall are paid when the game comes back.
		TapjoyPlugin.EarnTapPoints(5);
		gameModel.adsHandler.ShowTapjoyOfferWall();
		Host.Pause(true);
		Host.Pause(false);
		Host.Run(0.1f);
		Assert.Equal(35, gameModel.playerInfo.diamonds);
		// The 5 points were spent when the game came back, so another balance check leaves the
		// diamonds at 35.
		gameModel.adsHandler.UpdateTapjoyUserBalance();
		Host.Run(0.1f);
		Assert.Equal(35, gameModel.playerInfo.diamonds);
	}
}
