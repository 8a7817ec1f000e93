using UnityEngine;
using System.Collections;
using System.Threading.Tasks;
using Parse;

/// <summary>
/// Kept across scenes; posts finished levels to the leaderboard and tells the game controller once the
/// row is saved.
/// </summary>
public class GkEventHandler : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Saves one row (level, this device's name, score, seconds) to the "Leaderboard" class.
	/// </summary>
	public void SaveData(int levelID, int score, int secPassed)
	{
		ParseObject row = new ParseObject("Leaderboard");
		row["level"] = levelID;
		row["name"] = SystemInfo.deviceName;
		row["score"] = score;
		row["secs"] = secPassed;
		StartCoroutine(WaitSaved(row.SaveAsync()));
	}

	IEnumerator WaitSaved(Task task)
	{
		while(!task.IsCompleted)
		{
			yield return null;
		}

		if(null != GkGameController.instance)
		{
			GkGameController.instance.LeaderboardDone();
		}
	}
}
