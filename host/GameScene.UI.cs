/*
 * Builds the game scene's whole UI tree under one root named Canvas. It makes the six animated
 * views and hands them to a UIManager on the game object, then builds the popups before the HUD so
 * that the HUD's buttons can bind to the popups' methods. Every builder creates RectTransform
 * objects through the Ui, AddUi, Label and Btn helpers and stores them in component fields, hiding
 * what must start hidden with Off. Templates for cells, tutorial steps, widgets and icons are made
 * detached through Prefab. The static canvas field has to be set before any builder that parents
 * to it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game scene's screen: one AnimatedUIView per game view plus the general HUD and the cutscene
/// view, then the popups above them. Buttons call the UI methods as the editor's onClick entries do.
/// </summary>
public static partial class GameScene
{
	/// <summary>
	/// Overload of the Ui(string, Transform) helper that builds the whole screen; Build calls it
	/// after World and Cameras, so the zoom camera lists and the fireworks prefab already exist.
	/// </summary>
	static void Ui(GameObject game)
	{
		// With a null parent the Ui helper skips SetParent, so the canvas is a root object; every
		// later builder that parents to the static canvas field depends on this assignment coming
		// first.
		canvas = Ui("Canvas", null).transform;
		// View gives each of these an Animator on the same object as its AnimatedUIView.
		AnimatedUIView general = View("GeneralView"), room = View("RoomView"), casino = View("GamblingView"),
			prestige = View("PrestigeView"), common = View("CommonView"), cutscene = View("CutsceneView");
		var manager = game.AddComponent<UIManager>();
		manager.generalView = general;
		// The room view is the one set as current at start.
		manager.currentView = room;
		manager.cutsceneView = cutscene;
		// Only four of the six views are mapped to a GameViewType; the general HUD view and the
		// cutscene view are held in their own fields instead.
		manager.gameViewUIs = new List<UIManager.GameViewUI> {
			new UIManager.GameViewUI { gameViewType = GameViewType.ROOM, animatedUIView = room },
			new UIManager.GameViewUI { gameViewType = GameViewType.GAMBLING, animatedUIView = casino },
			new UIManager.GameViewUI { gameViewType = GameViewType.PRESTIGE, animatedUIView = prestige },
			new UIManager.GameViewUI { gameViewType = GameViewType.COMMON, animatedUIView = common }
		};

		// The popups come before Hud because Hud binds its buttons to these components' methods.
		CharacterBoostUI characters = CharactersPopup();
		AchievementsUI achievements = AchievementsPopup();
		InAppUI shop = ShopPopup(game);
		// The gate is built before settings because SettingsPopup wires its gated buttons to it.
		ParentalGatePanel gate = ParentalGate();
		SettingsUI settings = SettingsPopup(game, gate);
		OtherPopups(game);

		// The HUD's content goes under the general view's transform, so it lives inside that view.
		Hud(general.transform, game, characters, achievements, settings, shop);
		RoomViewUi(room);
		CasinoUi(casino.transform);
		PrestigeUi(prestige.transform);
		CutsceneUi(cutscene.transform, game);
		// Built after every view and popup, in line with its summary's place on top of everything.
		Tutorial();
		// The title over the opening scene, gone with the first input after its block time.
		var title = Label("TitleOverlay", canvas);
		title.text = "Tap anywhere to play";
		title.gameObject.AddComponent<DestroyOnAnyInput>();
	}

	/// <summary>
	/// The tutorial, on top of everything: a prefab for each step, and the hints shown after it.
	/// </summary>
	static void Tutorial()
	{
		// The controller sits directly under the canvas, not under any view.
		var tutorial = AddUi<TutorialController>("Tutorial", canvas);
		// Reflection collects every non-abstract type deriving from TutorialStepBase, indirectly
		// or directly, in the assembly that defines it; the base itself is excluded by
		// IsSubclassOf, and each type becomes one prefab through TutorialStep.
		tutorial.tutorialStepPrefabs = typeof(TutorialStepBase).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(TutorialStepBase)) && !t.IsAbstract).Select(TutorialStep).ToArray();
		// Both conditional hints are labels whose text is their own name, made inactive before
		// they are stored.
		tutorial.prestigeConditionalTutorial = Off(Hint("PrestigeConditionalTutorial", tutorial.transform));
		tutorial.projectConditionalTutorial = Off(Hint("ProjectConditionalTutorial", tutorial.transform));
	}

	/// <summary>
	/// A step's prefab: each hint it shows is a label named as its field, and a skip button.
	/// </summary>
	static GameObject TutorialStep(Type type)
	{
		// A detached UI template named after the step type, so each step type has exactly one
		// prefab.
		GameObject prefab = Prefab(type.Name, true);
		// The non-generic AddComponent creates the step component from the runtime type.
		Component step = prefab.AddComponent(type);
		// GetFields returns public fields, inherited ones included; only those declared exactly as
		// GameObject get a hidden hint, so a field named, say, arrowHint gets a label with the
		// name and text arrowHint.
		foreach (FieldInfo field in type.GetFields().Where(f => f.FieldType == typeof(GameObject)))
			field.SetValue(step, Off(Hint(field.Name, prefab.transform)));
		// The lambda reads TutorialController.instance when clicked, not while building, so it
		// uses whatever instance exists at that moment.
		Btn("SkipButton", prefab.transform, () => TutorialController.instance.SkipCurrentStep());
		// Only the basic room mechanics step gets a pointer; its target name Room0 matches the
		// name World gives the first room object.
		if (type == typeof(T00100_BasicRoomMechanicsTutorialStep))
			prefab.AddComponent<TutorialStepUI>().tutorialUIElements = new[] {
				new TutorialUIElement { image = AddUi<Image>("Pointer", prefab.transform), targetTransformName = "Room0" } };
		return prefab;
	}

	/// <summary>
	/// The label's text is its own name, and the GameObject is returned so callers can pass it to
	/// Off or store it.
	/// </summary>
	static GameObject Hint(string name, Transform parent)
	{
		Text hint = Label(name, parent);
		hint.text = name;
		return hint.gameObject;
	}

	/// <summary>
	/// The Animator is added without a controller, unlike the Anim helper, which attaches clips.
	/// </summary>
	static AnimatedUIView View(string name)
	{
		var view = AddUi<AnimatedUIView>(name, canvas);
		view.gameObject.AddComponent<Animator>();
		return view;
	}

	/// <summary>
	/// The characters, achievements, settings and shop popups are passed in already built; the
	/// offline coin and in-app controllers are read from the game object, where Build added them.
	/// </summary>
	static void Hud(Transform hud, GameObject game, CharacterBoostUI characters, AchievementsUI achievements, SettingsUI settings, InAppUI shop)
	{
		var currency = AddUi<CurrencyUI>("CurrencyUI", hud);
		// Counter puts the Text on the same object as the counter, so each counter is a single
		// object.
		currency.coinCounterUI = Counter("CoinText", currency.transform);
		currency.coinPerSecondCounterUI = Counter("CoinPerSecondText", currency.transform);
		// CoinPerSecondUI shares the per-second counter's object rather than getting its own.
		currency.coinPerSecondCounterUI.gameObject.AddComponent<CoinPerSecondUI>();
		var coinEffects = AddUi<CurrencyUIEffects>("CurrencyUIEffects", currency.transform);
		// Ten inactive UI items, each holding a child Text named Text, from the Pool helper.
		coinEffects.coinEarnTextPool = Pool("CoinEarnTexts", coinEffects.transform, 10, true);
		Btn("DoubleCoinsButton", hud, currency.DebugDoubleCoins);

		Btn("SettingsButton", hud, settings.ShowHide);
		// The shop opens with true here, and the shop's close button passes false.
		Btn("ShopButton", hud, () => shop.ShowInAppPanel(true));
		// Bound to a static method of CharacterBoostController rather than to an instance method.
		Badged("CharactersButton", hud, CharacterBoostController.ShowHideUI);
		// Both the achievements button and the world savior button toggle the same popup, each
		// carrying its own badge.
		achievements.achievementButton = Badged("AchievementsButton", hud, achievements.ShowHide);
		achievements.worldSaviorButton = Badged("WorldSaviorButton", hud, achievements.ShowHide);
		// The text is a child of the world savior button, so it moves and hides with that button.
		achievements.worldSaviorText = Label("WorldSaviorText", achievements.worldSaviorButton.transform);

		// A single GameViewTransitionButton hosts the three view buttons as its children.
		var views = AddUi<GameViewTransitionButton>("ViewButtons", hud);
		Btn("RoomViewButton", views.transform, views.TransitionToRoomView);
		Btn("GamblingViewButton", views.transform, views.TransitionToGamblingView);
		// The generic Btn adds PrestigeButton and a Button to the same object; the lambda ignores
		// the component and binds the transition method of views.
		var toPrestige = Btn<PrestigeButton>("PrestigeViewButton", views.transform, b => views.TransitionToPrestigeView);
		toPrestige.costProgressImage = AddUi<Image>("CostProgress", toPrestige.transform);
		toPrestige.tweenScale = Tween<TweenScale>(toPrestige.gameObject);
		// fireworksPrefab is set in Build before Ui is called, and the temporary boosts further
		// down reuse the same template.
		toPrestige.prestigeFireworksPsPrefab = fireworksPrefab;
		toPrestige.gameObject.AddComponent<AudioClipPlayer>().audioClip = Clip("prestige_available");
		// This Animator also has no controller.
		AddUi<PrestigeStatusPanel>("PrestigeStatusPanel", hud).gameObject.AddComponent<Animator>();

		// The GetComponent call needs OfflineCoinController on game, which Build adds before
		// calling Ui.
		var offlineCoins = Btn("OfflineCoinButton", hud, game.GetComponent<OfflineCoinController>().OnButtonClick).gameObject;
		// Both tweens start disabled, from the Tween helper.
		Tween<TweenScale>(offlineCoins);
		Tween<TweenRotation>(offlineCoins);
		var offlineEffects = AddUi<OfflineCoinUIEffects>("OfflineCoinUIEffects", hud);
		offlineEffects.offlineCoinCollectedEffectPool = Pool("CollectedEffects", offlineEffects.transform, 3, true);
		offlineEffects.offlineCoinValueEffectPool = Pool("ValueEffects", offlineEffects.transform, 3, true);
		// Three clips are set on one component; their names suggest start, loop and stop, but how
		// they play is up to the component.
		var offlineSound = offlineEffects.gameObject.AddComponent<StartLoopStopAudioClipPlayer>();
		offlineSound.startClip = Clip("coins_start");
		offlineSound.loopClip = Clip("coins_loop");
		offlineSound.stopClip = Clip("coins_stop");

		var specialOffer = AddUi<SpecialOfferUI>("SpecialOfferUI", hud);
		specialOffer.specialOfferChance = 100f;
		// The special offer button is created inactive, and only its Transform is stored.
		specialOffer.specialOfferButton = Off(Btn("SpecialOfferButton", specialOffer.transform, game.GetComponent<InAppController>().CollectSpecialOffer)).transform;

		var boosts = AddUi<TemporaryBoostUI>("TemporaryBoostUI", hud);
		Tween<TweenPosition>(boosts.gameObject);
		// Range(0, 3) gives the slots BoostSlot0 to BoostSlot2, stored in that order.
		boosts.availableBoostWidgetParents = Enumerable.Range(0, 3).Select(i => Ui("BoostSlot" + i, boosts.transform).transform).ToArray();
		// Both anchors are children of the HUD, not of the boosts object.
		boosts.defaultAnchor = Ui("BoostsDefaultAnchor", hud).transform;
		boosts.gamblingViewAnchor = Ui("BoostsGamblingAnchor", hud).transform;
		// BoostIcon returns a detached template's Transform with an Image on it.
		boosts.fixCoinModifierBoostIconPrefab = BoostIcon("FixCoinBoostIcon");
		boosts.posProdModifierBoostIconPrefab = BoostIcon("ProductivityBoostIcon");
		boosts.prodRewardBoostIconPrefab = BoostIcon("ProductivityRewardBoostIcon");
		boosts.boostWidgetPrefab = BoostWidgetPrefab();
		boosts.tempBoostStartedFireworksPSPrefab = fireworksPrefab;

		// Parented to the canvas rather than to the HUD, so it sits outside the general view.
		var autoZoomInfo = AddUi<AutoZoomDisableInfo>("AutoZoomDisableInfo", canvas);
		// Off returns the GameObject, so the next line reads the Text back with GetComponent to
		// set its message.
		autoZoomInfo.autoZoomDisableInfoText = Off(Label("AutoZoomDisableInfoText", autoZoomInfo.transform).gameObject);
		autoZoomInfo.autoZoomDisableInfoText.GetComponent<Text>().text = "Auto zoom can be turned off in the settings.";
		var worldSavior = AddUi<WorldSaviorUI>("WorldSaviorUI", hud);
		// Same pattern: hidden label stored as a GameObject, text set through GetComponent.
		worldSavior.replaySuccessText = Off(Label("ReplaySuccessText", worldSavior.transform).gameObject);
		worldSavior.replaySuccessText.GetComponent<Text>().text = "You saved the world! Your next playthrough earns more.";
	}

	static void RoomViewUi(AnimatedUIView view)
	{
		Transform t = view.transform;
		var roomView = view.gameObject.AddComponent<RoomView>();
		roomView.tokenText = Label("TokenText", t);
		Badged("InfoButton", t, roomView.ShowHideAllRoomInfos);
		// The lambda binds the zoom button's own TransitionToNextView method.
		var zoom = Btn<ZoomButton>("RoomZoomButton", t, z => z.TransitionToNextView);
		// ToArray copies the camera list that World has already filled, one entry per room.
		zoom.zoomCameras = roomZoomCameras.ToArray();
		zoom.specialZoomCamera = garageZoomCamera;

		// Builds one RoomUI for each id from 0 to ROOM_COUNT minus one, matching the rooms World
		// creates.
		for (int id = 0; id < RoomData.ROOM_COUNT; id++)
			RoomUi(id, t);

		// The project UI has three panels: always visible, active and inactive; the active and
		// inactive panels use the same child names, and only the fields tell them apart.
		var project = AddUi<ProjectUI>("ProjectUI", t);
		project.alwaysVisiblePanel = Ui("AlwaysVisible", project.transform);
		project.avatarImage = AddUi<Image>("Avatar", project.alwaysVisiblePanel.transform);
		project.activePanel = Ui("Active", project.transform);
		Transform active = project.activePanel.transform;
		project.roomLevelText = Label("RequirementText", active);
		project.projectNameText = Label("NameText", active);
		project.rewardValueText = Label("RewardText", active);
		project.remainingTimeText = Label("RemainingTimeText", active);
		project.coinProgressImage = AddUi<Image>("CoinProgress", active);
		project.timeProgressImage = AddUi<Image>("TimeProgress", active);
		project.inactivePanel = Ui("Inactive", project.transform);
		project.roomLevelTextInactive = Label("RequirementText", project.inactivePanel.transform);
		project.projectNameTextInactive = Label("NameText", project.inactivePanel.transform);
		project.rewardValueTextInactive = Label("RewardText", project.inactivePanel.transform);
		var projectEffects = AddUi<ProjectUIEffects>("ProjectUIEffects", project.transform);
		// The success and failed effects start inactive, next to their pools of three UI items
		// each.
		projectEffects.projectSuccessEffectGO = Off(Ui("SuccessEffect", projectEffects.transform));
		projectEffects.projectFailedEffectGO = Off(Ui("FailedEffect", projectEffects.transform));
		projectEffects.projectSuccessEffectPool = Pool("SuccessEffects", projectEffects.transform, 3, true);
		projectEffects.projectFailedEffectPool = Pool("FailedEffects", projectEffects.transform, 3, true);

		var levelUps = AddUi<CommonRoomUIEffects>("CommonRoomUIEffects", t);
		// The list starts empty; the level-up effects built below are placed in the pool object
		// and not added to this list.
		levelUps.roomLevelUpUIEffects = new List<RoomLevelUpUIEffect>();
		// This pool is built with AddUi instead of the Pool helper, so its children are
		// RoomLevelUpUIEffect objects rather than plain items.
		levelUps.roomLevelUpEffectPool = AddUi<ObjectPool>("RoomLevelUpEffects", levelUps.transform);
		for (int i = 0; i < RoomData.ROOM_COUNT; i++)
		{
			// One inactive effect per room, named RoomLevelUpEffect0 and so on, each with a LEVEL
			// UP! text.
			var effect = Off(AddUi<RoomLevelUpUIEffect>("RoomLevelUpEffect" + i, levelUps.roomLevelUpEffectPool.transform));
			effect.scaleTime = 0.3f;
			effect.waitTime = 1f;
			effect.defaultScale = Vector3.one;
			Label("Text", effect.transform).text = "LEVEL UP!";
		}
	}

	/// <summary>
	/// A room's panel: level and productivity always shown, the rest in the part the info button
	/// shows and hides.
	/// </summary>
	static void RoomUi(int id, Transform parent)
	{
		// The id set here is the same id that World gives the matching room object.
		var ui = AddUi<RoomUI>("RoomUI" + id, parent);
		ui.id = id;
		ui.gameObject.AddComponent<AudioClipPlayer>().audioClip = Clip("room_upgrade");
		ui.pitchToAddOnUpgrade = 0.05f;
		ui.pitchTimeoutSec = 1f;
		// The panel itself is the big button: start project, hire or upgrade, whichever the room offers.
		ui.roomPanelContainer = Btn("Panel", ui.transform, ui.OnUpgradeParentButtonClicked).gameObject;
		Transform panel = ui.roomPanelContainer.transform;
		ui.currentLevelText = Label("LevelText", panel);
		// The Slider and RoomProductivityBar share one object, with the fill Image as a child.
		ui.ProductivitySlider = AddUi<Slider>("ProductivityBar", panel);
		var bar = ui.ProductivitySlider.gameObject.AddComponent<RoomProductivityBar>();
		Tween<TweenPosition>(bar.gameObject);
		Tween<TweenScale>(bar.gameObject);
		bar.fillBar = AddUi<Image>("Fill", bar.transform);
		Tween<TweenScale>(bar.fillBar.gameObject);
		// The filled colour in RGBA is full red, 0.82 green and 0.06 blue, opaque.
		bar.filledColor = new Color(1f, 0.82f, 0.06f, 1f);

		// The hideable info panel is a child of the big panel button, so it sits inside it.
		ui.hideablePanel = Ui("Info", panel);
		Transform info = ui.hideablePanel.transform;
		ui.fixCoinText = Label("FixCoinText", info);
		ui.upgradeButton = Btn("UpgradeButton", info, ui.OnUpgradeButtonClicked);
		ui.upgradeButtonText = Label("UpgradeLabel", ui.upgradeButton.transform);
		ui.upgradeButtonText.text = "UPGRADE";
		ui.upgradeCostText = Label("UpgradeCostText", ui.upgradeButton.transform);
		ui.upgradeArrowImage = AddUi<Image>("UpgradeArrow", ui.upgradeButton.transform);
		ui.upgradeArrowActiveSprite = Sprite("upgrade_arrow_active");
		ui.upgradeArrowInactiveSprite = Sprite("upgrade_arrow_inactive");
		// The max level text, the start project button and the hire button all start inactive,
		// while the upgrade button starts active; which one shows later is up to RoomUI.
		ui.maxLevelText = Off(Label("MaxLevelText", info));
		ui.maxLevelText.text = "MAX LEVEL";
		ui.startProjectButton = Off(Btn("StartProjectButton", info, ui.OnProjectStartButtonClicked));
		ui.hireCharacterButton = Off(Btn("HireCharacterButton", info, ui.OnHireCharacterButtonClicked));
	}

	static void CasinoUi(Transform t)
	{
		var casino = AddUi<GamblingRoomUI>("GamblingRoomUI", t);
		casino.tokenText = Label("TokenText", casino.transform);
		casino.allLuckBonusText = Label("LuckBonusText", casino.transform);
		casino.gamblingReelSFX = Clip("gambling_reel");
		// Ui always adds a RectTransform, so these casts of transform to RectTransform hold.
		casino.chipsImagePile = (RectTransform)Ui("ChipsPile", casino.transform).transform;
		casino.chipsImageWithText = (RectTransform)Ui("ChipsImageWithText", casino.chipsImagePile).transform;
		// The chip image template is detached and gets its Image on the next line.
		casino.chipsImagePrefab = (RectTransform)Prefab("ChipsImage", true).transform;
		casino.chipsImagePrefab.gameObject.AddComponent<Image>();

		// Index i maps to tier (GamblingTierData.Tier)i, so OnGambling1Clicked goes with tier
		// value 0 and the reel and lever named 1.
		UnityAction[] gamble = { casino.OnGambling1Clicked, casino.OnGambling2Clicked, casino.OnGambling3Clicked };
		casino.gamblingReels = new GameObject[gamble.Length];
		for (int i = 0; i < gamble.Length; i++)
		{
			var tier = (GamblingTierData.Tier)i;
			// The reel names count from 1 while the tiers count from 0.
			GameObject reel = casino.gamblingReels[i] = Ui("Reel" + (i + 1), casino.transform);
			GameObject moving = Ui("MovingThingsPanel", reel.transform);
			// The stop clip shows the reward text, then stops the reel.
			Anim(moving, AnimClip("Start", 2f), AnimClip("Exit", 0.5f),
				AnimClip("Stop", 1f, (0.5f, "OnGamblingRewardTextShown"), (1f, "OnGamblingReelStopped")));
			// The handler sits on the same object as the Animator whose Stop clip names the event
			// functions.
			moving.AddComponent<GamblingReelAnimationEventHandler>().gamblingTier = tier;
			Label("SpinnerText (3)", moving.transform);
			// The handle gets its own Animator with a single Start clip of one second.
			Anim(Ui("Handle", reel.transform), AnimClip("Start", 1f));
			Btn("GambleButton", reel.transform, gamble[i]);

			// The levers are children of the casino UI, not of their reels, and carry the same
			// tier as the reel.
			var lever = AddUi<HandleMover>("Lever" + (i + 1), casino.transform);
			lever.gamblingRoomUI = casino;
			lever.gamblingTier = tier;
			lever.bottom = Ui("Bottom", lever.transform).transform;
			lever.top = Ui("Top", lever.transform).transform;
			lever.topInitialTransform = Ui("TopInitial", lever.transform).transform;
			lever.topActivationTransform = Ui("TopActivation", lever.transform).transform;
			// The activation point lies 100 units below the lever's origin.
			lever.topActivationTransform.localPosition = new Vector3(0, -100, 0);
		}

		var zoom = Btn<ZoomButton>("GamblingZoomButton", t, z => z.TransitionToNextView);
		// Copies the three casino zoom cameras that World creates.
		zoom.zoomCameras = casinoZoomCameras.ToArray();
		var jackpot = AddUi<NonIpadGamblingJackpotPanel>("GamblingJackpotPanel", t);
		jackpot.jackpotPanel = Ui("Jackpots", jackpot.transform);
		// Range(1, 3) gives the counters Jackpot1 to Jackpot3.
		jackpot.jackpotCounters = Enumerable.Range(1, 3).Select(i => Label("Jackpot" + i, jackpot.jackpotPanel.transform)).ToArray();
		var effects = AddUi<GamblingRoomUIEffects>("GamblingRoomUIEffects", t);
		effects.gamblingCoinRewardValueEffectPool = Pool("CoinRewardValues", effects.transform, 3, true);
		effects.effectPositions = Enumerable.Range(0, 3).Select(i => Ui("EffectPosition" + i, effects.transform).transform).ToArray();
	}

	static void PrestigeUi(Transform t)
	{
		var ui = AddUi<PrestigeRoomUI>("PrestigeRoomUI", t);
		// The CanvasGroup is added on the same object as PrestigeRoomUI.
		ui.gameObject.AddComponent<CanvasGroup>();
		ui.tokenText = Label("TokenText", ui.transform);
		ui.casinoUIElements = Ui("Casino", ui.transform);
		ui.rocketUIElements = Ui("Rocket", ui.transform);
		// Index 0 is the casino part and index 1 the rocket part; every array built below follows
		// this order, so entry i of each array belongs to the same part.
		GameObject[] parts = { ui.casinoUIElements, ui.rocketUIElements };
		ui.levelTexts = parts.Select(p => Label("LevelText", p.transform)).ToArray();
		ui.upgradeCostTexts = parts.Select(p => Label("UpgradeCostText", p.transform)).ToArray();
		ui.bonusTexts = parts.Select(p => Label("BonusText", p.transform)).ToArray();
		// Both upgrade buttons call the same handler.
		ui.upgradeButtons = parts.Select(p => Btn("UpgradeButton", p.transform, ui.OnUpgradeButtonClicked)).ToArray();
		// Each button gets a disabled scale tween and an inactive Glow child, so the glows stay
		// aligned with the buttons.
		ui.upgradeButtonGlows = ui.upgradeButtons.Select(b => { Tween<TweenScale>(b.gameObject); return Off(Ui("Glow", b.transform)); }).ToArray();
		var effects = AddUi<PrestigeRoomUIEffects>("PrestigeRoomUIEffects", t);
		effects.prestigeBoostValueEffectPool = Pool("BoostValues", effects.transform, 3, true);
		// AddUi adds the Animator, and BasicInfoUI goes on the same object.
		var info = AddUi<Animator>("PrestigeInfo", t).gameObject.AddComponent<BasicInfoUI>();
		Label("InfoText", info.transform).text = "Upgrade the building with chips: every level multiplies your coins.";
		Btn("CloseButton", info.transform, info.Close);
		// The open button sits outside the info object, while its close button sits inside it.
		Btn("PrestigeInfoButton", t, info.Open);
	}

	static void CutsceneUi(Transform t, GameObject game)
	{
		var cutscene = AddUi<CutsceneUI>("CutsceneUI", t);
		// The explosion UI starts hidden, with the plunger text and the grip mover inside it.
		cutscene.explosionUI = Off(Ui("ExplosionUI", cutscene.transform));
		Label("PushText", cutscene.explosionUI.transform).text = "Push the plunger!";
		var blast = AddUi<BlastStarterGripMover>("BlastStarter", cutscene.explosionUI.transform);
		// This needs ExplosionCutsceneController on game, which Build adds.
		blast.explosionCutSceneController = game.GetComponent<ExplosionCutsceneController>();
		blast.grip = Ui("Grip", blast.transform).transform;
		blast.initialTransform = Ui("GripInitial", blast.transform).transform;
		blast.activationTransform = Ui("GripActivation", blast.transform).transform;
		// The activation point lies 100 units below the grip's origin, as with the casino levers.
		blast.activationTransform.localPosition = new Vector3(0, -100, 0);
		cutscene.OutroUI = Off(Ui("OutroUI", cutscene.transform));
		Label("OutroText", cutscene.OutroUI.transform).text = "The rocket leaves the planet";
		var gameOver = AddUi<GameOverScreenUI>("GameOverScreen", t);
		Btn("RateButton", gameOver.transform, gameOver.OnRateButtonPressed);
		Btn("QuitButton", gameOver.transform, gameOver.OnQuitButtonPressed);
		// The game over screen is hidden and handed to the OutroController on game, not kept by
		// the cutscene UI.
		game.GetComponent<OutroController>().gameOverScreen = Off(gameOver);
	}

	// ---- popups ----

	static CharacterBoostUI CharactersPopup()
	{
		var ui = AddUi<CharacterBoostUI>("CharacterBoostUI", canvas);
		// PopupPanel returns an inactive panel carrying a Popup component.
		Transform panel = PopupPanel("CharacterBoostPanel", ui.transform);
		// The close button calls the same ShowHide toggle as the HUD button.
		Btn("CloseButton", panel, ui.ShowHide);
		ui.scrollAreaContent = Ui("Content", panel);
		ui.characterBoostCellSeparator = Ui("Separator", ui.scrollAreaContent.transform).transform;

		// The chained assignment stores the detached cell template and keeps it in a local for
		// filling in.
		GameObject prefab = ui.characterBoostCellUIPrefab = Prefab("CharacterBoostCell", true);
		var cell = prefab.AddComponent<CharacterBoostCellUI>();
		Transform t = prefab.transform;
		cell.characterNameText = Label("NameText", t);
		cell.characterDescriptionText = Label("DescriptionText", t);
		cell.characterAvatarImage = AddUi<Image>("Avatar", t);
		cell.currentLevelText = Label("LevelText", t);
		cell.currentLevelInfoText = Label("LevelInfoText", t);
		cell.nextLevelBonusText = Label("BonusText", t);
		cell.nextLevelBonusSuffixText = Label("BonusSuffixText", t);
		cell.coinImage = AddUi<Image>("CoinImage", t);
		cell.upgradeButton = Btn("UpgradeButton", t, cell.OnUpgradeButtonPressed);
		cell.upgradeButtonText = Label("UpgradeLabel", cell.upgradeButton.transform);
		cell.upgradeButtonText.text = "UPGRADE";
		cell.upgradeCostText = Label("UpgradeCostText", cell.upgradeButton.transform);
		cell.upgradeArrowImage = AddUi<Image>("UpgradeArrow", cell.upgradeButton.transform);
		cell.hireButton = Btn("HireButton", t, cell.OnUpgradeButtonPressed);
		cell.hireButtonText = Label("HireLabel", cell.hireButton.transform);
		cell.hireCostText = Label("HireCostText", cell.hireButton.transform);
		cell.maxLevelText = Label("MaxLevelText", t);
		cell.maxLevelText.text = "MAX LEVEL";
		cell.upgradeArrowActiveSprite = Sprite("upgrade_arrow_active");
		cell.upgradeArrowInactiveSprite = Sprite("upgrade_arrow_inactive");
		cell.activeHireButtonTextColor = Color.white;
		// The chained assignment gives both inactive text colours the same mid grey of 0.5.
		cell.inactiveUpgradeButtonTextColor = cell.inactiveHireButtonTextColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		return ui;
	}

	static AchievementsUI AchievementsPopup()
	{
		var ui = AddUi<AchievementsUI>("AchievementsUI", canvas);
		Transform panel = PopupPanel("AchievementsPanel", ui.transform);
		Btn("CloseButton", panel, ui.ShowHide);
		ui.scrollAreaContent = Ui("Content", panel);
		// One sprite per achievement, in the order of data.achievementDatas, which Build loads
		// before Ui.
		ui.achievementIconSprites = data.achievementDatas.Select(a => Sprite(a.iconName)).ToArray();

		GameObject prefab = ui.achievementCellUIPrefab = Prefab("AchievementCell", true);
		var cell = prefab.AddComponent<AchievementCellUI>();
		Transform t = prefab.transform;
		cell.achiDisplayNameText = Label("NameText", t);
		cell.achiDescriptionText = Label("DescriptionText", t);
		cell.claimButton = Btn("ClaimButton", t, cell.OnClaim);
		cell.achiIconImage = AddUi<Image>("Icon", t);
		cell.tokenSpawnTarget = Ui("TokenSpawnTarget", t);
		// MAX_ACHIEVEMENT_LEVEL stars named Star0 upward; each is a visible Hint label with a
		// disabled scale tween, and because Tween returns the tween, .gameObject gets back to the
		// star.
		cell.fullStarImages = Enumerable.Range(0, AchievementData.MAX_ACHIEVEMENT_LEVEL).Select(i => Tween<TweenScale>(Hint("Star" + i, t)).gameObject).ToArray();
		// The row glow starts inactive, with an Animation component added.
		cell.rowAnimGlow = Off(Ui("RowGlow", t));
		cell.rowAnimGlow.AddComponent<Animation>();
		return ui;
	}

	static InAppUI ShopPopup(GameObject game)
	{
		var shop = AddUi<InAppUI>("InAppUI", canvas);
		shop.useIAP = true;
		shop.fadeSpeed = 0.5f;
		// The chained assignment keeps the panel in the inAppPanel field and in a local.
		Transform panel = shop.inAppPanel = PopupPanel("InAppPanel", shop.transform);
		Btn("CloseButton", panel, () => shop.ShowInAppPanel(false));
		Btn("MockTokensButton", panel, () => shop.BuyTokensMock(InAppAssets.pack1TokenAmount));
		shop.HeaderText = Label("HeaderText", panel);
		var scroll = AddUi<ScrollRect>("ScrollView", panel);
		shop.ScrollView = scroll.transform;
		shop.normalInAppButtons = Ui("NormalOffers", scroll.transform).transform;
		// Five offers; the no-ads item appears in both lists, so two buttons share that name under
		// different parents.
		shop.offerAmountTexts = Offers(shop, shop.normalInAppButtons, InAppAssets.pack1ItemID, InAppAssets.pack2ItemID,
			InAppAssets.pack3ItemID, InAppAssets.pack4ItemID, InAppAssets.noAdsLifetimeItemId);
		shop.specialInAppButtons = Ui("SpecialOffers", scroll.transform).transform;
		// For special offers, the stored labels are each button's PriceText and serve as title
		// texts.
		shop.specialOfferTitleTexts = Offers(shop, shop.specialInAppButtons, InAppAssets.pack5ItemID, InAppAssets.pack6ItemID,
			InAppAssets.pack7ItemID, InAppAssets.pack8ItemID, InAppAssets.noAdsLifetimeItemId);
		shop.faderTransform = AddUi<Image>("Fader", shop.transform).transform;
		return shop;
	}

	/// <summary>
	/// One button an item, named after the item, showing its price.
	/// </summary>
	static List<Text> Offers(InAppUI shop, Transform parent, params string[] itemIds)
	{
		// Each lambda captures its own id from Select, and ToList forces the buttons to be created
		// right away; the labels come back in the same order as itemIds.
		return itemIds.Select(id => Label("PriceText", Btn(id, parent, () => shop.purchaseSomething(id)).transform)).ToList();
	}

	static ParentalGatePanel ParentalGate()
	{
		var gate = AddUi<ParentalGatePanel>("ParentalGatePanel", canvas);
		gate.itemLabel = AddUi<UILabel>("ItemLabel", gate.transform);
		Btn("AppleButton", gate.transform, gate.OnOption1Selected);
		Btn("GrapeButton", gate.transform, gate.OnOption2Selected);
		Btn("CherryButton", gate.transform, gate.OnOption3Selected);
		Btn("CloseButton", gate.transform, gate.Hide);
		// The gate is returned inactive.
		return Off(gate);
	}

	static SettingsUI SettingsPopup(GameObject game, ParentalGatePanel gate)
	{
		var ui = AddUi<SettingsUI>("SettingsUI", canvas);
		Transform panel = PopupPanel("SettingsPanel", ui.transform);
		Btn("CloseButton", panel, ui.ShowHide);
		// Each on/off pair calls one handler, so both buttons of a pair act as the same toggle.
		ui.musicOnButton = Btn("MusicOnButton", panel, ui.OnMusicButtonPressed).gameObject;
		ui.musicOffButton = Btn("MusicOffButton", panel, ui.OnMusicButtonPressed).gameObject;
		ui.sfxOnButton = Btn("SfxOnButton", panel, ui.OnSfxButtonPressed).gameObject;
		ui.sfxOffButton = Btn("SfxOffButton", panel, ui.OnSfxButtonPressed).gameObject;
		ui.autoZoomOnButton = Btn("AutoZoomOnButton", panel, ui.OnAutoZoomButtonPressed).gameObject;
		ui.autoZoomOffButton = Btn("AutoZoomOffButton", panel, ui.OnAutoZoomButtonPressed).gameObject;
		// Both game services buttons get no listener here, and only the iOS one gets
		// ActivationByPlatform.
		ui.androidGameServicesButton = AddUi<Button>("GameServicesButton", panel);
		ui.iOSGameServicesButton = AddUi<Button>("iOSGameServicesButton", panel);
		ui.iOSGameServicesButton.gameObject.AddComponent<ActivationByPlatform>().activeOnIOS = true;
		Btn<InAppUI_Restore>("RestorePurchasesButton", panel, r => r.Restore_InApp_Purchases);
		// Play takes an argument, so the factory returns a new UnityAction that wraps the call
		// instead of using a method group.
		var intro = Btn<FullScreenVideoPlayer>("IntroVideoButton", panel, v => () => v.Play(true));
		intro.videoPath = "intro.mp4";
		intro.onVideoFinished.Add(new EventDelegate(AnalyticsManager.LogWatchedFullIntro));

		// Gated sends the click through the gate; only onSuccess opens the app page.
		Gated("RateButton", panel, gate).onSuccess.Add(new EventDelegate(game.GetComponent<OpenAppPage>().Open));
		var website = Gated("WebsiteButton", panel, gate);
		// The OpenUrl component sits on the website button's own object.
		var url = website.gameObject.AddComponent<OpenUrl>();
		url.url = "https://example.com/";
		website.onSuccess.Add(new EventDelegate(url.OpenURL));

		var replay = AddUi<ReplayCutsceneUI>("ReplayCutsceneUI", panel);
		// One button per value of CustomLevels, named Replay, then the value's name, then Button,
		// and paired with that value; no listener is attached here.
		replay.replayCutsceneButtons = Enum.GetValues(typeof(CustomLevels)).Cast<CustomLevels>().Select(c =>
			new ReplayCutsceneUI.ReplayCutsceneButton { button = AddUi<Button>("Replay" + c + "Button", replay.transform), cutscene = c }).ToArray();
		return ui;
	}

	static void OtherPopups(GameObject game)
	{
		var offer = AddUi<InAppPopUpUI>("InAppPopUpUI", canvas);
		// The field name popUpWiondowPanel is used as it stands.
		Transform panel = offer.popUpWiondowPanel = PopupPanel("OnceInALifePanel", offer.transform);
		Btn("BuyButton", panel, () => offer.BuyTokens(InAppAssets.pack0ItemID));
		Btn("FreeTokensButton", panel, () => offer.GetFreeTokens(InAppAssets.pack0CancelTokenAmount));
		// Close deactivates the panel directly rather than through the offer component.
		Btn("CloseButton", panel, () => panel.gameObject.SetActive(false));

		var ad = AddUi<AdUI>("AdUI", canvas);
		Transform question = ad.AdContainer = PopupPanel("AdContainer", ad.transform);
		// A second listener is added after the one Btn registered, so Yes both hides the window
		// and answers true, while No only hides it.
		Btn("YesButton", question, () => ad.ShowAdQuestionerWindow(false)).onClick.AddListener(() => ad.Answer(true));
		Btn("NoButton", question, () => ad.ShowAdQuestionerWindow(false));

		var quit = game.AddComponent<EscapeKeyPressHandler>();
		// The quit panel is a popup directly under the canvas, owned by the EscapeKeyPressHandler
		// on game.
		quit.quitQuestionPanel = PopupPanel("QuitQuestionPanel", canvas).gameObject;
		Label("QuestionText", quit.quitQuestionPanel.transform);
		// RandomText gets three candidate questions.
		quit.quitQuestionPanel.AddComponent<RandomText>().randomTextPool = new[] { "Do you want to quit?", "Leaving already?", "Quit the game?" };
		// Quit and cancel get no listeners here; the handler holds them.
		quit.quitButton = AddUi<Button>("QuitButton", quit.quitQuestionPanel.transform);
		quit.cancelButton = AddUi<Button>("CancelButton", quit.quitQuestionPanel.transform);
	}

	// ---- prefabs and helpers of the screen ----

	static BoostWidget BoostWidgetPrefab()
	{
		GameObject prefab = Prefab("BoostWidget", true);
		// The widget's root Button gets no listener here.
		prefab.AddComponent<Button>();
		var widget = prefab.AddComponent<BoostWidget>();
		Tween<TweenScale>(prefab);
		// The widget exists before the tween, so onFinished can hold its OnTweenPositionFinished
		// method.
		Tween<TweenPosition>(prefab).onFinished.Add(new EventDelegate(widget.OnTweenPositionFinished));
		Transform t = prefab.transform;
		// Each visual part comes as an active and inactive pair.
		widget.iconBG = Ui("IconBG", t).transform;
		widget.iconBGInactive = Ui("IconBGInactive", t).transform;
		widget.background = Ui("Background", t).transform;
		widget.backgroundInactive = Ui("BackgroundInactive", t).transform;
		widget.nameText = Label("NameText", t);
		widget.nameTextInactive = Label("NameTextInactive", t);
		widget.valueText = Label("ValueText", t);
		widget.valueTextInactive = Label("ValueTextInactive", t);
		widget.timeProgressImage = AddUi<Image>("TimeProgress", t);
		return widget;
	}

	/// <summary>
	/// Returns the Transform of a detached template with an Image on it.
	/// </summary>
	static Transform BoostIcon(string name)
	{
		GameObject prefab = Prefab(name, true);
		prefab.AddComponent<Image>();
		return prefab.transform;
	}

	/// <summary>
	/// The counter and its Text share one object.
	/// </summary>
	static BigIntegerCounterUI Counter(string name, Transform parent)
	{
		var counter = AddUi<BigIntegerCounterUI>(name, parent);
		counter.counterText = counter.gameObject.AddComponent<Text>();
		return counter;
	}

	/// <summary>
	/// A popup window: inactive until opened, closing the others when it opens.
	/// </summary>
	static Transform PopupPanel(string name, Transform parent)
	{
		// Popup is added while the panel is active, and Off hides the panel afterwards.
		GameObject panel = Ui(name, parent);
		panel.AddComponent<Popup>();
		return Off(panel).transform;
	}

	/// <summary>
	/// A button with a badge that lights up when something waits behind it.
	/// </summary>
	static GameObject Badged(string name, Transform parent, UnityAction onClick)
	{
		Button button = Btn(name, parent, onClick);
		// The badge is a hidden Hint label named Badge, handed to a BadgeNotifier on the button's
		// object.
		button.gameObject.AddComponent<BadgeNotifier>().badge = Off(Hint("Badge", button.transform));
		// Returns the GameObject, not the Button, which is what the achievements fields store.
		return button.gameObject;
	}

	/// <summary>
	/// A button whose action waits behind the parental gate.
	/// </summary>
	static ParentalGateAction Gated(string name, Transform parent, ParentalGatePanel gate)
	{
		// The click runs DoAction on the ParentalGateAction of the same object; the gate is set
		// before any click can happen.
		var action = Btn<ParentalGateAction>(name, parent, a => a.DoAction);
		action.parentalGatePanel = gate;
		return action;
	}

	/// <summary>
	/// A button calling a method of a component of its own object.
	/// </summary>
	static T Btn<T>(string name, Transform parent, Func<T, UnityAction> onClick) where T : Component
	{
		// T is added first so the factory can be handed the component.
		var component = AddUi<T>(name, parent);
		// The factory runs once while building; the UnityAction it returns is the listener, so its
		// target is fixed at build time.
		component.gameObject.AddComponent<Button>().onClick.AddListener(onClick(component));
		return component;
	}
}
