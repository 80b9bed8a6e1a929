// Stand-in for the AdColony plug-in: a configured zone has a video available and ShowVideoAd reports it
// watched at once through OnVideoFinished; tests may set videoAvailable and nextVideoShown.
using System;
using System.Linq;

public enum ADCVideoZoneType { }

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);
	public static VideoFinishedDelegate OnVideoFinished;

	/// <summary>Test setting: whether configured zones have a video (default true).</summary>
	public static bool videoAvailable = true;
	/// <summary>Test setting: whether the next video is watched to the end (default true).</summary>
	public static bool nextVideoShown = true;

	static string[] zones = new string[0];

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones = zoneIds;
	}

	public static bool IsVideoAvailable(string zoneId) => videoAvailable && zones.Contains(zoneId);

	public static void ShowVideoAd(string zoneId)
	{
		Console.WriteLine("[AdColony] video " + zoneId + ": " + (nextVideoShown ? "shown" : "not shown"));
		OnVideoFinished?.Invoke(nextVideoShown);
	}
}
