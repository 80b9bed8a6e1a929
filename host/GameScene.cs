using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the game, as the editor would have laid it out: every component the game uses, with
/// the references, named objects, pools, prefabs and animation clips its code reads. The rooms'
/// elements and characters are named after the game data, as the designer named them.
/// World layout: the house's four rooms around the origin (Room0 top left, Room1 top right, Room2
/// bottom left, Room3 bottom right), the deliveries' path along its bottom edge, the casino at x 20,
/// the prestige building at x -20.
/// </summary>
public static partial class GameScene
{
	static GameData data;
	static Dictionary<string, GameObject> staffPrefabs;
	static Transform canvas;
	static GameObject fireworksPrefab;
	static List<ZoomButton.ZoomCamera> roomZoomCameras, casinoZoomCameras;
	static Camera garageZoomCamera;

	public static void Build()
	{
		// The same data the loading screen has just checked.
		data = new GameData();
		data.TryLoadFromStreamingAssets();
		staffPrefabs = new Dictionary<string, GameObject>();

		// The holders first: their Awake loads what every other Awake reads.
		GameObject game = new GameObject("Game");
		foreach (Type type in new[] { typeof(GameDataHolder), typeof(GameStateHolder), typeof(GameClient), typeof(GameController),
			typeof(OpenAppPage), typeof(ApplicationSettings), typeof(ApplicationTracking), typeof(EventSystem),
			typeof(CurrencyController), typeof(ProjectController), typeof(PrestigeRoomController), typeof(GamblingRoomController),
			typeof(CharacterBoostController), typeof(TemporaryBoostController), typeof(AchievementsController),
			typeof(OfflineCoinController), typeof(CutsceneController), typeof(OutroController),
			typeof(ExplosionCutsceneController), typeof(ReplayCutsceneController), typeof(TokenDeliveryController),
			typeof(InAppController), typeof(InAppPurchaseEventHandler), typeof(GameServicesManager), typeof(CharacterAvatars) })
			game.AddComponent(type);

		var analytics = Add<AnalyticsManager>("AnalyticsManager", game.transform);
		analytics.useGameAnalytics = true;
		analytics.gameAnalyticsGO = Off(Go("GameAnalytics", analytics.transform));
		var audio = Add<AudioManager>("AudioManager", game.transform);
		audio.musicAudioSource = Add<AudioSource>("Music", audio.transform);
		audio.musicAudioSource.clip = Clip("music");
		audio.sfxAudioSource = Add<AudioSource>("Sfx", audio.transform);
		var ads = Add<AdManager>("AdManager", game.transform);
		ads.useAds = true;
		game.GetComponent<PrestigeRoomController>().prestigeLevelupAudioClip = Clip("prestige_levelup");

		var avatars = game.GetComponent<CharacterAvatars>();
		avatars.avatarSprites = data.characterDatas.Select(c => Sprite(c.name)).ToArray();
		avatars.inactiveAvatarSprites = data.characterDatas.Select(c => Sprite(c.name)).ToArray();

		fireworksPrefab = Prefab("FireworksEffect");
		fireworksPrefab.AddComponent<ParticleSystem>();

		World(game);
		Cameras(game.AddComponent<CameraManager>());
		Ui(game);
		Cutscenes(game);
	}

	/// <summary>
	/// The camera rig of the full cutscenes, on only while one plays, with its clips; the explosion and
	/// the outro play on parts of it.
	/// </summary>
	static void Cutscenes(GameObject game)
	{
		Camera camera = MainCamera(FixedCamera("CutsceneCamera", null, -20, 0, 5));
		var controller = game.GetComponent<CutsceneController>();
		controller.cutsceneAnimator = Anim(camera.gameObject, Enum.GetNames(typeof(CustomLevels)).Select(n => AnimClip(n, controller.customCutsceneLength))
			.Concat(new[] { AnimClip("MeteorShot", controller.meteorShotLength), AnimClip("PrestigeLevelUp", controller.prestigeLevelUpLength) }).ToArray());
		var explosion = game.GetComponent<ExplosionCutsceneController>();
		explosion.explosionAnimator = Anim(Go("Explosion", camera.transform), AnimClip("Explosion", explosion.explosionLength));
		var outro = game.GetComponent<OutroController>();
		outro.outroAnimator = Anim(Go("Outro", camera.transform), AnimClip("Outro", outro.outroLength));
		Off(camera);
	}

