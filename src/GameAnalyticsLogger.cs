/*
 * Sends the game's analytics to the GameAnalytics SDK: each public method builds an event from
 * game state and passes it to the SDK's design, progression, resource, business or error call.
 * Design event ids are colon-joined parts, so room id 2 at level 4 gives
 * RoomUpgradeRealTime:Room2:4. Prestige upgrades also move the player between the two custom
 * dimensions, whose first-run values AppFirstTimeRunInit sets. Apart from its lazily created
 * singleton, the class keeps no state.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System.Linq;

public class GameAnalyticsLogger : IAnalyticsLogger{


    /// <summary>
    /// Created on the first read of instance; the public constructor still allows other instances,
    /// which behave the same since the class holds no other state.
    /// </summary>
    private static GameAnalyticsLogger _instance;
	public GameAnalyticsLogger(){

	}
    public static GameAnalyticsLogger instance{
        get{
            if(_instance == null){
                _instance = new GameAnalyticsLogger();
            }
            return _instance;
        }
    }

    public void AppFirstTimeRunInit(){
        // Index 1 of the first list and index 0 of the second are the same values
        // UpdateCustomDimensions picks for prestige level 1.
        GameAnalytics.SetCustomDimension01(GameAnalytics.SettingsGA.CustomDimensions01[1]);
        GameAnalytics.SetCustomDimension02(GameAnalytics.SettingsGA.CustomDimensions02[0]);
    }

    public void LogPrestigeRoomUpgrade(PrestigeRoomState state){
        // Each prestige upgrade is reported twice as a progression, once with real seconds and
        // once with in-game time, both cut to int by the cast, so 12.9 becomes 12.
        GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, "PrestigeRealTime", state.level.ToString(), (int) state.RealTimeSinceLastRecordInSeconds());
        GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, "PrestigeInGameTime", state.level.ToString(), (int) state.RecordedInGameTime);

        string eventData = string.Join(":", new string[]{"PrestigeUpgradeRealTime", state.level.ToString()});
        // The design events carry the same two times as floats, without the truncation of the
        // progression calls.
        GameAnalytics.NewDesignEvent(eventData, state.RealTimeSinceLastRecordInSeconds());

        eventData = string.Join(":", new string[]{"PrestigeUpgradeInGameTime", state.level.ToString()});
        GameAnalytics.NewDesignEvent(eventData, state.RecordedInGameTime);

        // A negative in-game time is still sent above; this only adds a debug-severity error event
        // beside it.
        if(state.RecordedInGameTime < 0f)
        {
            GameAnalytics.NewErrorEvent(GA_Error.GAErrorSeverity.GAErrorSeverityDebug, "PrestigeUpgradeInGameTime less than zero: " + state.RecordedInGameTime);
        }

        // The dimensions are switched only after this upgrade's events have been sent.
        UpdateCustomDimensions(state.level);
    }

    public void LogPrestigeRoomUpgradeAvailabilityOnQuit(bool canUpgrade){
        GameAnalytics.NewDesignEvent("PrestigeAvailabilityOnQuit", canUpgrade ? 1f : 0f);
    }

    /// <summary>
    /// Below 15 the first dimension uses CustomDimensions01[level] and the second resets to index
    /// 0. From 15 on, the first resets to index 0 and the second uses level - 15 + 1, so level 15
    /// gives index 1 and level 17 gives index 3. Both lists must be long enough for the levels
    /// reached.
    /// </summary>
    private void UpdateCustomDimensions(int prestigeRoomLevel){
        if(prestigeRoomLevel < 15)
        {
            GameAnalytics.SetCustomDimension01(GameAnalytics.SettingsGA.CustomDimensions01[prestigeRoomLevel]);
            GameAnalytics.SetCustomDimension02(GameAnalytics.SettingsGA.CustomDimensions02[0]);
        }
        else
        {
            GameAnalytics.SetCustomDimension01(GameAnalytics.SettingsGA.CustomDimensions01[0]);
            GameAnalytics.SetCustomDimension02(GameAnalytics.SettingsGA.CustomDimensions02[prestigeRoomLevel - 15 + 1]);
        }
    }

    /// <summary>
    /// Room ids get the Room prefix, so an event reads like RoomUpgradeInGameTime:Room3:7.
    /// </summary>
    public void LogRoomUpgrade(RoomState state){
        string id = "Room" + state.id.ToString();
        string eventData = string.Join(":", new string[]{"RoomUpgradeRealTime", id, state.level.ToString()});
        GameAnalytics.NewDesignEvent(eventData, state.RealTimeSinceLastRecordInSeconds());

        eventData = string.Join(":", new string[]{"RoomUpgradeInGameTime", id, state.level.ToString()});
        GameAnalytics.NewDesignEvent(eventData, state.RecordedInGameTime);
    }

    public void LogProjectCompletion(ProjectData currentProject)
    {
        string eventData = string.Join(":", new string[]{"ProjectCompletion", currentProject.id.ToString()});
        GameAnalytics.NewDesignEvent(eventData);
    }

    public void LogProjectFail(ProjectData currentProject)
    {
        string eventData = string.Join(":", new string[]{"ProjectFail", currentProject.id.ToString()});
        GameAnalytics.NewDesignEvent(eventData);
    }

    public void LogCharacterUpgrade(CharacterState state){
        // Uses the character's Name rather than a numeric id as the middle part.
        string eventData = string.Join(":", new string[]{"CharacterUpgradeRealTime", state.Name, state.level.ToString()});
        GameAnalytics.NewDesignEvent( eventData, state.RealTimeSinceLastRecordInSeconds());

        eventData = string.Join(":", new string[]{"CharacterUpgradeInGameTime", state.Name, state.level.ToString()});
        GameAnalytics.NewDesignEvent(eventData, state.RecordedInGameTime);
    }
        
        
    public void LogTokenModification(
        AnalyticsTypes.FlowType flowType, 
        AnalyticsTypes.ModificationContext context, 
        AnalyticsTypes.ResourceItemID itemID, 
        int amount){

        // Always recorded in the Token currency; the flow type goes through the
        // ToGameAnalyticsFlowType extension, and context and item id are sent by enum name.
        GameAnalytics.NewResourceEvent(
            flowType.ToGameAnalyticsFlowType(), 
            AnalyticsTypes.CurrencyType.Token.ToString(), 
            amount, 
            context.ToString(), 
            itemID.ToString());
    }

    public void LogGambling(GamblingTierData.Tier tier, GamblingTierData.RewardType rewardType){
        string eventStr = string.Join(":", new string[]{"Gambling", tier.ToString()});
        GameAnalytics.NewDesignEvent(eventStr);        
    }

    public void LogTokenDeliveryMissed(string name){
        string eventStr = "TokenDeliveryMissed:" + name;
        GameAnalytics.NewDesignEvent(eventStr);                
    }

    public void LogWatchedFullIntro(){
        string eventStr = "WatchedFullIntro";
        GameAnalytics.NewDesignEvent(eventStr);                
    }

    public void LogTemporaryBoostStarted(TemporaryBoostState state){
        string eventStr = string.Join(":", new string[]{
                "TemporaryBoostStarted", 
                state.GetDisplayName(),
                state.Percentage.ToString()});
        GameAnalytics.NewDesignEvent(eventStr);                
    }

    public void LogPurchase(string currency, int amount, string itemType, string itemId, string cartType, string receipt = "", string signature = ""){
        // Passes the purchase data unchanged to the Google Play business event; receipt and
        // signature default to empty strings when the caller has none.
        GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
    }
        
    public void LogError(AnalyticsTypes.ErrorSeverity severity, string msg){
        GameAnalytics.NewErrorEvent(severity.ToGameAnalyticsErrorSeverity(), msg);
    }

    public void LogTutorialStepCompletion(TutorialState state)
    {
        string eventStr = "TutorialStepCompletion:" + state.currentStep.ToString();
        GameAnalytics.NewDesignEvent(eventStr);
    }

    public void LogWatchedVideoAd(){
        string eventStr = "WatchedVideoAd";
        GameAnalytics.NewDesignEvent(eventStr);
    }

    public void LogAutoZoomDisabled(){
        string eventStr = "AutoZoomDisabled";
        GameAnalytics.NewDesignEvent(eventStr);
    }

    public void LogAchievementCompletion(AchievementState state)
    {
        // Includes the achievement level, so each level of the same achievement gets its own event
        // id.
        string eventStr = string.Join(":", new string[]{
                "AchievementCompletion", 
                state.Name.ToString(),
                state.Level.ToString()});
        GameAnalytics.NewDesignEvent(eventStr);
    }

    public void LogMusicTurnedOff(){
        string eventStr = "MusicTurnedOff";
        GameAnalytics.NewDesignEvent(eventStr);
    }

    public void LogSFXTurnedOff(){
        string eventStr = "SFXTurnedOff";
        GameAnalytics.NewDesignEvent(eventStr);
    }
        
    public void LogIAPMenuOpened(){
        string eventStr = "IAPMenuOpened";
        GameAnalytics.NewDesignEvent(eventStr);
    }
            
    public void LogSpecialOfferMenuOpened(){
        string eventStr = "SpecialOfferMenuOpened";
        GameAnalytics.NewDesignEvent(eventStr);
    }
}
