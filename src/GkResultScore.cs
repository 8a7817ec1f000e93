/*
 * Counts the displayed score up from 0 to a final value over a set time after SetData, then shows
 * the exact final value and stops.
 */
using UnityEngine;

public class GkResultScore : MonoBehaviour
{
	public tk2dTextMesh textScore;

	private bool bSet;
	private float currentScore;
	private int finalScore;
	private float duration;

	void Start()
	{
	}

	public void SetData(int score, float animSec)
	{
		bSet = true;
		currentScore = 0;
		finalScore = score;
		duration = animSec;
	}

	void Update()
	{
		if(true == bSet)
		{
			if(currentScore < finalScore)
			{
				// Rate is finalScore per duration seconds: 1000 over 2 s adds 500 per second,
				// about 8.3 per frame at 60 fps; a score of 0 or less goes straight to the else
				// branch.
				currentScore += finalScore / duration * Time.deltaTime;
				textScore.text = (int)currentScore + string.Empty;
				textScore.Commit();
			}
			else
			{
				textScore.text = finalScore + string.Empty;
				textScore.Commit();
				bSet = false;
			}
		}
	}
}