	/// <summary>
	/// The main camera glides between the view cameras and zoom cameras; the world-space UI camera
	/// follows it.
	/// </summary>
	static void Cameras(CameraManager cameraManager)
	{
		Camera main = MainCamera(FixedCamera("Main Camera", null, 0, 0, 5));
		Tween<TweenPosition>(main.gameObject);
		Tween<TweenOrthoSize>(main.gameObject);
		cameraManager.mainCamera = main;
		cameraManager.worldSpaceUICamera = FixedCamera("WorldSpaceUICamera", main.transform, 0, 0, 5);
		cameraManager.worldSpaceUICamera.transform.localPosition = Vector3.zero;
		Tween<TweenOrthoSize>(cameraManager.worldSpaceUICamera.gameObject);
		cameraManager.gameViewCameras = new List<CameraManager.GameViewCamera> {
			ViewCamera(GameViewType.ROOM, 0, 5), ViewCamera(GameViewType.GAMBLING, 20, 5),
			ViewCamera(GameViewType.PRESTIGE, -20, 5), ViewCamera(GameViewType.COMMON, 0, 12)
		};
	}

	static Camera MainCamera(Camera camera)
	{
		camera.enabled = true;
		camera.gameObject.tag = "MainCamera";
		return camera;
	}

	static CameraManager.GameViewCamera ViewCamera(GameViewType type, float x, float size)
	{
		return new CameraManager.GameViewCamera { gameViewType = type, gameViewCamera = FixedCamera(type + "ViewCamera", null, x, 0, size) };
	}

	/// <summary>
	/// A camera the main camera glides to: it only gives a position and a size, so it stays disabled.
	/// </summary>
	static Camera FixedCamera(string name, Transform parent, float x, float y, float size)
	{
		Camera camera = Add<Camera>(name, parent);
		camera.transform.localPosition = new Vector3(x, y, -10);
		camera.orthographicSize = size;
		camera.enabled = false;
		return camera;
	}

	/// <summary>
	/// A zoom camera with the loop that plays while it is on; the casino's cameras share one.
	/// </summary>
	static Camera Looping(Camera camera, AudioClip loop)
	{
		camera.gameObject.AddComponent<AudioClipPlayer>().audioClip = loop;
		return camera;
	}

	static void World(GameObject game)
	{
		GameObject house = Go("HouseCenter");
		GameObject guest1 = Guest("CharacterGreasyGus"), guest2 = Guest("Guest2");
		roomZoomCameras = new List<ZoomButton.ZoomCamera>();
		casinoZoomCameras = new List<ZoomButton.ZoomCamera>();
		for (int id = 0; id < RoomData.ROOM_COUNT; id++)
		{
			List<RoomData.LevelData> levels = data.roomDatas.Find(r => r.id == id).levelDatas;
			GameObject room = Go("Room" + id, house.transform, id % 2 == 0 ? -4.45f : 4.45f, id < 2 ? 2.15f : -2.15f);
			room.AddComponent<BoxCollider>().size = new Vector3(8.8f, 4f, 1f);
			room.AddComponent<RoomController>().id = id;
			var gfx = room.AddComponent<RoomGFX>();
			gfx.id = id;
			var elements = Add<RoomElementsWithPanic>("RoomElements", room.transform);
			foreach (string element in Union(levels.Select(l => l.activeGFX)))
				Go(element, elements.transform);
			// A decoration character in the first element: works with productivity, panics in cutscene clips.
			GameObject worker = Go("DecorationWorker", elements.transform.GetChild(0));
			worker.AddComponent<StaticCharacterAI>().canWork = true;
			Anim(Go("Body", worker.transform), AnimClip("Idle", 2f), AnimClip("Working", 1f));
			Add<RoomCharacters>("RoomCharacters", room.transform).characterPrefabs = Union(levels.Select(l => l.availableCharacters)).Select(Staff).ToList();
			var effects = Add<RoomEffects>("RoomEffects", room.transform);
			effects.productivityRewardEffect = Off(Go("ProductivityRewardEffect", effects.transform));
			effects.productivityRewardInProgressEffect = Off(Go("ProductivityRewardInProgressEffect", effects.transform));
			Walkable(gfx, 4f, id == 1 ? new List<GameObject> { guest1, guest2 } : new List<GameObject>());
			roomZoomCameras.Add(new ZoomButton.ZoomCamera { id = id, camera = Looping(FixedCamera("ZoomCamera", room.transform, 0, 0, 2.5f), Clip("room" + id + "_loop")) });
		}
		garageZoomCamera = Looping(FixedCamera("GarageZoomCamera", house.transform.Find("Room1"), 2, -1, 1.5f), Clip("garage_loop"));
		GameObject boss = Go("BossComputer", house.transform.Find("Room1"), 2, 0);
		boss.tag = Tag.BossComputer.ToString();
		boss.AddComponent<StaticCharacterAI>().canWork = true;
		Anim(boss, AnimClip("Idle", 2f), AnimClip("Working", 1f));

		var delivery = Add<TokenDeliveryRoomGFX>("TokenDeliveryRoomGFX", house.transform);
		delivery.transform.localPosition = new Vector3(0, -4.6f, 0);
		delivery.entranceTransform = Go("Entrance", delivery.transform).transform;
		delivery.waypoint0Transform = Go("Waypoint0", delivery.transform, -6, 0).transform;
		delivery.waypoint1Transform = Go("Waypoint1", delivery.transform, 6, 0).transform;
		var deliveries = game.GetComponent<TokenDeliveryController>();
		deliveries.flamingoPrefab = Delivery("Flamingo", TokenDeliveryData.DeliveryType.FLAMINGO, -12);
		deliveries.mailmanPrefab = Delivery("Mailman", TokenDeliveryData.DeliveryType.MAILMAN, 12);

		var trophies = Add<AchievementsGFX>("Trophies", house.transform);
		foreach (string name in Enum.GetNames(typeof(AchievementData.AchievementName)).Skip(1))
			Go(name, trophies.transform).AddComponent<Text>().text = "trophy";

		var common = Add<CommonRoomEffects>("CommonRoomEffects");
		common.projectInProgressEffect = Off(Go("ProjectInProgressEffect", common.transform));
		common.levelUpEffectPool = Pool("LevelUpEffects", common.transform);
		common.spawnEffectPool = Pool("SpawnEffects", common.transform);
		common.offlineCoinEffectPool = Pool("OfflineCoinEffects", common.transform);
		var currency = Add<CurrencyGFX>("CurrencyGFX");
		currency.coinPickupPool = Pool("CoinPickups", currency.transform, 10);
		currency.tokenPickupPool = Pool("TokenPickups", currency.transform, 10);

		var casino = Add<GamblingRoomGFX>("GamblingRoomGFX");
		casino.transform.position = new Vector3(20, 0, 0);
		casino.boostRewardEffectPool = Pool("BoostRewardEffects", casino.transform);
		casino.coinRewardEffectPool = Pool("CoinRewardEffects", casino.transform);
		Add<RoomCharacters>("RoomCharacters", casino.transform).characterPrefabs =
			data.characterDatas.Where(c => c.gameViewType == GameViewType.GAMBLING).Select(c => Staff(c.name)).ToList();
		Walkable(casino, 8f, new List<GameObject>());
		AudioClip casinoLoop = Clip("casino_loop");
		for (int i = 0; i < 3; i++)
			casinoZoomCameras.Add(new ZoomButton.ZoomCamera { id = i, camera = Looping(FixedCamera("ZoomCamera" + i, casino.transform, 6 * i - 6, 0, 2.5f), casinoLoop) });

		var prestige = Add<PrestigeRoomGFX>("PrestigeRoomGFX");
		prestige.transform.position = new Vector3(-20, 0, 0);
		prestige.roomElementsParentPrefabs = data.prestigeRoomDatas.Select(PrestigeLevel).ToArray();
		Add<RoomCharacters>("RoomCharacters", prestige.transform).characterPrefabs = Union(data.prestigeRoomDatas.Select(d => d.activeCharacters)).Select(Staff).ToList();
		Add<PrestigeRoomEffects>("PrestigeRoomEffects", prestige.transform);
	}

