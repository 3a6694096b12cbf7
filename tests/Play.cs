using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the start command, `Example M` or `Example T` with its words, types the commands
/// and gives back what it printed.</summary>
public static class Play
{
	public static string Run(string args, params string[] commands) => RunWith(null, args, commands);

	/// <summary>With the game server stand-in's current version set to serverVersion.</summary>
	public static string RunWith(string serverVersion, string args, params string[] commands) => RunIn("C.UTF-8", serverVersion, args, commands);

	/// <summary>On a device whose locale is locale.</summary>
	public static string RunIn(string locale, string serverVersion, string args, params string[] commands)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll") + " " + args)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
			WorkingDirectory = System.AppContext.BaseDirectory
		};
		if (serverVersion != null) start.Environment["GAME_SERVER_VERSION"] = serverVersion;
		start.Environment["LC_ALL"] = locale;
		using Process p = Process.Start(start);
		foreach (string c in commands.Append("quit")) p.StandardInput.WriteLine(c);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	/// <summary>What was printed after the last line that starts with the command given.</summary>
	public static string After(this string output, string command)
	{
		int at = output.LastIndexOf("> " + command);
		return at < 0 ? "" : output.Substring(at);
	}
}
