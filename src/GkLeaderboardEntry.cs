/*
 * Fills one leaderboard row with a name, a score in grouped digits and a minutes:seconds time.
 */
using UnityEngine;
using System;

public class GkLeaderboardEntry : MonoBehaviour
{
	public tk2dTextMesh textName;
	public tk2dTextMesh textScore;
	public tk2dTextMesh textTime;

	void Start()
	{
	}

	public void SetData(string name, int score, int secPassed)
	{
		textName.text = name;
		textName.Commit();

		textScore.text = score.ToString("n0");
		textScore.Commit ();

		TimeSpan ts = TimeSpan.FromMilliseconds(secPassed * 1000);
		// Minutes are not wrapped into hours: 125 seconds shows 2:05, and 3725 shows 62:05.
		textTime.text = Math.Floor(ts.TotalMinutes).ToString("n0") + ":" + ts.Seconds.ToString("00");
		textTime.Commit();
	}

	void Update()
	{
	}
}
