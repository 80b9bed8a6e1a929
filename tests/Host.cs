using System.Diagnostics;
using System.IO;

/// <summary>Runs the built host in its own process with a script of commands, and returns what it printed.</summary>
public static class Host
{
	static readonly string Dll = Path.Combine(AppContext.BaseDirectory.Replace(
		Path.Combine("tests", "bin"), Path.Combine("host", "bin")), "Host.dll");

	public static string NewSave() { return Directory.CreateTempSubdirectory("save").FullName; }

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
