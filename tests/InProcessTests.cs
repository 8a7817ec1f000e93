using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>Jobs and rules that a test reaches only by calling the game's own code in this process: the
/// engine is one per process, so these run one at a time.</summary>
[Collection("engine")]
public class InProcessTests
{
	static readonly string prefsFile = Path.GetTempFileName();

	static InProcessTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
	}

	static string Capture(Action play)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			play();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void LastFreeTaskHidesNextOnceTheScoreIsPosted()
	{
		Capture(() =>
		{
			Program.Run(new StringReader(""));
			GkGameController.loadedLevelID = 15;
			Application.LoadLevel(6);
			Engine.Step();
			Engine.Step();
			GkGameController.instance.MakeMeWinner();
			for(int i = 0; i < 5; i++) Engine.Step();
		});
		GkGameController game = GkGameController.instance;
		Assert.True(game.goWinNext.activeSelf);
		Assert.False(game.goButtonNext.activeSelf);
		Assert.True(game.goButtonRetry.activeSelf);
	}

	[Fact]
	public void PaidInfiniteShiftEndsWithItsScoreOnQuit()
	{
		GkMenu.bPaidVersion = true;
		string output;
		try
		{
			output = Capture(() => Program.Run(new StringReader("tap Start\ntap Tasks\nshow\ntap Infinite Shift\nwait 2\nshow\n"
				+ "tap Next\ntap Next\ntap Next\nwait 70\ntap Quit\nwait 0.5\ntap Yes\nwait 2\nshow\n")));
		}
		finally
		{
			GkMenu.bPaidVersion = false;
		}
		List<string[]> s = HostRun.Screens(output);
		Assert.True(Array.IndexOf(s[0], "[Infinite Shift]") >= 0 && Array.IndexOf(s[0], "[Infinite Shift]") < Array.IndexOf(s[0], "[Task I]"));
		Assert.Contains("Title: Infinite Shift", s[1]);
		Assert.DoesNotContain(s[1], l => l.StartsWith("Points Needed"));
		Assert.Contains("Result: Task Complete!", s[2]);
		Assert.Contains(s[2], l => l.StartsWith("Score: ") && int.Parse(l.Substring(7)) > 0);
		Assert.DoesNotContain("[Next]", s[2]);
		Assert.Contains("[Retry]", s[2]);
		string[] music = output.Split('\n').Where(l => l.StartsWith("sound: Track")).ToArray();
		Assert.StartsWith("sound: Track 3", music[0]);
		Assert.StartsWith("sound: Track 4", music[1]);
	}

	[Fact]
	public void OccupiedRoomRefusesToBeDestroyed()
	{
		GkRoom room = null;
		Capture(() =>
		{
			Program.Run(new StringReader(HostRun.StartTaskI + HostRun.PassIntro + HostRun.Place("Heavenly Choir", 2.2, HostRun.Floor(1))));
			room = ((GkRoom[])UnityEngine.Object.FindObjectsOfType(typeof(GkRoom))).First(r => r.rtype == RoomType.HeavenlyChoir);
			for(int i = 0; i < 9000 && !room.SoulInside(); i++) Engine.Step();
			GkGameController.instance.ShowRoomDesc(room);
			GkGameController.instance.roomDesc.gameObject.SendMessage("DestroyConfirmed");
			Engine.Step();
		});
		Assert.True(room != null && room.SoulInside());
		Assert.Contains((MessageBox[])UnityEngine.Object.FindObjectsOfType(typeof(MessageBox)), box => box.textMessage.text == "Cannot destroy when a soul\nis inside the room!");
	}

	[Fact]
	public void RoomDroppedOnTheTopFloorStandsOnIt()
	{
		Capture(() => Program.Run(new StringReader(HostRun.StartTaskI + HostRun.PassIntro + HostRun.Place("Heavenly Choir", 2.2, HostRun.Floor(5)))));
		GkRoom room = ((GkRoom[])UnityEngine.Object.FindObjectsOfType(typeof(GkRoom))).First(r => r.rtype == RoomType.HeavenlyChoir);
		Assert.Equal("Floor 5", room.transform.parent.name);
	}

	[Fact]
	public void ProgressKeepsTheBestScoreOpensTheNextLevelAndReadsBack()
	{
		GkTaskData.taskCompleted.Clear();
		GkTaskData.taskOpen.Clear();
		GkTaskData.taskScore.Clear();
		GkTaskData.taskSecs.Clear();
		GkTaskData.SaveScore(3, 500, 90);
		GkTaskData.SaveScore(3, 200, 40);
		GkTaskData.MarkCompleted(3);
		GkTaskData.MarkOpen(4);

		Dictionary<string, string[]> saved = File.ReadAllLines(prefsFile).Where(l => l.StartsWith("TASK_"))
			.ToDictionary(l => l.Split('=')[0], l => l.Split('=')[1].Split(','));
		Assert.Equal("500", saved["TASK_SCORE"][2]);
		Assert.Equal("40", saved["TASK_SECS"][2]);
		Assert.Equal("1", saved["TASK_COMPLETE"][2]);
		Assert.Equal(new[] { "1", "0" }, new[] { saved["TASK_OPEN"][3], saved["TASK_OPEN"][4] });
		Assert.Equal(17, saved["TASK_OPEN"].Length);

		GkTaskData.taskCompleted.Clear();
		GkTaskData.taskOpen.Clear();
		GkTaskData.taskScore.Clear();
		GkTaskData.taskSecs.Clear();
		bool completed, open;
		int score;
		GkTaskData.GetData(3, out completed, out open, out score);
		Assert.True(completed);
		Assert.Equal(500, score);
		GkTaskData.GetData(4, out completed, out open, out score);
		Assert.True(open);
		GkTaskData.GetData(5, out completed, out open, out score);
		Assert.False(open);
		GkTaskData.GetData(GkGameController.maxLevelID, out completed, out open, out score);
		Assert.True(open);
	}
}
