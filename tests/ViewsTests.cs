/*
 * Runs host scripts and reads the printed screens to check view switching, zoom and cutscenes,
 * saved settings, the shop and store replies, the parental gate, the escape key and the remaining
 * screens. It then calls components directly: shop price labels, the no-ads flag, platform
 * activation, a material tween and the analytics logger. Play fails a script on any exception in
 * its output. The last test serves the tracking address's host with a local HttpListener and
 * checks the single request that carries this save's device key and its SHA-1 check value.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using GameAnalyticsSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Views, zoom, settings, shop, parental gate, escape key, the other screens, analytics and device tracking.</summary>
[Collection("console")]
public class ViewsTests
{
	/// <summary>A component on an object kept inactive, so no frame starts it.</summary>
	static T Inactive<T>(string name) where T : Component
	{
		// The object is deactivated before AddComponent, so Unity doesn't call the component's
		// Awake when it is added.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static string Play(string save, params string[] commands)
	{
		string output = Host.Play(save, commands);
		Assert.DoesNotContain("EXCEPTION", output);
		return output;
	}

	[Fact]
	public void ViewButtonsSwitchUiCameraAndPanelsAndCloseThePopups()
	{
		string save = Host.NewSave();
		// s[0] is 0.1 s into loading, s[1] the room view, s[2] the gambling view, s[3] the shop
		// opened over settings, and s[4] the prestige view.
		string[] s = Host.Screens(Play(save, "wait 0.1", "screen", "wait 5", "screen", "click InfoButton", "click GamblingViewButton", "wait 1", "screen",
			"click SettingsButton", "click ShopButton", "screen", "click PrestigeViewButton", "wait 1", "screen", "quit"));
		// A second run on the same save shows what the first run left behind.
		string[] next = Host.Screens(Play(save, "wait 5", "screen", "quit"));

		// The info badge is absent while loading and shows in the room view; it is gone in the
		// next run after the first run opened the info panel.
		Assert.DoesNotContain("InfoButton/Badge", s[0]);
		Assert.Contains("open Canvas/RoomView", s[1]);
		Assert.Contains("CoinPerSecondText", s[1]);
		Assert.Contains("InfoButton/Badge", s[1]);
		Assert.DoesNotContain("RoomUI0/Panel/Info/UpgradeButton/UpgradeCostText", s[1]);
		// The camera sits at x 0 for rooms, 20 for gambling and -20 for prestige, each at depth 5.
		Assert.Contains("camera Main Camera: 0 0 5", s[1]);
		Assert.Contains("open Canvas/GamblingView", s[2]);
		Assert.DoesNotContain("open Canvas/RoomView", s[2]);
		Assert.Contains("camera Main Camera: 20 0 5", s[2]);
		Assert.Contains("Jackpots/Jackpot1: ", s[2]);
		Assert.DoesNotContain("CoinPerSecondText", s[2]);
		Assert.DoesNotContain("RoomUI0/Panel/Info/UpgradeButton/UpgradeCostText", s[2]);
		Assert.Contains("InAppPanel/HeaderText", s[3]);
		// Opening the shop closes settings, and switching to prestige closes the shop.
		Assert.DoesNotContain("SettingsPanel", s[3]);
		Assert.Contains("open Canvas/PrestigeView", s[4]);
		Assert.Contains("open Canvas/GeneralView/PrestigeStatusPanel", s[4]);
		Assert.Contains("camera Main Camera: -20 0 5", s[4]);
		Assert.DoesNotContain("InAppPanel", s[4]);
		Assert.DoesNotContain("Jackpot1", s[4]);
		// Room 0's cost text shows in the next run without an InfoButton click.
		Assert.Contains("RoomUI0/Panel/Info/UpgradeButton/UpgradeCostText: 20", next[0]);
		Assert.DoesNotContain("InfoButton/Badge", next[0]);
	}

	[Fact]
	public void ZoomCyclesCamerasWithLoopsAndUpgradesZoomInACutscene()
	{
		// Screens: room 0 zoomed, room 1 zoomed, back at the overview after three more clicks, the
		// casino zoomed twice, then three quick room 0 upgrades, a tap and a 4 s wait.
		string[] s = Host.Screens(Play(Host.NewSave(), Host.Skipped(12, "click RoomViewButton", "wait 1",
			"click RoomZoomButton", "wait 1", "screen", "click RoomZoomButton", "wait 1", "screen",
			"click RoomZoomButton", "click RoomZoomButton", "click RoomZoomButton", "wait 1", "screen",
			"click GamblingViewButton", "wait 1", "click GamblingZoomButton", "wait 1", "click GamblingZoomButton", "wait 1", "screen",
			"click RoomViewButton", "wait 1", "click InfoButton", "click RoomUI0/Panel/Info/UpgradeButton", "wait 0.5",
			"click RoomUI0/Panel/Info/UpgradeButton", "wait 0.5", "click RoomUI0/Panel/Info/UpgradeButton", "wait 0.5", "screen",
			"tap Room0", "screen", "wait 4", "screen", "quit")));

		// Zoomed rooms sit at depth 2.5, room 0 at x -4.45 and room 1 at 4.45, each with its own
		// loop sound and no per-second text.
		Assert.Contains("camera Main Camera: -4.45 2.15 2.5", s[0]);
		Assert.Contains("sound Game/AudioManager: room0_loop", s[0]);
		Assert.DoesNotContain("CoinPerSecondText", s[0]);
		Assert.Contains("camera Main Camera: 4.45 2.15 2.5", s[1]);
		Assert.Contains("room1_loop", s[1]);
		Assert.DoesNotContain("room0_loop", s[1]);
		// The overview at depth 5 plays no loop and shows the per-second text again.
		Assert.Contains("camera Main Camera: 0 0 5", s[2]);
		Assert.DoesNotContain("_loop", s[2]);
		Assert.Contains("CoinPerSecondText", s[2]);
		Assert.Contains("camera Main Camera: 20 0 2.5", s[3]);
		Assert.Contains("casino_loop", s[3]);
		// Reaching level 4 plays a cutscene that hides GeneralView and stops the casino loop. The
		// auto-zoom hint appears only after the tap, and 4 s later the overview is back without
		// it.
		Assert.Contains("open Canvas/CutsceneView", s[4]);
		Assert.DoesNotContain("open Canvas/GeneralView", s[4]);
		Assert.DoesNotContain("casino_loop", s[4]);
		Assert.DoesNotContain("AutoZoomDisableInfoText", s[4]);
		Assert.Contains("AutoZoomDisableInfoText: ", s[5]);
		Assert.Contains("open Canvas/GeneralView", s[6]);
		Assert.Contains("camera Main Camera: 0 0 5", s[6]);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 4", s[6]);
		Assert.DoesNotContain("AutoZoomDisableInfoText", s[6]);
	}

	[Fact]
	public void SettingsSwitchSoundsAndAutoZoomAndAreRemembered()
	{
		string save = Host.NewSave();
		// Each On button turns its setting off and logs that; the matching Off button turns it
		// back on.
		string output = Play(save, Host.Skipped(12, "click RoomViewButton", "click SettingsButton", "screen",
			"click MusicOnButton", "click SfxOnButton", "click AutoZoomOnButton", "click GameServicesButton", "screen",
			"click SettingsPanel/CloseButton", "click InfoButton", "click RoomUI0/Panel/Info/UpgradeButton", "wait 0.5",
			"click RoomUI0/Panel/Info/UpgradeButton", "wait 0.5", "click RoomUI0/Panel/Info/UpgradeButton", "wait 0.1", "screen", "quit"));
		string[] s = Host.Screens(output);
		// The second run starts with all three settings off, which shows they were saved, and then
		// turns them back on.
		string[] next = Host.Screens(Play(save, "wait 5", "click SettingsButton", "screen",
			"click MusicOffButton", "click SfxOffButton", "click AutoZoomOffButton", "wait 0.1", "screen", "quit"));

		Assert.Contains("sound Game/AudioManager/Music: music volume 1", s[0]);
		Assert.Contains("SettingsPanel/MusicOnButton [can press]", s[0]);
		Assert.Contains("SettingsPanel/AutoZoomOnButton", s[0]);
		Assert.Contains("design: MusicTurnedOff", output);
		Assert.Contains("design: SFXTurnedOff", output);
		Assert.Contains("design: AutoZoomDisabled", output);
		Assert.Contains("[Social] achievements:", output);
		Assert.Contains("sound Game/AudioManager/Music: music volume 0", s[1]);
		Assert.Contains("SettingsPanel/MusicOffButton", s[1]);
		Assert.Contains("SettingsPanel/SfxOffButton", s[1]);
		Assert.Contains("SettingsPanel/AutoZoomOffButton", s[1]);
		Assert.DoesNotContain("MusicOnButton", s[1]);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 4", s[2]);
		// With sound off, sounds still play but at volume 0, and with auto zoom off, reaching
		// level 4 opens no cutscene.
		Assert.Contains("sound Game/AudioManager: room_upgrade volume 0", s[2]);
		Assert.Contains("open Canvas/GeneralView", s[2]);
		Assert.DoesNotContain("open Canvas/CutsceneView", s[2]);
		Assert.Contains("music volume 0", next[0]);
		Assert.Contains("SettingsPanel/MusicOffButton", next[0]);
		Assert.Contains("SettingsPanel/SfxOffButton", next[0]);
		Assert.Contains("SettingsPanel/AutoZoomOffButton", next[0]);
		Assert.Contains("music volume 1", next[1]);
		Assert.Contains("SettingsPanel/SfxOnButton", next[1]);
		Assert.Contains("SettingsPanel/AutoZoomOnButton", next[1]);
	}

	[Fact]
	public void ShopListsPricesAndTheStoreAnswersUnpaid()
	{
		// Every store purchase reports cancelled. Tokens go 0, 10, 20, 70 over s[1] and s[3]–s[5],
		// with FreeTokensButton adding 10 and MockTokensButton adding 50.
		string output = Play(Host.NewSave(), "wait 5", "click ShopButton", "screen", "click NormalOffers/tokens_50", "wait 2", "screen",
			"click GamblingViewButton", "wait 1", "click Reel1/GambleButton", "wait 1", "screen",
			"click OnceInALifePanel/BuyButton", "wait 3", "screen", "click OnceInALifePanel/FreeTokensButton", "wait 3", "screen",
			"click OnceInALifePanel/CloseButton", "click ShopButton", "click MockTokensButton", "wait 3", "screen",
			"click SettingsButton", "click RestorePurchasesButton", "wait 2", "quit");
		string[] s = Host.Screens(output);

		Assert.Contains("text Canvas/InAppUI/InAppPanel/HeaderText: BUY PLAYING CHIPS", s[0]);
		Assert.Contains("NormalOffers/tokens_50/PriceText: 0.00", s[0]);
		Assert.Contains("NormalOffers/no_ads_item_id/PriceText: 0.99", s[0]);
		Assert.Contains("[Soomla] purchase tokens_50: cancelled (unpaid)", output);
		Assert.DoesNotContain("InAppPanel", s[1]);
		Assert.Contains("GamblingRoomUI/TokenText: 0", s[1]);
		Assert.Contains("OnceInALifePanel/BuyButton [can press]", s[2]);
		Assert.Contains("[Soomla] purchase special_offer_tokens_100: cancelled (unpaid)", output);
		Assert.Contains("GamblingRoomUI/TokenText: 10", s[3]);
		Assert.Contains("GamblingRoomUI/TokenText: 20", s[4]);
		Assert.Contains("GamblingRoomUI/TokenText: 70", s[5]);
		Assert.Contains("[Soomla] restore purchases: none to restore", output);
		Assert.DoesNotContain(": paid", output);
	}

	[Fact]
	public void ShopPriceLabelsAndNoAdsFlagFollowTheStore()
	{
		InAppUI shop = Inactive<InAppUI>("InAppUI");
		shop.offerAmountTexts = Enumerable.Range(0, 5).Select(i => Inactive<Text>("Price" + i)).ToList();
		shop.specialOfferTitleTexts = Enumerable.Range(0, 5).Select(i => Inactive<Text>("Special" + i)).ToList();
		string[] ids = { InAppAssets.pack1ItemID, InAppAssets.pack2ItemID, InAppAssets.pack3ItemID, InAppAssets.pack4ItemID,
			InAppAssets.pack5ItemID, InAppAssets.pack6ItemID, InAppAssets.pack7ItemID, InAppAssets.pack8ItemID, InAppAssets.pack0ItemID,
			InAppAssets.noAdsLifetimeItemId };
		foreach (bool discount in new[] { false, true })
			for (int i = 0; i < ids.Length; i++)
				shop.SetPriceText(ids[i], "$" + i, discount);
		// pack1–pack4 fill the normal price labels and pack5–pack8 the special-offer titles. The
		// no-ads price goes to the last label of both lists, and pack0's $8 lands in neither. The
		// discount pass runs last.
		Assert.Equal(new[] { "$0", "$1", "$2", "$3", "$9" }, shop.offerAmountTexts.Select(t => t.text));
		Assert.Equal(new[] { "$4", "$5", "$6", "$7", "$9" }, shop.specialOfferTitleTexts.Select(t => t.text));

		SoomlaStore.Initialize(new InAppAssets());
		var handler = Inactive<InAppPurchaseEventHandler>("Store");
		// no_Ads is static and set by the initialized handler: false before the lifetime no-ads
		// purchase, true after that purchase and a second call.
		handler.onSoomlaStoreInitialized();
		Assert.False(InAppPurchaseEventHandler.no_Ads);
		StoreTestHooks.CompletePurchase(InAppAssets.noAdsLifetimeItemId);
		handler.onSoomlaStoreInitialized();
		Assert.True(InAppPurchaseEventHandler.no_Ads);
	}

	[Fact]
	public void ParentalGateRunsTheLinkOnlyAfterTwoRightPicks()
	{
		var commands = new List<string> { "wait 5", "click SettingsButton" };
		// Thirty tries make it near certain that both an apple and another item come up, which the
		// last two asserts need.
		for (int i = 0; i < 30; i++)
			commands.AddRange(new[] { "click WebsiteButton", "screen", "click AppleButton", "click AppleButton" });
		string output = Play(Host.NewSave(), commands.Append("quit").ToArray());
		string[] attempts = Host.Screens(output);

		Assert.Equal(30, attempts.Length);
		// Each chunk after a WebsiteButton click is one attempt. With apple shown, both clicks are
		// right and the link opens. Otherwise the second click finds no AppleButton, so one wrong
		// pick ends the attempt.
		foreach (string attempt in output.Split("> click WebsiteButton").Skip(1))
		{
			bool apple = attempt.Contains("ParentalGatePanel/ItemLabel: apple");
			Assert.Matches("ParentalGatePanel/ItemLabel: (apple|grape|cherry)", attempt);
			Assert.Equal(apple, attempt.Contains("Application.OpenURL https://example.com/"));
			Assert.Equal(!apple, attempt.Contains("host: no active object AppleButton"));
		}
		Assert.Contains("ItemLabel: apple", output);
		Assert.Contains("host: no active object AppleButton", output);
	}

	[Fact]
	public void EscapeClosesAPopupElseAsksToQuit()
	{
		string output = Play(Host.NewSave(), "wait 5", "click SettingsButton", "key Escape", "screen", "key Escape", "screen",
			"click CancelButton", "screen", "key Escape", "click QuitButton", "screen", "quit");
		string[] s = Host.Screens(output);

		// Escape first closes settings without asking, then opens the quit question. Cancel closes
		// it, and escape followed by Quit calls Application.Quit.
		Assert.Equal(3, s.Length);
		Assert.DoesNotContain("SettingsPanel", s[0]);
		Assert.DoesNotContain("QuitQuestionPanel", s[0]);
		Assert.Matches("QuitQuestionPanel/QuestionText: (Do you want to quit\\?|Leaving already\\?|Quit the game\\?)", s[1]);
		Assert.Contains("QuitQuestionPanel/QuitButton [can press]", s[1]);
		Assert.DoesNotContain("QuitQuestionPanel", s[2]);
		Assert.Contains("Application.Quit", output);
	}

	[Fact]
	public void RemainingScreensShowAndAnswerInput()
	{
		// At 0.04 s the loading tip shows. The title overlay outlasts a tap 1 s in and is gone
		// after a tap 2 s later, when the first tutorial step shows.
		string output = Play(Host.NewSave(), "wait 0.04", "screen", "wait 1", "tap Room0", "screen", "wait 2", "tap Room0", "wait 2", "screen",
			"click SettingsButton", "wait 0.1", "screen", "click IntroVideoButton", "click PrestigeViewButton", "click PrestigeInfoButton", "screen",
			"click PrestigeInfo/CloseButton", "screen", "quit");
		string[] s = Host.Screens(output);

		Assert.Matches("text LoadingScreenTooltips: (Tap a room|Hold a full room|Upgrade rooms|Spend chips)", s[0]);
		Assert.Contains("text Canvas/TitleOverlay: Tap anywhere to play", s[1]);
		Assert.DoesNotContain("TitleOverlay", s[2]);
		Assert.Contains("T00100_BasicRoomMechanicsTutorialStep(Clone)/t00100_BasicRoomMechanics", s[2]);
		Assert.Contains("SettingsPanel/GameServicesButton [can press]", s[3]);
		// Only the general game services button is offered, not the iOS one.
		Assert.DoesNotContain("iOSGameServicesButton", s[3]);
		// IntroVideoButton plays the movie and logs it as fully watched.
		Assert.Contains("Handheld.PlayFullScreenMovie intro.mp4", output);
		Assert.Contains("design: WatchedFullIntro", output);
		Assert.Contains("open Canvas/PrestigeView/PrestigeInfo", s[4]);
		Assert.DoesNotContain("open Canvas/PrestigeView/PrestigeInfo", s[5]);
	}

	[Fact]
	public void PlatformPicksTheShownObjectsAndAMaterialTweenEndsAtItsAlpha()
	{
		Engine.RegisterScene(1, () => new GameObject("iOSOnly").AddComponent<ActivationByPlatform>().activeOnIOS = true);
		Application.platform = RuntimePlatform.IPhonePlayer;
		// The platform is iPhone only around the load and the step, and it is restored in finally
		// so later tests see Android.
		try { Application.LoadLevel(1); Engine.Step(); }
		finally { Application.platform = RuntimePlatform.Android; }
		Assert.NotNull(GameObject.Find("iOSOnly"));

		GameObject tinted = GameObject.Find("iOSOnly");
		tinted.AddComponent<Renderer>().sharedMaterial.SetColor("_MainColor", Color.white);
		// With 0f as its second argument, the tween has already set alpha 0.25 without a frame
		// being advanced.
		TweenMaterialColor.Begin(tinted, 0f, 0.25f);
		Assert.Equal(0.25f, tinted.GetComponent<Renderer>().sharedMaterial.GetColor("_MainColor").a);
	}

	[Fact]
	public void GameEventsReachAnalytics()
	{
		// Four mock buys, a prestige upgrade and a gamble produce the events checked below; the
		// gamble sinks 1 token as GamblingReward:Gambling1.
		string output = Play(Host.NewSave(), Host.Skipped(12, "click ShopButton", "click MockTokensButton", "click ShopButton", "click MockTokensButton",
			"click ShopButton", "click MockTokensButton", "click ShopButton", "click MockTokensButton",
			"click PrestigeViewButton", "wait 1", "click Casino/UpgradeButton", "wait 10",
			"click GamblingViewButton", "wait 1", "click Reel1/GambleButton", "wait 5", "quit"));

		Assert.Contains("[GameAnalytics] design: TutorialStepCompletion:2000", output);
		Assert.Contains("[GameAnalytics] progression: GAProgressionStatusComplete PrestigeRealTime:1 = ", output);
		// After that first prestige upgrade, the dimensions read 01_1 and 02_0.
		Assert.Contains("[GameAnalytics] dimension01: 01_1", output);
		Assert.Contains("[GameAnalytics] dimension02: 02_0", output);
		Assert.Contains("[GameAnalytics] resource: GAResourceFlowTypeSink Token 1 GamblingReward:Gambling1", output);
	}

	[Fact]
	public void AnalyticsLoggerSendsBusinessErrorAndDimensionsByPrestigeLevel()
	{
		GameAnalyticsLogger.instance.LogPurchase("USD", 1, "ItemType", "no_ads", "CartType");
		GameAnalyticsLogger.instance.LogError(AnalyticsTypes.ErrorSeverity.Warning, "oops");
		GameAnalyticsLogger.instance.LogPrestigeRoomUpgrade(new PrestigeRoomState { level = 20 });
		List<string> events;
		// The shared list is copied under its lock, so a concurrent append can't break the
		// enumeration.
		lock (GameAnalytics.events) events = GameAnalytics.events.ToList();

		Assert.Contains("business: USD 1 ItemType:no_ads CartType", events);
		Assert.Contains("error: GAErrorSeverityWarning oops", events);
		// Logging the level-20 prestige upgrade sends dimensions 01_0 and 02_6 as the last two
		// events.
		Assert.Equal(new[] { "dimension01: 01_0", "dimension02: 02_6" }, events.TakeLast(2));
	}

	[Fact]
	public void TrackingSendsTheDeviceOnceARun()
	{
		Uri target = new Uri(ApplicationTracking.TARGETURL);
		using HttpListener listener = new HttpListener();
		listener.Prefixes.Add(target.GetLeftPart(UriPartial.Authority) + "/");
		listener.Start();
		var requests = new List<Uri>();
		var served = Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// GetContext throws once Stop runs, which ends the loop.
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				lock (requests) requests.Add(context.Request.Url);
				context.Response.Close();
			}
		});
		string save = Host.NewSave();
		// The run includes a real 2 s sleep, and exactly one request for this device must arrive
		// during the run.
		Play(save, "wait 2", "sleep 2", "wait 2", "quit");
		listener.Stop();
		// Waiting for the loop after Stop makes the requests list complete before it is read.
		served.Wait();

		// Other games running meanwhile may call too: this one's device is the one of its save folder.
		Application.persistentDataPath = save;
		string hwkey = "AND" + SystemInfo.deviceUniqueIdentifier;
		Uri request = Assert.Single(requests, r => System.Web.HttpUtility.ParseQueryString(r.Query)["hwkey"] == hwkey);
		Assert.Equal(target.AbsolutePath, request.AbsolutePath);
		var query = System.Web.HttpUtility.ParseQueryString(request.Query);
		Assert.Equal("StandIn Phone", query["platform"]);
		// chk is the lowercase hex SHA-1 of the UTF-8 bytes of hwkey, platform and the tracking
		// secret, joined in that order.
		string expected = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(query["hwkey"] + query["platform"] + ApplicationTracking.SECRET)));
		Assert.Equal(expected.ToLowerInvariant(), query["chk"]);
	}
}
