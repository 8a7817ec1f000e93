using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Plays command scripts through the built host, as a user types them, with a fresh prefs file.</summary>
static class HostRun
{
	public const string StartTaskI = "tap Start\ntap Tasks\ntap Task I\nwait 2\n";
	/// <summary>Hades' three lines, then the three tutorials of Task I.</summary>
	public const string PassIntro = "tap Next\ntap Next\ntap Next\ntap Next\ntap Next\ntap Next\nwait 2\n";

	/// <summary>Buys a room from the room menu and drops it at x,y.</summary>
	public static string Place(string room, double x, double y)
	{
		return "tap Rooms\nwait 2\ndrag " + room + " 0 0\nwait 1.5\ndrag " + room + " " + x + " " + y + "\n";
	}

	/// <summary>The world y at which a room stands on floor 1..5.</summary>
	public static double Floor(int index)
	{
		return -4.2 + 1.45 * index - 0.2;
	}

	public static string Play(string commands, string prefs, out Dictionary<string, string> prefsAfter)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, prefs);
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = Path.GetTempPath(),
		};
		start.Environment["PLAYERPREFS"] = file;
		using(Process host = Process.Start(start))
		{
			host.ErrorDataReceived += (s, e) => { };
			host.BeginErrorReadLine();
			host.StandardInput.Write(commands);
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			prefsAfter = File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));
			File.Delete(file);
			return output;
		}
	}

	public static string Play(string commands, string prefs = "")
	{
		Dictionary<string, string> unused;
		return Play(commands, prefs, out unused);
	}

	/// <summary>The lines of each `show`, in order.</summary>
	public static List<string[]> Screens(string output)
	{
		List<string[]> screens = new List<string[]>();
		string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		for(int i = 0; i < lines.Length; i++)
		{
			if(lines[i] != "--- screen") continue;
			int end = Array.IndexOf(lines, "---", i);
			screens.Add(lines.Skip(i + 1).Take(end - i - 1).ToArray());
			i = end;
		}
		return screens;
	}
}
