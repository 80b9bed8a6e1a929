/*
 * Declares the game's own analytics enums and extension methods that map three of them onto the
 * GameAnalytics SDK's enums. Each mapping handles every declared member by name. Any other value,
 * such as one cast from an integer outside the declared range, sends an error event to
 * GameAnalytics and returns a fixed fallback, so the caller still gets a usable value.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class AnalyticsTypes {
    public enum FlowType { Source, Sink, };
    /// <summary>
    /// Numbering starts at 1, so the members are 1 to 5; a value of 0, the default of an unset
    /// field, matches no member and falls to the default branch of ToGameAnalyticsErrorSeverity.
    /// </summary>
    public enum ErrorSeverity { Debug = 1, Info, Warning, Error, Critical };
    public enum ResourceItemID { Gift, VideoAd, Gambling1, Gambling2, Gambling3, InApp, Achievement };
    public enum CurrencyType { Token, Coin };

    //    Start – Compiles the same as Complete.
    //Complete - The player has successfully completed a progression
    //Fail - The player has failed a progression
    public enum ProgressionStatus { Start = 1, Complete, Fail };


    /// <summary>
    /// None is 0, so an unset context field reads as None rather than as any real source of the
    /// change.
    /// </summary>
    public enum ModificationContext {
        None,
        TokenDelivery, Purchase,GamblingReward,
        Achievement
    }
}

public static class AnalyticsTypesGAExtension {
    /// <summary>
    /// Start is 1, so a default ProgressionStatus of 0 lands in the default branch:
    /// (ProgressionStatus)0 sends an error event and returns GAProgressionStatusFail.
    /// </summary>
    public static GA_Progression.GAProgressionStatus ToGameAnalyticsProgression(this AnalyticsTypes.ProgressionStatus status) {
        switch (status) {
            case AnalyticsTypes.ProgressionStatus.Start:
                return GA_Progression.GAProgressionStatus.GAProgressionStatusStart;
            case AnalyticsTypes.ProgressionStatus.Complete:
                return GA_Progression.GAProgressionStatus.GAProgressionStatusComplete;
            case AnalyticsTypes.ProgressionStatus.Fail:
                return GA_Progression.GAProgressionStatus.GAProgressionStatusFail;
            default:
                GameAnalytics.NewErrorEvent(GA_Error.GAErrorSeverity.GAErrorSeverityError, "Invalid  AnalyticsTypes.ProgressionStatus: " + status);
                // These need to return something, we will just fail for kicks
                return GA_Progression.GAProgressionStatus.GAProgressionStatusFail;
        }
    }

    /// <summary>
    /// FlowType starts at 0 with Source, so a default value maps to Source; only out-of-range casts
    /// such as (FlowType)2 reach the fallback, which returns Sink after the error event.
    /// </summary>
    public static GA_Resource.GAResourceFlowType ToGameAnalyticsFlowType(this AnalyticsTypes.FlowType flowType) {
        switch (flowType) {
            case AnalyticsTypes.FlowType.Sink:
                return GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink;
            case AnalyticsTypes.FlowType.Source:
                return GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource;
            default:
                GameAnalytics.NewErrorEvent(GA_Error.GAErrorSeverity.GAErrorSeverityError, "Invalid  AnalyticsTypes.FlowType " + flowType.ToString());
                // These need to return something
                return GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink;
        }
    }

    /// <summary>
    /// For example, (ErrorSeverity)0 sends an error event naming the value and then returns
    /// GAErrorSeverityError.
    /// </summary>
    public static GA_Error.GAErrorSeverity ToGameAnalyticsErrorSeverity(this AnalyticsTypes.ErrorSeverity severity) {
        switch (severity) {
            case AnalyticsTypes.ErrorSeverity.Debug:
                return GA_Error.GAErrorSeverity.GAErrorSeverityDebug;
            case AnalyticsTypes.ErrorSeverity.Info:
                return GA_Error.GAErrorSeverity.GAErrorSeverityInfo;
            case AnalyticsTypes.ErrorSeverity.Warning:
                return GA_Error.GAErrorSeverity.GAErrorSeverityWarning;
            case AnalyticsTypes.ErrorSeverity.Error:
                return GA_Error.GAErrorSeverity.GAErrorSeverityError;
            case AnalyticsTypes.ErrorSeverity.Critical:
                return GA_Error.GAErrorSeverity.GAErrorSeverityCritical;
            default:
                GameAnalytics.NewErrorEvent(GA_Error.GAErrorSeverity.GAErrorSeverityError, "Invalid  AnalyticsTypes.ErrorSeverity" + severity.ToString());
                // These need to return something
                return GA_Error.GAErrorSeverity.GAErrorSeverityError;
        }
    }
}