	/// <summary>
	/// The prestige building at one level: its elements, faded in by their sprites.
	/// </summary>
	static RoomElements PrestigeLevel(PrestigeRoomData level, int index)
	{
		var elements = Prefab("PrestigeLevel" + index).AddComponent<RoomElements>();
		foreach (string element in level.activeGFX ?? new List<string>())
			Go(element, elements.transform).AddComponent<SpriteRenderer>();
		return elements;
	}

	/// <summary>
	/// Where guests enter and walk, the one thing they like to visit, and the holder of its guests.
	/// </summary>
	static void Walkable(RoomGFXBase gfx, float halfWidth, List<GameObject> guests)
	{
		gfx.entranceTransform = Go("Entrance", gfx.transform, -halfWidth, -1.5f).transform;
		gfx.waypoint0Transform = Go("Waypoint0", gfx.transform, 1 - halfWidth, -1.5f).transform;
		gfx.waypoint1Transform = Go("Waypoint1", gfx.transform, halfWidth - 1, -1.5f).transform;
		Go("Sofa", gfx.transform, 1, -1.5f).AddComponent<CharacterInterest>();
		Add<RoomGuestCharacters>("RoomGuestCharacters", gfx.transform).starterCharacters = guests;
	}

	/// <summary>
	/// A visitor bringing chips: it comes in from the side of the house, walks to its first spot, then
	/// wanders until it leaves. A tap on its collider collects the chips.
	/// </summary>
	static GameObject Delivery(string name, TokenDeliveryData.DeliveryType type, float x)
	{
		GameObject prefab = Prefab(name);
		prefab.transform.position = new Vector3(x, -4.6f, -1);
		prefab.AddComponent<BoxCollider>().size = new Vector3(1f, 0.8f, 1f);
		var ai = prefab.AddComponent<TokenDeliveryAI>();
		ai.deliveryType = type;
		ai.behaviourWeights = new List<TokenDeliveryAI.BehaviourWeight> {
			new TokenDeliveryAI.BehaviourWeight { behaviour = TokenDeliveryAI.State.IDLE, weight = 1 },
			new TokenDeliveryAI.BehaviourWeight { behaviour = TokenDeliveryAI.State.RANDOMMOVE, weight = 1 }
		};
		ai.firstTargetTransform = Go("FirstTarget", prefab.transform, -0.75f * x, 0).transform;
		ai.idleAudioClips = new[] { Clip(name + "_idle") };
		ai.tappedOnSound = Clip(name + "_tapped");
		ai.presenceLoopSound = Clip(name + "_presence");
		prefab.AddComponent<TokenDeliveryGFX>();
		prefab.AddComponent<MoveToPoints>().moveSpeed = 2f;
		Anim(Go("Body", prefab.transform), AnimClip("OnTokenCollected", 1f)).gameObject.AddComponent<SpriteRenderer>();
		return prefab;
	}

