// Stand-in for the Unity engine's Debug: the log on standard output; warnings, errors and exceptions are prefixed WARNING:, ERROR:, EXCEPTION:.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("EXCEPTION: " + exception); }
	}
}
