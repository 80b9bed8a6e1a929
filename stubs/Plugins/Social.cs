// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): a local platform whose
// user signs in at once and which keeps leaderboard scores and achievement progress in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	public interface IScore
	{
		long value { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}

	/// <summary>
	/// The local platform. Achievement progress is kept as percentCompleted, from 0 to 100, as Unity's
	/// Social API and Play Games give it.
	/// </summary>
	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		protected readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		protected readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public ILocalUser localUser => user;

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Console.WriteLine("[Social] score " + board + ": " + score);
			callback?.Invoke(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(progress.Select(kv => (IAchievement)new Achievement(kv.Key, kv.Value)).ToArray());
		}

		public ILeaderboard CreateLeaderboard() => new Leaderboard(this);

		internal long ScoreOf(string board) => board != null && scores.TryGetValue(board, out long s) ? s : 0;

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[Social] achievements:" + string.Concat(progress.Select(kv => " " + kv.Key + "=" + kv.Value.ToString("0.##"))));
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[Social] leaderboards:" + string.Concat(scores.Select(kv => " " + kv.Key + "=" + kv.Value)));
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback?.Invoke(true);
		}
	}

	public class Achievement : IAchievement
	{
		public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
		public string id { get; }
		public double percentCompleted { get; }
	}

	public class Score : IScore
	{
		public Score(long value) { this.value = value; }
		public long value { get; }
	}

	/// <summary>
	/// A leaderboard of the local platform; LoadScores reads the local user's kept score. A failed load
	/// (a test's own call sets loadsFail, as when offline) answers false and leaves localUserScore null.
	/// </summary>
	public class Leaderboard : ILeaderboard
	{
		public static bool loadsFail;
		readonly Local platform;
		public Leaderboard(Local platform) { this.platform = platform; }
		public string id { get; set; }
		public IScore localUserScore { get; private set; }

		public void LoadScores(Action<bool> callback)
		{
			if (!loadsFail) localUserScore = new Score(platform.ScoreOf(id));
			callback?.Invoke(!loadsFail);
		}
	}
}
