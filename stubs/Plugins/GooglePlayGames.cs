// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): behaves as the local
// Social platform; sign-in succeeds, and every achievement is an incremental one of TotalSteps steps kept in memory.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		const int TotalSteps = 100;
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

		/// <summary>Creates the instance once; later calls keep it (and its signed-in user and progress).</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			if (instance == null) instance = new PlayGamesPlatform();
		}

		public static void Activate()
		{
			Social.Active = Instance;
		}

		public Achievement GetAchievement(string id)
		{
			progress.TryGetValue(id, out double done);
			return new Achievement { CurrentSteps = (int)Math.Round(done / 100 * TotalSteps), TotalSteps = TotalSteps };
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			int current = Math.Min(TotalSteps, GetAchievement(id).CurrentSteps + steps);
			progress[id] = 100.0 * current / TotalSteps;
			if (DebugLogEnabled) Console.WriteLine("[PlayGames] achievement " + id + ": " + current + "/" + TotalSteps);
			callback?.Invoke(true);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}

	public class Achievement
	{
		public int CurrentSteps;
		public int TotalSteps;
	}
}
