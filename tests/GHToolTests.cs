/*
 * Checks the HUD panels and the GHTool helpers. It covers the alert, confirmation, Tapjoy and
 * Battle Run panels that the ads handler opens, the tweens GHTool adds as components, the IAP
 * promotion panel, and the small tools for time strings, hashing and sounds. Panels are found
 * under their prefab name plus (Clone), the name Unity gives instantiated copies, and their
 * buttons are pressed directly rather than through touches. The tween tests step frames with a
 * given dt so that progress lands on exact fractions.
 */
using System;
using UnityEngine;
using Xunit;

public class GHToolTests {
	/// <summary>
	/// Finds the open panel copy, then its named child. It throws if the panel is not open.
	/// </summary>
	static tk2dButton Button(string iPanel, string iButton) {
		return GameObject.Find(iPanel + "(Clone)").transform.Find(iButton).GetComponent<tk2dButton>();
	}

	static SpriteText Text(string iPanel, string iChild) {
		return GameObject.Find(iPanel + "(Clone)").transform.Find(iChild).GetComponent<SpriteText>();
	}

	[Fact]
	public void PanelsShowTheirTextsAndTheirButtonsCallAndClose() {
		using GameServer server = GameServer.Start();
		GameModel gameModel = TestScene.BootGame();
		gameModel.serverHandler.baseGHServerURL = server.url;
		// Set so that the rate prompt shows, and so the Yes press can be seen to clear it.
		gameModel.playerInfo.needToPromptRate = true;

		gameModel.adsHandler.PromptRateGamePanel();
		Assert.Equal("Enjoying the game?", Text("AlertPanelPrefab", "Title").Text);
		Assert.Equal(Localization.GetLocalizedString(27), Text("AlertPanelPrefab", "Description").Text);
		Button("AlertPanelPrefab", "YesButton").Press();
		// Destroy takes effect at the end of a frame, so a frame is stepped before the panel is
		// expected gone.
		Host.Frame();
		Assert.False(gameModel.playerInfo.needToPromptRate);
		Assert.Contains(Host.OpenedURLs, iURL => iURL.Contains("id=100000001"));
		Assert.Null(GameObject.Find("AlertPanelPrefab(Clone)"));

		// One Facebook task left makes the free-coins action offer the Facebook page.
		gameModel.playerInfo.freeCoinTaskLeft[(int)FreeCoinsTaskType.facebook] = 1;
		gameModel.adsHandler.FreeCoinButtonAction();
		Assert.Equal("Free Coins", Text("ConfirmationPanelPrefab", "Title").Text);
		Assert.Equal("OKAY", Text("ConfirmationPanelPrefab", "YesButton").Text);
		Assert.Equal("NO THANKS", Text("ConfirmationPanelPrefab", "NoButton").Text);
		Button("ConfirmationPanelPrefab", "YesButton").Press();
		Host.Frame();
		Assert.Contains(GHConst.FACEBOOK_PAGE_ADDRESS, Host.OpenedURLs);
		Assert.Null(GameObject.Find("ConfirmationPanelPrefab(Clone)"));

		// Cleared so that Assert.Empty below shows that the No button opened nothing.
		Host.OpenedURLs.Clear();
		gameModel.adsHandler.FreeDiamondButtonAction();
		Assert.Equal(Localization.GetLocalizedString(25), Text("TapjoyComPanelPrefab", "Description").Text);
		Button("TapjoyComPanelPrefab", "NoButton").Press();
		Host.Frame();
		Assert.Null(GameObject.Find("TapjoyComPanelPrefab(Clone)"));
		Assert.Empty(Host.OpenedURLs);

		gameModel.adsHandler.PromptDownLoadBattleRun();
		Button("BattleRunAdPanelPrefab", "YesButton").Press();
		// No frame is stepped here, because the link is opened within the press itself.
		Assert.Equal(new[] { GameModel.GetBattleRunLink() }, Host.OpenedURLs);
	}

