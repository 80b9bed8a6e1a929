/*
 * Tracks achievement progress held in the shared game state, shows it through the achievements UI
 * and graphics, and mirrors it to the game-services platform. Awake binds the model, UI and
 * graphics, so Start, the static IncrementAchievement and the room-upgrade handlers can rely on
 * them. Progress is counted locally by IncrementAchievement and turned into a 0-100 percentage.
 * That percentage is pushed to game services once after login and again on each claim. Handlers
 * subscribed in Start and HandleAchievementSync are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsController : MonoBehaviour {
	/// <summary>
	/// Finds the scene's controller on first access, so static callers work even before anything
	/// else references it.
	/// </summary>
	public static AchievementsController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<AchievementsController>();
			}
			return _instance;
		}
	}
	private static AchievementsController _instance;

	private Dictionary<AchievementData.AchievementName, AchievementState> achievementStatesByName;

	private AchievementsUI achievementsUI;
	private AchievementsGFX achievementsGFX;

	void Awake() {
		BindWithModel();
		BindWithUI();
		BindWithGFX();
	}

	void Start() {
		RoomController.onRoomUpgraded += OnRoomUpgraded;
		PrestigeRoomController.onPrestigeRoomUpgraded += OnPrestigeRoomUpgraded;

		UpdateUI();
		UpdateGFX();

		HandleAchievementSync();
	}

	void OnDestroy() {
		RoomController.onRoomUpgraded -= OnRoomUpgraded;
		PrestigeRoomController.onPrestigeRoomUpgraded -= OnPrestigeRoomUpgraded;
		GameServicesManager.onGameServicesLoggedIn -= OnGameServicesLoggedIn;
	}

	/// <summary>
	/// When not yet logged in, the sync waits for the login event instead; OnDestroy removes that
	/// subscription.
	/// </summary>
	private void HandleAchievementSync() {
		if (GameServicesManager.IsLoggedIn()) {
			GameServicesManager.LoadAchievements(SyncAchievements);
		} else {
			GameServicesManager.onGameServicesLoggedIn += OnGameServicesLoggedIn;
		}
	}

	private void OnGameServicesLoggedIn() {
		GameServicesManager.LoadAchievements(SyncAchievements);
	}

	// This process happens only at startup.
	public void SyncAchievements(IAchievement[] gameServicesAchievements) {
		// Only pushes progress upward: with local progress 30 and a platform value of 20, 30 is
		// reported, while a higher platform value is left unchanged.
		foreach (AchievementData.AchievementName name in achievementStatesByName.Keys) {
			float gameProgress = GetAchievementProgress(name);
			float gameServicesProgress = GetGameServicesAchievementProgress(name, gameServicesAchievements);
			if (gameServicesProgress < gameProgress) {
				GameServicesManager.ReportAchievementProgress(name, gameProgress);
			}
		}
	}

	private float GetGameServicesAchievementProgress(AchievementData.AchievementName name, IAchievement[] gameServicesAchievements) {
		string achievementGSID = GameServicesManager.gameServices.GetAchievementID(name);
		for (int gsAchievementIndex = 0; gsAchievementIndex < gameServicesAchievements.Length; gsAchievementIndex++) {
			if (gameServicesAchievements[gsAchievementIndex].id == achievementGSID) {
				// percentCompleted is on the same 0-100 scale as GetAchievementProgress.
				return (float)gameServicesAchievements[gsAchievementIndex].percentCompleted;
			}
		}
		// An achievement missing from the platform list counts as 0, so any local progress above 0
		// gets reported for it.
		return 0;
	}

	private void BindWithModel() {
		achievementStatesByName = GameState.instance.achievementStatesByName;

		// Init runs on each stored state before Start has the UI or graphics read them.
		foreach (KeyValuePair<AchievementData.AchievementName, AchievementState> kv in achievementStatesByName) {
			kv.Value.Init();
		}
	}

	private void BindWithUI() {
		achievementsUI = GameObject.FindObjectOfType<AchievementsUI>();
		achievementsUI.SetController(this);
	}

	private void BindWithGFX() {
		achievementsGFX = GameObject.FindObjectOfType<AchievementsGFX>();
	}

	public void OnClaimAchievement(AchievementData.AchievementName name, Vector3 pickupWorldPos, float tokenCollectDelay) {
		// ClaimReward supplies the token amount; OnTokenCollectedAt credits it to the real balance
		// while the displayed balance is held back by the same amount.
		int rewardValue = achievementStatesByName[name].ClaimReward();
		CurrencyController.OnTokenCollectedAt(rewardValue, pickupWorldPos, useInitialForce:false, delay:tokenCollectDelay);
		AnalyticsManager.LogTokenModification(AnalyticsTypes.FlowType.Source, AnalyticsTypes.ModificationContext.Achievement, AnalyticsTypes.ResourceItemID.Achievement, rewardValue);
		UpdateUI();
		UpdateGFX();

		GameServicesManager.ReportAchievementProgress(name, GetAchievementProgress(name));
		GameServicesManager.AddScore(LeaderboardName.Leaderboard1, 1000);
	}

	private float GetAchievementProgress(AchievementData.AchievementName name) {
		// Level divided by the maximum, scaled to percent; for example, if the maximum were 5,
		// level 2 gives 40.
		return ((float)achievementStatesByName[name].Level / AchievementData.MAX_ACHIEVEMENT_LEVEL) * 100f;
	}

	private void UpdateUI() {
		achievementsUI.UpdateAchievementCells(achievementStatesByName);
	}

	private void UpdateGFX() {
		List<string> claimedAchievements = new List<string>();

		// Achievements with at least one claimed level are passed to the graphics by their enum
		// names.
		foreach (KeyValuePair<AchievementData.AchievementName, AchievementState> kv in achievementStatesByName) {
			if (kv.Value.IsAtleastOneLevelClaimed()) {
				claimedAchievements.Add(kv.Key.ToString());
			}
		}

		achievementsGFX.SetActiveGFXs(claimedAchievements);
	}

	public static void IncrementAchievement(AchievementData.AchievementName name) {
		IncrementAchievement(name, new BigInteger(1));
	}

	public static void IncrementAchievement(AchievementData.AchievementName name, BigInteger value) {
		// Increment Achievement
		instance.achievementStatesByName[name].Increment(value);
		instance.UpdateUI();
	}

	private void OnRoomUpgraded() {
		IncrementAchievement(AchievementData.AchievementName.UpgradeRooms);
	}

	private void OnPrestigeRoomUpgraded() {
		IncrementAchievement(AchievementData.AchievementName.BuildCasino);
	}
}
