/// <summary>
/// The analytics events the game sends, one method each; AnalyticsManager forwards to the logger.
/// </summary>
public interface IAnalyticsLogger {
	/// <summary>
	/// Takes no arguments, unlike the other log calls, which each carry the state or values they
	/// report.
	/// </summary>
	void AppFirstTimeRunInit();
	void LogPrestigeRoomUpgrade(PrestigeRoomState state);
	/// <summary>
	/// Carries only whether the prestige building could be upgraded at the moment of quitting.
	/// </summary>
	void LogPrestigeRoomUpgradeAvailabilityOnQuit(bool canUpgrade);
	void LogRoomUpgrade(RoomState state);
	void LogProjectCompletion(ProjectData currentProject);
	void LogProjectFail(ProjectData currentProject);
	void LogCharacterUpgrade(CharacterState state);
	/// <summary>
	/// The amount is an int, so token changes are logged as whole counts, tagged by flow, context
	/// and item.
	/// </summary>
	void LogTokenModification(AnalyticsTypes.FlowType flowType, AnalyticsTypes.ModificationContext context, AnalyticsTypes.ResourceItemID itemID, int amount);
	/// <summary>
	/// Takes the tier and the kind of reward but not the reward's value.
	/// </summary>
	void LogGambling(GamblingTierData.Tier tier, GamblingTierData.RewardType rewardType);
	void LogTokenDeliveryMissed(string name);
	void LogWatchedFullIntro();
	void LogTemporaryBoostStarted(TemporaryBoostState state);
	/// <summary>
	/// Callers may leave out receipt and signature; both default to empty strings.
	/// </summary>
	void LogPurchase(string currency, int amount, string itemType, string itemId, string cartType, string receipt = "", string signature = "");
	void LogError(AnalyticsTypes.ErrorSeverity severity, string msg);
	void LogTutorialStepCompletion(TutorialState state);
	void LogWatchedVideoAd();
	void LogAutoZoomDisabled();
	void LogAchievementCompletion(AchievementState state);
	void LogMusicTurnedOff();
	void LogSFXTurnedOff();
	void LogIAPMenuOpened();
	void LogSpecialOfferMenuOpened();
}
