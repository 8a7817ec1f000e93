/*
 * Tracks a level's win or lose condition and keeps its HUD text up to date. A level is configured
 * by SetPointTarget (reach a point total before maxNumSoul souls arrive) or SetTimeLimit (reach it
 * before timeLimitSec runs out), and either call computes and shows the score straight away. While
 * GkGameController reports Running, Update advances secPassed, recomputes the score through
 * CalculateTotalPoint, and calls Won or the controller's Lost. The instance static refers to the
 * most recently awakened component.
 */
using UnityEngine;

public class LevelTarget : MonoBehaviour {
	/// <summary>
	/// The level with this loaded ID hides its point target and time text and earns no
	/// remaining-time bonus.
	/// </summary>
	public const int endlessLevelIndex = 16;
	public static LevelTarget instance;
	[HideInInspector]
	public TargetType ttype;
	[HideInInspector]
	private int pointTarget;
	[HideInInspector]
	public int maxNumSoul = 100;
	[HideInInspector]
	public int soulPerMinute = 60;
	[HideInInspector]
	public int initSoulCoin = 300;
	[HideInInspector]
	public int timeLimitSec = 300;

	[HideInInspector]
	public bool bPointCheckPending;
	[HideInInspector]
	public int finalScore;
	[HideInInspector]
	public float secPassed;

	public tk2dTextMesh textPointReached;
	public tk2dTextMesh textSoulRemaining;
	public tk2dTextMesh textTimeRemaining;
	public tk2dTextMesh textTimeTaken;
	public tk2dTextMesh textPointTarget;
	public tk2dTextMesh textWinTimeTaken;
	public tk2dTextMesh textLoseReason;

	public float weightPoints = 1f;
	public float weightBrimstone = 1f;
	public float weightStyx = 1;
	public float weightSecRemaining = 1;
	public float weightTaskBonus = 1f;

	void Awake(){
		instance = this;
	}
	
	void OnDisable(){
	}
	
	// Use this for initialization
	void Start () {
		
	}

	public void SetPointTarget(int pointToReach, int numSoulMax, int soulCoinInit){
		ttype = TargetType.PointReach;
		pointTarget = pointToReach;
		maxNumSoul = numSoulMax;
		initSoulCoin = soulCoinInit;
		// Point-reach levels set the soul rate to 120 per minute, replacing the field default of
		// 60.
		soulPerMinute = 120;

		textTimeRemaining.gameObject.SetActive(false);

		textPointTarget.text = "Points Needed: " + pointToReach.ToString("n0");
		textPointTarget.Commit();
		CalculateTotalPoint();
	}

	public void SetTimeLimit(int timeLimitMinute, int pointToReach, int perMinuteSoul, int soulCoinInit){
		ttype = TargetType.TimeLimit;
		timeLimitSec = timeLimitMinute * 60;
		pointTarget = pointToReach;
		// Timed levels neither compare nor show maxNumSoul.
		maxNumSoul = int.MaxValue;
		soulPerMinute = perMinuteSoul;
		initSoulCoin = soulCoinInit;

		textSoulRemaining.gameObject.SetActive(false);

		textPointTarget.text = "Points Needed: " + pointToReach.ToString("n0");
		textPointTarget.Commit();
		CalculateTotalPoint();
		if (GkGameController.loadedLevelID == endlessLevelIndex){
			textPointTarget.gameObject.SetActive(false);
			textTimeRemaining.gameObject.SetActive(false);
		}

	}

	// Update is called once per frame
	void Update () {
		if (null == GkGameController.instance){ return; }

		if (GkGameController.instance.gameState != eGameState.Running){
			return;
		}

		// Time only accrues while the game is Running, so paused or ended states add nothing.
		secPassed += Time.deltaTime;
		bool bWon = false;
		bool bLose = false;
		int score = 0;
		if (ttype == TargetType.TimeLimit){
			score = CalculateTotalPoint();
			if (score >= pointTarget){
				bWon = true;
			}
			// Losing needs both an expired clock and a short score, so reaching the target on the
			// last frame still wins.
			if (secPassed > timeLimitSec && score<pointTarget){
				bLose = true;
				bWon = false;
			}
		}else if (ttype == TargetType.PointReach){
			score = CalculateTotalPoint();
			if (score >= pointTarget){
				bWon = true;
			}
			// A point-reach level is lost once the number of souls reaching their destination hits
			// maxNumSoul without the target being met.
			if (GkGameController.instance.numSoulReachedDest >= maxNumSoul && score<pointTarget){
				bLose = true;
				bWon = false;
			}
		}
		if (bWon){
			Won(score);
		}else if (bLose){
			GkGameController.instance.Lost();
			if (ttype == TargetType.PointReach){
				textLoseReason.text = "You didn't earn enough points";
			}else if (ttype == TargetType.TimeLimit){
				textLoseReason.text = "You didn't earn enough points \nwithin the time limit";
			}
			textLoseReason.Commit();
		}
	}
	
	public void Won(int currentPoint){
		finalScore = currentPoint;
		GkGameController.instance.Won();

		textWinTimeTaken.text = "Time Taken: " + Mathf.RoundToInt(secPassed) + " sec.";
		textWinTimeTaken.Commit();
	}

	public int CalculateTotalPoint(){
		if (null == GkGameController.instance){ return 0; }
		float fScore = GkGameController.instance.numPoints * weightPoints
			+ GkGameController.instance.numBonus * weightTaskBonus
		;
		// The score includes a bonus for the seconds left, so it shrinks as time passes. For
		// example, with target 400, limit 300 s, 150 points and 40 s gone: 150 + 260 = 410, and
		// the level is won at once.
		if (ttype == TargetType.TimeLimit && GkGameController.loadedLevelID!=endlessLevelIndex){
			fScore +=  weightSecRemaining * Mathf.Max(timeLimitSec - secPassed, 0);
		}
		
		textPointReached.text = "Points Gained: " + Mathf.RoundToInt(fScore) + (ttype==TargetType.PointReach?(" / " + pointTarget):string.Empty);
		textPointReached.Commit();
		
		// This text is refreshed even where it has been deactivated.
		textTimeRemaining.text = "Time Remaining: " + Mathf.RoundToInt(timeLimitSec - secPassed) + " sec.";
		textTimeRemaining.Commit();
		
		if (ttype == TargetType.TimeLimit){
			textSoulRemaining.text = "Souls Reached Dest: " + GkGameController.instance.numSoulReachedDest;
		}else{
			// Point-reach levels show the soul count against maxNumSoul, for example "12 / 100".
			textSoulRemaining.text = "Souls Reached Dest: " + GkGameController.instance.numSoulReachedDest + " / " + maxNumSoul;
		}
		textSoulRemaining.Commit();
		
		textTimeTaken.text = "Time Taken: " + Mathf.RoundToInt(secPassed) + " sec.";
		textTimeTaken.Commit();
		
		return Mathf.RoundToInt(fScore);
	}
}
