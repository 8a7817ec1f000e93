using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Parse;

/// <summary>
/// Reads the leaderboard rows that GkEventHandler saves.
/// </summary>
public static class DbController
{
	/// <summary>
	/// Loads the level's rows, best score first, and shows them on a new leaderboard.
	/// </summary>
	public static IEnumerator LoadData(int levelID)
	{
		Task<IEnumerable<ParseObject>> task = ParseObject.GetQuery("Leaderboard")
			.WhereEqualTo("level", levelID)
			.OrderByDescending("score")
			.Limit(100)
			.FindAsync();
		while(!task.IsCompleted)
		{
			yield return null;
		}

		List<string> listNames = new List<string>();
		List<int> listScores = new List<int>();
		List<int> listSecs = new List<int>();
		foreach(ParseObject row in task.Result)
		{
			listNames.Add(row.Get<string>("name"));
			listScores.Add(row.Get<int>("score"));
			listSecs.Add(row.Get<int>("secs"));
		}

		GameObject goRoot = Object.Instantiate(Resources.Load("Leaderboard")) as GameObject;
		GkLeaderboard leaderboard = goRoot.GetComponent<GkLeaderboard>();
		leaderboard.goRoot = goRoot;
		leaderboard.SetData(levelID, listNames, listScores, listSecs);
	}
}