	[Fact]
	public void TweensRunOverFramesOnTheLocalTransform() {
		Host.Reset();
		GameObject rocker = new GameObject("rocker");
		PingPongRotationScript pingPong = rocker.AddComponent<PingPongRotationScript>();
		pingPong.rotateAmount = new Vector3(0, 0, 90);
		// The swing starts in the first frame; QuadraticIn is a quarter of the way at half the time.
		Host.Run(0.3f, 0.05f);
		Assert.Equal(22.5f, rocker.transform.localEulerAngles.z, 2);

		GameObject go = new GameObject("go");
		go.transform.parent = rocker.transform;
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		// The 1 and the 0.5 act as duration and delay. Nothing moves in the first 0.5 s, then the
		// move is linear to x = 5 at 1 s, half of 10. The fade to 0 over 1 s is at 0.5 alpha by
		// the first check.
		GHTool.MoveTo(go, new Vector3(10, 0, 0), 1, 0.5f, EZAnimation.EASING_TYPE.Linear);
		GHTool.FadeTo(go, 0, 1);
		Host.Run(0.5f, 0.1f);
		Assert.True(go.transform.localPosition == Vector3.zero);
		Assert.Equal(0.5f, sprite.color.a, 3);
		Host.Run(0.5f, 0.1f);
		Assert.Equal(5, go.transform.localPosition.x, 3);
		// MoveBy takes over the move component and drops the unfinished MoveTo. x stays at 5 while
		// y gains 4.
		GHTool.MoveBy(go, new Vector3(0, 4, 0), 0.4f);
		Host.Run(0.4f, 0.1f);
		Assert.True(go.transform.localPosition == new Vector3(5, 4, 0));
		Assert.Equal(0, sprite.color.a);
		// One component per kind (move, fade), idle when done.
		Assert.Equal(2, go.GetComponents<TweenScript>().Length);
		Assert.All(go.GetComponents<TweenScript>(), iTween => Assert.False(iTween.enabled));

		// Stopped halfway through a scale from 1 to 3, so it holds at 2 through the following
		// second.
		GHTool.ScaleTo(go, new Vector3(3, 3, 3), 1);
		Host.Run(0.5f, 0.1f);
		GHTool.StopAnimation(go);
		Host.Run(1, 0.1f);
		Assert.True(go.transform.localScale == new Vector3(2, 2, 2));

		// A duration of 0 sets the rotation at once, with no frame needed.
		GHTool.RotateTo(go, new Vector3(0, 0, 30), 0);
		Assert.Equal(30, go.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void PromotionPanelShowsThePromotion() {
		GameModel gameModel = TestScene.BootGame();
		// With the start an hour back, the countdown reads 22:59:5x. Only the tens of seconds are
		// checked, since some time passes.
		gameModel.playerInfo.iapPromotionStartTime = gameModel.GetCurrentDateTime().AddHours(-1);
		GameObject panel = GHTool.CreatePanel(Resources.Load("HUD/IAPPromotionPanelPrefab") as GameObject);
		IAPPromotionPanelScript promotion = panel.GetComponent<IAPPromotionPanelScript>();
		Host.Frame();

		Assert.Equal("50% BONUS!", promotion.titleText.Text);
		Assert.Equal(Localization.GetLocalizedString(115), promotion.descriptionText.Text);
		Assert.Equal("Act quickly! Offer ends in:", promotion.actQuickText.Text);
		Assert.StartsWith("22:59:5", promotion.timerText.Text);
		Assert.Equal("TitleFont", promotion.titleText.font.name);
		Assert.Equal("TextFont", promotion.timerText.font.name);

		// Hiding slides the panel up to y = 2.8 within 0.3 s and clears the dark background.
		// Showing again places it at y = 0.198 at once, with no frame, and plays GetItem.
		promotion.ShowPanel(false, true);
		Host.Run(0.3f);
		Assert.True(panel.transform.localPosition == new Vector3(-0.377f, 2.8f, -1.5f));
		Assert.Equal(0, promotion.darkBackground.color.a);
		promotion.ShowPanel(true, false);
		Assert.True(panel.transform.localPosition == new Vector3(-0.377f, 0.198f, -1.5f));
		Assert.Equal(new[] { "GetItem" }, Host.PlayedSounds);

		gameModel.playerInfo.isDoingFirstTimeBonus = true;
		promotion.titleText.Text = "old";
		// Assigning the language refreshes the texts. The title overwritten with "old" comes back,
		// and with the first-time bonus on, the description becomes string 114.
		GameModel.language = Language.English;
		Assert.Equal("50% BONUS!", promotion.titleText.Text);
		Assert.Equal(Localization.GetLocalizedString(114), promotion.descriptionText.Text);
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void ToolsFormatTimeHashAndPickSounds() {
		Host.Reset();
		// Times are shown as zero-padded hh:mm:ss, with "Nd " in front once there are whole days.
		Assert.Equal("00:05:09", GHTool.GetTimeSpanInString(new TimeSpan(0, 5, 9)));
		Assert.Equal("23:59:59", GHTool.GetTimeSpanInString(new TimeSpan(23, 59, 59)));
		Assert.Equal("2d 03:04:05", GHTool.GetTimeSpanInString(new TimeSpan(2, 3, 4, 5)));
		// SHA1Sum returns the digest of the text as lowercase hex.
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", GHTool.SHA1Sum("abc"));

		AudioClip[] clips = { AudioClip.Create("a", 10, 1, 10, false), AudioClip.Create("b", 10, 1, 10, false) };
		// Twenty picks from two clips. The null clip and the empty array play nothing, which keeps
		// the count at 20. If picks are even, twenty of one name alone has a 1 in 524,288 chance.
		for (int i = 0; i < 20; i++) {
			GHTool.PlaySound(clips, Vector3.zero);
		}
		GHTool.PlaySound((AudioClip)null);
		GHTool.PlaySound(new AudioClip[0], Vector3.zero);
		Assert.Equal(20, Host.PlayedSounds.Count);
		Assert.Contains("a", Host.PlayedSounds);
		Assert.Contains("b", Host.PlayedSounds);
	}
}
