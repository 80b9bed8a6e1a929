/*
 * Routes game events to an analytics backend through static methods, so callers need no reference
 * to the component. Start copies the inspector toggles into static flags. The backend path turns
 * on only when useGameAnalytics is checked and gameAnalyticsGO is assigned, and Start also
 * activates that object. Every Log method then forwards its arguments unchanged to the same-named
 * method on GameAnalyticsLogger.instance when that flag is set. Separately, it passes a fixed
 * label to DebugLog when debug logging is on. Calls made before Start runs see the flags' initial
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

// Class to encapsulate analytics event calls to various SDKs.
public class AnalyticsManager : MonoBehaviour {
    /// <summary>
    /// Starts true, so calls made before Start takes the DebugLog branch; Start then overwrites it
    /// with debugLogEvents.
    /// </summary>
    private static bool isDebugLoggingEnabled = true;
    private static string debugTag = "==Analytics: ";

    /// <summary>
    /// Start activates this object only when useGameAnalytics is also checked; if it is left
    /// unassigned, the backend path stays off even with the toggle checked.
    /// </summary>
    public GameObject gameAnalyticsGO;
    
    // controls toggle
	public bool useGameAnalytics;
	/// <summary>
	/// Read once in Start and copied into the static isDebugLoggingEnabled, so changing it later in
	/// the inspector has no effect on logging.
	/// </summary>
	public bool debugLogEvents;
    
    // flags so we do not need to test for each one each call
    private static bool isGameAnalyticsEnabled;

    /// <summary>
    /// Cached by the instance getter; the Log methods are static and do not go through it.
    /// </summary>
    private static AnalyticsManager _instance;

    /// <summary>
    /// Searches with FindObjectOfType on first access and caches the result. Unity's null check
    /// also treats a destroyed component as null, so a later access searches again. Returns null
    /// when the scene has no AnalyticsManager.
    /// </summary>
    public static AnalyticsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AnalyticsManager>();
            }
            return _instance;
        }
    }

    private void Start()
    {
        // Both conditions are required. The flag is static and nothing here sets it back to false,
        // so once set it stays on for the rest of the session, even if another instance with the
        // toggle off runs Start later.
        if (useGameAnalytics && gameAnalyticsGO)
        {
            gameAnalyticsGO.SetActive(true);
            isGameAnalyticsEnabled = true;
        }
		isDebugLoggingEnabled = debugLogEvents;
    }

    private static void DebugLog(string message)
    {
    }

    /// <summary>
    /// Every Log method below follows this shape: the backend call and the debug label are checked
    /// independently, so both, one or neither may run for a given call.
    /// </summary>
    public static void AppFirstTimeRunInit()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.AppFirstTimeRunInit();
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("AppFirstTimeRunInit().");
        }
    }

    #region Room
    /// <summary>
    /// The debug label is a fixed string for each method, so it never includes the state or any
    /// other argument passed in.
    /// </summary>
    public static void LogPrestigeRoomUpgrade(PrestigeRoomState state)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogPrestigeRoomUpgrade(state);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogPrestigeRoomUpgrade. ");
        }
    }
    #endregion

    #region On Quit Room
    public static void LogPrestigeRoomUpgradeAvailabilityOnQuit(bool canUpgrade)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogPrestigeRoomUpgradeAvailabilityOnQuit(canUpgrade);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogPrestigeRoomUpgradeAvailabilityOnQuit. ");
        }
    }
    #endregion

    public static void LogRoomUpgrade(RoomState state)
	{
		if (isGameAnalyticsEnabled)
		{
			GameAnalyticsLogger.instance.LogRoomUpgrade (state);
		}

		if (isDebugLoggingEnabled)
		{
			DebugLog ("LogRoomUpgrade. ");
		}
	}

#region Project
public static void LogProjectCompletion(ProjectData currentProject)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogProjectCompletion(currentProject);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogProjectCompletion. ");
        }
    }

    public static void LogProjectFail(ProjectData currentProject)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogProjectFail(currentProject);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogProjectFail. ");
        }
    }
#endregion

#region Character
public static void LogCharacterUpgrade(CharacterState state)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogCharacterUpgrade(state);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogCharacterUpgrade. ");
        }
    }
    #endregion

    #region Token
    /// <summary>
    /// Forwards all four values as given; nothing here checks the sign of amount or whether itemID
    /// fits the chosen context.
    /// </summary>
    public static void LogTokenModification(AnalyticsTypes.FlowType flowType, AnalyticsTypes.ModificationContext context, AnalyticsTypes.ResourceItemID itemID, int amount)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogTokenModification(flowType, context, itemID, amount);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogTokenModification. ");
        }
    }
    #endregion

    #region Gambling
    public static void LogGambling(GamblingTierData.Tier rewardTier, GamblingTierData.RewardType rewardType)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogGambling(rewardTier, rewardType);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogGambling. ");
        }
    }
    #endregion

    #region In App Purchase
	public static void LogTokenDeliveryMissed(string name)
	{
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogTokenDeliveryMissed(name);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogTokenDeliveryMissed. ");
        }
	}
    #endregion

    #region Tutorial

    public static void LogWatchedFullIntro()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogWatchedFullIntro();
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogWatchedFullIntro. ");
        }
    }

    #endregion

    #region Temporary Boost
    public static void LogTemporaryBoostStarted(TemporaryBoostState state)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogTemporaryBoostStarted(state);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogTemporaryBoostStarted. ");
        }
    }
    #endregion

    #region IAP
    /// <summary>
    /// receipt and signature default to empty strings and are forwarded as given, so callers
    /// without receipt data can leave them out.
    /// </summary>
    public static void LogPurchase(string currency, int amount, string itemType, string itemId, string cartType, string receipt="", string signature = "")
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogPurchase(currency, amount, itemType, itemId, cartType, receipt, signature);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogPurchase. ");
        }
    }
    #endregion

    #region Error
    /// <summary>
    /// severity is passed on in the game's own enum; this method does no conversion to the SDK's
    /// severity type.
    /// </summary>
    public static void LogError(AnalyticsTypes.ErrorSeverity severity, string msg)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogError(severity, msg);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogError. ");
        }
    }
    #endregion

    #region Tutorial

    public static void LogTutorialStepCompletion(TutorialState state)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogTutorialStepCompletion(state);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogTutorialStepCompletion. ");
        }
    }
    #endregion

    #region Video Ads
    /// <summary>
    /// Takes no arguments, so the backend receives only that the event happened, not which zone or
    /// result produced it.
    /// </summary>
    public static void LogWatchedVideoAd()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogWatchedVideoAd();
        }
        if (isDebugLoggingEnabled)
        {
            DebugLog("LogWatchedVideoAd. ");
        }
    }
    #endregion

 #region Engagement
    #region Auto Zoom

    public static void LogAutoZoomDisabled()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogAutoZoomDisabled();
        }
        if (isDebugLoggingEnabled)
        {
            DebugLog("LogAutoZoomDisabled. ");
        }
    }
    #endregion

    #region Achievement
    public static void LogAchievementCompletion(AchievementState state)
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogAchievementCompletion(state);
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogAchievementCompletion. ");
        }
    }

    #endregion

    #region Options Menu - Sound
    public static void LogMusicTurnedOff()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogMusicTurnedOff();
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogMusicTurnedOff. ");
        }
    }

    public static void LogSFXTurnedOff()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogSFXTurnedOff();
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogSFXTurnedOff. ");
        }
    }
    #endregion

    #region Option Menu - IAP
    public static void LogIAPMenuOpened()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogIAPMenuOpened();
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogIAPMenuOpened. ");
        }
    }
    #endregion

    #region Special Offer
    /// <summary>
    /// Like the other menu and option events here, this carries no arguments and differs from its
    /// neighbours only in the backend method it calls.
    /// </summary>
    public static void LogSpecialOfferMenuOpened()
    {
        if (isGameAnalyticsEnabled)
        {
            GameAnalyticsLogger.instance.LogSpecialOfferMenuOpened();
        }

        if (isDebugLoggingEnabled)
        {
            DebugLog("LogSpecialOfferMenuOpened. ");
        }
    }
    #endregion
    #endregion
}
