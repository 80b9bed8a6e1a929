// Stand-in for the GameAnalytics plug-in (GameAnalyticsSDK): each event is printed as one line and kept in
// GameAnalytics.events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameAnalyticsSDK
{
	public class GA_Progression
	{
		public enum GAProgressionStatus { GAProgressionStatusStart, GAProgressionStatusComplete, GAProgressionStatusFail }
	}

	public class GA_Resource
	{
		public enum GAResourceFlowType { GAResourceFlowTypeSource, GAResourceFlowTypeSink }
	}

	public class GA_Error
	{
		public enum GAErrorSeverity { GAErrorSeverityDebug, GAErrorSeverityInfo, GAErrorSeverityWarning, GAErrorSeverityError, GAErrorSeverityCritical }
	}

	public static class GameAnalytics
	{
		/// <summary>The settings asset's custom dimension values: slot i of each list is named after its index.</summary>
		public class Settings
		{
			public List<string> CustomDimensions01 = Enumerable.Range(0, 32).Select(i => "01_" + i).ToList();
			public List<string> CustomDimensions02 = Enumerable.Range(0, 32).Select(i => "02_" + i).ToList();
		}

		public static readonly Settings SettingsGA = new Settings();
		/// <summary>Every event sent, as printed.</summary>
		public static readonly List<string> events = new List<string>();

		/// <summary>
		/// Events are only kept in the list and printed; unlike the SDK, nothing is queued or sent
		/// to the GameAnalytics servers.
		/// </summary>
		static void Record(string line)
		{
			lock (events) events.Add(line);
			Console.WriteLine("[GameAnalytics] " + line);
		}

		static string Num(float value) => value.ToString(CultureInfo.InvariantCulture);

		public static void SetCustomDimension01(string value) => Record("dimension01: " + value);
		public static void SetCustomDimension02(string value) => Record("dimension02: " + value);

		public static void NewDesignEvent(string eventName) => Record("design: " + eventName);
		public static void NewDesignEvent(string eventName, float value) => Record("design: " + eventName + " = " + Num(value));

		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus status, string progression01, string progression02, int score)
			=> Record("progression: " + status + " " + progression01 + ":" + progression02 + " = " + score);

		public static void NewResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
			=> Record("resource: " + flowType + " " + currency + " " + Num(amount) + " " + itemType + ":" + itemId);

		/// <summary>
		/// The receipt and signature are dropped from the record, whereas the SDK passes them on
		/// for purchase validation.
		/// </summary>
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
			=> Record("business: " + currency + " " + amount + " " + itemType + ":" + itemId + " " + cartType);

		public static void NewErrorEvent(GA_Error.GAErrorSeverity severity, string message) => Record("error: " + severity + " " + message);
	}
}
