using System.Collections.Generic;
using System.Linq;
using Xunit;
using static HostRun;

/// <summary>The menu jobs, each played through the host from a fresh start.</summary>
public class MenuTests
{
	static int Count(string output, string line)
	{
		return output.Split('\n').Count(l => l.TrimEnd('\r') == line);
	}

	[Fact]
	public void StartOpensEveryMenuAndBackWithOneMusicPlayer()
	{
		Dictionary<string, string> prefs;
		string output = Play("show\ntap Strat\njump 3\ntap Start\nshow\ntap Tasks\ntap Back\ntap Options\ntap Back\ntap Co-workers\ntap Back\n"
			+ "tap Leave Office\ntap Back\ntap Title\nshow\n", "", out prefs);
		List<string[]> screens = Screens(output);
		Assert.Equal(new[] { "error: nothing to press called Strat", "error: unknown command: jump 3" }, output.Split('\n').Where(l => l.StartsWith("error:")));
		Assert.Contains("[Start]", screens[0]);
		Assert.Equal(new[] { "Header: Main Menu", "[Tasks]", "[Options]", "[Co-workers]", "[Leave Office]", "[Title]" }, screens[1]);
		Assert.Contains("[Start]", screens[2]);
		Assert.Equal("100", prefs["_Music_"]);
		Assert.Equal("1", prefs["_Sound_"]);
		Assert.Equal("1", prefs["_NotFirstRun_"]);
		Assert.Equal(1, Count(output, "sound: Menu volume 1.00"));
		Assert.Equal(1, output.Split('\n').Count(l => l.StartsWith("ad: interstitial") && l.TrimEnd().EndsWith("loaded")));
		Assert.Equal(1, output.Split('\n').Count(l => l.StartsWith("ad: interstitial") && l.TrimEnd().EndsWith("shown")));
	}

	[Fact]
	public void TaskListOpensOnlyTaskOneAndLoadsItsLevel()
	{
		string output = Play("tap Start\ntap Tasks\nshow\ntap Task II\nwait 0.5\nshow\ntap Close\nwait 1\nshow\n"
			+ "drag Back 7 4.9\nshow\ndrag Header -6.5 -4.9\ntap Task I\nwait 2\nshow\n");
		List<string[]> screens = Screens(output);
		Assert.Contains("[Task I]", screens[0]);
		Assert.Contains("[Task VII locked]", screens[0]);
		Assert.Contains("Message: This task is not open yet!", screens[1]);
		Assert.DoesNotContain("[OK]", screens[1]);
		Assert.DoesNotContain("Message: This task is not open yet!", screens[2]);
		Assert.Contains("[Task XV locked]", screens[3]);
		Assert.DoesNotContain(screens[3], l => l.Contains("Infinite Shift"));
		Assert.Contains("Title: Level I", screens[4]);
		Assert.Contains("Task Title: Baby Steps", screens[4]);

		string[] older = Screens(Play("tap Start\ntap Tasks\nshow\n", "TASK_COMPLETE=1,1,\nTASK_OPEN=1,1,1,\nTASK_SCORE=250,300,\nTASK_SECS=90,80,\n"))[0];
		Assert.Contains("[Task III]", older);
		Assert.Contains("[Task IV locked]", older);
	}

	[Fact]
	public void OptionsChangeMusicAndSoundAndShowCreditsAndKeepThem()
	{
		Dictionary<string, string> prefs;
		string output = Play("tap Start\ntap Options\ndrag Music -1.5 2\ntap Sound\nshow\ntap Back\ntap Options\n"
			+ "tap Credits\ntap Credits Line 1\nwait 2\nshow\ntap Close\nshow\n", "", out prefs);
		List<string[]> screens = Screens(output);
		Assert.Equal("25", prefs["_Music_"]);
		Assert.Equal("0", prefs["_Sound_"]);
		Assert.Contains("Music volume: 0.25", output);
		Assert.Contains("[Music 0.25]", screens[0]);
		Assert.Contains("[Sound off]", screens[0]);
		Assert.DoesNotContain("sound: Click", output.Substring(output.IndexOf("Sound: False")));
		Assert.Contains("Credits Line 4: Music: the office team", screens[1]);
		Assert.DoesNotContain(screens[2], l => l.StartsWith("Credits Line"));

		string restarted = Play("tap Start\ntap Options\nshow\n", string.Join("\n", prefs.Select(p => p.Key + "=" + p.Value)));
		Assert.Contains("sound: Menu volume 0.25", restarted);
		Assert.Contains("[Music 0.25]", Screens(restarted)[0]);
		Assert.Contains("[Sound off]", Screens(restarted)[0]);
	}

	[Fact]
	public void CoWorkersShowEachLevelsLeaderboard()
	{
		string output = Play("tap Start\ntap Co-workers\nshow\ntap Task III\nwait 1\nshow\ntap Close\nwait 1\nshow\n");
		List<string[]> screens = Screens(output);
		Assert.Contains("[Task I]", screens[0]);
		Assert.Contains("[Task VII locked]", screens[0]);
		Assert.Contains("Title: Level III", screens[1]);
		Assert.DoesNotContain(screens[1], l => l.StartsWith("Score:"));
		Assert.DoesNotContain("Title: Level III", screens[2]);
	}

	[Fact]
	public void LeaveOfficeQuitsAndBackReturns()
	{
		string output = Play("tap Start\ntap Leave Office\nshow\ntap Back\nshow\ntap Leave Office\ntap Leave\nshow\n");
		List<string[]> screens = Screens(output);
		Assert.Equal(2, screens.Count);
		Assert.Contains("[Leave]", screens[0]);
		Assert.Contains("Header: Main Menu", screens[1]);
	}
}
