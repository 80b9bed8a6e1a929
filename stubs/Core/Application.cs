// Stand-in for the Unity engine's Application, SystemInfo, Handheld and Resources.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Set by the host (each run can have its own save).</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-persistent");
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>The game is built for Android; a test may set another platform.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		/// <summary>Loads at the end of the current frame (at once when called outside a frame).</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }

		/// <summary>Recorded in Engine.QuitRequested, which ends the host's frame loop.</summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			Engine.OpenedUrls.Add(url);
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class SystemInfo
	{
		/// <summary>Stable for a machine and persistentDataPath: so one save folder is one device.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		public static string deviceModel { get { return "StandIn Phone"; } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		/// <summary>Returns at once, as if the movie had played to its end.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
	}

	public sealed class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
	}

	/// <summary>The stand-in has no Resources folder: nothing is found.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return null; }
	}
}
