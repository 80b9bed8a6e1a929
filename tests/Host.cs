using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>Runs the built host in its own process with a script of commands, and returns what it printed.</summary>
public static class Host
{
	static readonly string Dll = Path.Combine(AppContext.BaseDirectory.Replace(
		Path.Combine("tests", "bin"), Path.Combine("host", "bin")), "Host.dll");

	public static string NewSave() { return Directory.CreateTempSubdirectory("save").FullName; }

	/// <summary>A new game with the tutorial's first steps skipped, a second apart (12 skip it all), then the commands.</summary>
	public static string[] Skipped(int steps, params string[] then) { return new[] { "wait 3" }.Concat(Skips(steps)).Concat(then).ToArray(); }

	public static IEnumerable<string> Skips(int steps) { return Enumerable.Repeat(new[] { "click SkipButton", "wait 1" }, steps).SelectMany(s => s); }

	public static string[] Times(int count, string command) { return Enumerable.Repeat(command, count).ToArray(); }

	/// <summary>What each `screen` printed, in order.</summary>
	public static string[] Screens(string output)
	{
		return output.Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
	}

	/// <summary>The number that a screen shows for the path.</summary>
	public static int Number(string screen, string path)
	{
		return int.Parse(Regex.Match(screen, Regex.Escape(path) + ": (\\d+)").Groups[1].Value);
	}

	public static string Play(string save, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Dll, "--save", save })
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
		};
		using Process process = Process.Start(start);
		var error = process.StandardError.ReadToEndAsync();
		process.StandardInput.Write(string.Join("\n", commands) + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output + error.Result;
	}
}