	/// <summary>
	/// A staff member, named as in the game data: idles, works faster with productivity, cheers.
	/// </summary>
	static GameObject Staff(string name)
	{
		GameObject prefab;
		if (!staffPrefabs.TryGetValue(name, out prefab))
		{
			prefab = staffPrefabs[name] = Prefab(name);
			var ai = prefab.AddComponent<StaticCharacterAI>();
			ai.canWork = ai.canCheer = true;
			Anim(Go("Body", prefab.transform), AnimClip("Idle", 2f), AnimClip("Working", 1f), AnimClip("Cheer", 1f)).gameObject.AddComponent<SpriteRenderer>();
		}
		return prefab;
	}

	/// <summary>
	/// A guest wandering between the rooms, sitting on sofas. One is named after the first project's
	/// character, so it goes to the garage and stays while a project of that character runs.
	/// </summary>
	static GameObject Guest(string name)
	{
		GameObject prefab = Prefab(name);
		var ai = prefab.AddComponent<CharacterAI>();
		ai.behaviourWeights = Enum.GetValues(typeof(CharacterAI.State)).Cast<CharacterAI.State>()
			.Select(s => new CharacterAI.BehaviourWeight { behaviour = s, weight = 1 }).ToList();
		ai.interests = new List<CharacterAI.CharacterInterestAction> {
			new CharacterAI.CharacterInterestAction { interestTrigger = "Sofa", action = "guest@sitting", weight = 1 }
		};
		prefab.AddComponent<MoveToPoints>().moveSpeed = 2f;
		prefab.AddComponent<CharacterRoomChange>();
		Anim(Go("Body", prefab.transform), AnimClip("guest@sitting", 3f)).gameObject.AddComponent<SpriteRenderer>();
		return prefab;
	}

	// ---- helpers ----

	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Ui(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent) go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

	static T AddUi<T>(string name, Transform parent) where T : Component { return Ui(name, parent).AddComponent<T>(); }

	static Text Label(string name, Transform parent) { return AddUi<Text>(name, parent); }

	static Button Btn(string name, Transform parent, UnityAction onClick)
	{
		var button = AddUi<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}

	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	static T Off<T>(T component) where T : Component { component.gameObject.SetActive(false); return component; }

	/// <summary>
	/// A template outside the scene, for Instantiate.
	/// </summary>
	static GameObject Prefab(string name, bool ui = false)
	{
		GameObject go = ui ? Ui(name, null) : Go(name);
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// A tween the code plays when it needs it, so it waits disabled.
	/// </summary>
	static T Tween<T>(GameObject go) where T : UITweener
	{
		var tween = go.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	/// <summary>
	/// A pool of inactive effects; UI ones hold a Text for the value they show.
	/// </summary>
	static ObjectPool Pool(string name, Transform parent, int size = 5, bool ui = false)
	{
		var pool = (ui ? Ui(name, parent) : Go(name, parent)).AddComponent<ObjectPool>();
		for (int i = 0; i < size; i++)
		{
			GameObject item = ui ? Ui(name + i, pool.transform) : Go(name + i, pool.transform);
			if (ui) Label("Text", item.transform);
			item.SetActive(false);
		}
		return pool;
	}

	static Animator Anim(GameObject go, params AnimationClip[] clips)
	{
		var animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
		return animator;
	}

	static AnimationClip AnimClip(string name, float length, params (float time, string function)[] events)
	{
		return new AnimationClip {
			name = name, length = length,
			events = events.Select(e => new AnimationEvent { time = e.time, functionName = e.function }).ToArray()
		};
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

	static Sprite Sprite(string name) { return new Sprite { name = name }; }

	static List<string> Union(IEnumerable<List<string>> lists)
	{
		return lists.Where(l => l != null).SelectMany(l => l).Distinct().ToList();
	}
}
