// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): once initialized an ad is ready and Show
// answers at once with nextResult; tests may set ready and nextResult.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public enum DebugLevel { }

		/// <summary>Test setting: whether an ad is ready to show (default true).</summary>
		public static bool ready = true;
		/// <summary>Test setting: what the next ad shown reports (default Finished).</summary>
		public static ShowResult nextResult = ShowResult.Finished;

		public static DebugLevel debugLevel;
		public static bool isSupported => true;
		static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady(string zoneId) => initialized && ready;

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[UnityAds] ad " + zoneId + ": " + nextResult);
			options?.resultCallback?.Invoke(nextResult);
		}
	}
}
