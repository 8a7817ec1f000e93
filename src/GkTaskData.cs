/*
 * Keeps per-level progress (completed, open, best score, seconds) in four static lists shared by
 * all instances. The lists are loaded lazily from PlayerPrefs and written back as comma-separated
 * strings. Every static accessor calls GetData first, which fills the lists on its first call, so
 * they are filled before MarkCompleted, MarkOpen or SaveScore index them. Each instance is one
 * task-menu button: SetData reads its level's state, and Update shows the lock and tint. A click
 * either starts the level through the loader scene or requests the level's leaderboard. Roman
 * formats task numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GkTaskData : MonoBehaviour {

	public static List<bool> taskCompleted = new List<bool>();
	public static List<bool> taskOpen = new List<bool>();
	public static List<int>  taskScore = new List<int>();
	public static List<int>  taskSecs = new List<int>();
	
	bool isOpen = false;
	bool isCompleted = false;
	
	bool bDataChanged = false;
	
	public tk2dTextMesh textTask;
	public tk2dSprite spriteLocked;
	
	bool bIsTask;
	
	int levelID = 0;
	
	void Start () {
		bDataChanged = true;
	}
	
	public static void GetData( int levelID, out bool completed, out bool open, out int score ) {
		// Loading happens only while taskCompleted is empty; after that the lists are the working
		// copy and PlayerPrefs is only written.
		if ( taskCompleted.Count == 0 ) {
			string strData = PlayerPrefs.GetString( "TASK_COMPLETE" );
			if ( null == strData || strData.Length == 0 ) {
				for ( int i = 0 ; i < GkGameController.maxLevelID ; i++ ) {
					taskCompleted.Add( false );
				}
			}
			else {
				Debug.Log( "Loaded task complete data: " + strData );
				// Saved strings end with a comma, so "1,0," splits into three tokens with the last
				// one empty. The Min with maxLevelID drops that extra token when every level was
				// saved, and an empty token reads as false.
				string[] tokens = strData.Split(',');
				for ( int i = 0 ; i < Mathf.Min( tokens.Length, GkGameController.maxLevelID )  ; i++ ) {
					if ( tokens[i] != null ) {
						taskCompleted.Add( tokens[i].Equals("1") );
					}
				}
			}
			strData = PlayerPrefs.GetString( "TASK_OPEN" );
			if ( null == strData || strData.Length == 0 ) {
				// With no saved data, only the first level starts open.
				taskOpen.Add( true );
				for ( int i = 1 ; i < GkGameController.maxLevelID  ; i++ ) {
					taskOpen.Add( false );
				}
			}
			else {
				Debug.Log( "Loaded task open data: " + strData );
				string[] tokens = strData.Split(',');
				for ( int i = 0 ; i < Mathf.Min( tokens.Length, GkGameController.maxLevelID )  ; i++ ) {
					if ( tokens[i] != null ) {
						taskOpen.Add( tokens[i].Equals("1") );
					}
				}
			}
			strData = PlayerPrefs.GetString( "TASK_SCORE" );
			if ( null == strData || strData.Length == 0 ) {
				for ( int i = 0 ; i < GkGameController.maxLevelID ; i++ ) {
					taskScore.Add( 0 );
				}
			}
			else {
				string[] tokens = strData.Split(',');
				for ( int i = 0 ; i < Mathf.Min( tokens.Length, GkGameController.maxLevelID )  ; i++ ) {
					int value = 0;
					// A token that fails to parse, including a trailing empty one, leaves value at
					// 0.
					int.TryParse( tokens[i], out value );
					taskScore.Add( value );
				}
			}
			strData = PlayerPrefs.GetString( "TASK_SECS" );
			if ( null == strData || strData.Length == 0 ) {
				for ( int i = 0 ; i < GkGameController.maxLevelID ; i++ ) {
					taskSecs.Add( 0 );
				}
			}
			else {
				string[] tokens = strData.Split(',');
				for ( int i = 0 ; i < Mathf.Min( tokens.Length, GkGameController.maxLevelID )  ; i++ ) {
					int value = 0;
					int.TryParse( tokens[i], out value );
					taskSecs.Add( value );
				}
			}
			// Saved data from a version with fewer levels leaves the new levels unplayed and closed.
			while ( taskCompleted.Count < GkGameController.maxLevelID ) taskCompleted.Add( false );
			while ( taskOpen.Count < GkGameController.maxLevelID ) taskOpen.Add( false );
			while ( taskScore.Count < GkGameController.maxLevelID ) taskScore.Add( 0 );
			while ( taskSecs.Count < GkGameController.maxLevelID ) taskSecs.Add( 0 );
		}
		
		// The last level, listed as Infinite Shift in the menu, is set open on every call,
		// whatever was saved.
		taskOpen[ GkGameController.maxLevelID-1 ] = true;
		
		// levelID is 1-based.
		completed = taskCompleted[levelID-1];
		open      = taskOpen[levelID-1];
		score     = taskScore[levelID-1];
	}
	
	public static void MarkCompleted( int levelId ) {
		bool completed, open;
		int score;
		GetData( levelId, out completed, out open, out score );
		taskCompleted[levelId-1] = true;
		SaveData();
	}
	
	public static void MarkOpen( int levelId ) {
		bool completed, open;
		int score;
		GetData( levelId, out completed, out open, out score );
		taskOpen[levelId-1] = true;
		SaveData();
	}
	
	public static void SaveScore( int levelId, int score, int secPassed ) {
		bool completed, open;
		int lastScore;
		GetData( levelId, out completed, out open, out lastScore );
		// The best score is kept, but the seconds are always replaced by this run's time, even
		// when its score is lower.
		taskScore[levelId-1] = Mathf.Max( lastScore, score );
		taskSecs[levelId-1] = secPassed;
		SaveData();
	}
	
	public static void SaveData() {
		string strData1 = "";
		string strData2 = "";
		string strData3 = "";
		string strData4 = "";
		// Writes every level followed by a comma: levels completed, not, completed give "1,0,1,".
		// PlayerPrefs.Save then writes the prefs to storage.
		for ( int i = 0 ; i < GkGameController.maxLevelID ; i++ ) {
			strData1 += ( taskCompleted[i] ? 1 : 0 ) + ",";
			strData2 += ( taskOpen[i] ? 1 : 0 ) + ",";
			strData3 += taskScore[i]+ ",";
			strData4 += taskSecs[i]+ ",";
		}
		
		PlayerPrefs.SetString( "TASK_COMPLETE", strData1 );
		PlayerPrefs.SetString( "TASK_OPEN", strData2 );
		PlayerPrefs.SetString( "TASK_SCORE", strData3 );
		PlayerPrefs.SetString( "TASK_SECS", strData4 );
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Caches this level's open and completed flags and sets bDataChanged so Update refreshes the
	/// look. It also routes the tk2dUIItem click to TaskClicked for tasks or to ShowLeaderboard
	/// otherwise.
	/// </summary>
	public void SetData( int lvlID, string title, bool isTask ) {
		levelID = lvlID;
		textTask.text = title;
		textTask.Commit();
		
		int score;
		GetData( lvlID, out isCompleted, out isOpen, out score );
		bIsTask = isTask;
		bDataChanged = true;
		
		GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
		if ( isTask )
			GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "TaskClicked";
		else
			GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ShowLeaderboard";
	}
	
	void Update () {
		// bDataChanged is never cleared, so the lock and colours are reapplied every frame.
		if ( bDataChanged ) {
			spriteLocked.gameObject.SetActive( !isOpen );
			if ( isOpen ) {
				textTask.color = Color.blue;
			}
			else {
				textTask.color = new Color(0.5f,0.5f,0.8f);
			}
		}
	}
	
	void TaskClicked() {
		if ( !isOpen ) {
			MessageBox.ShowMessageBox( MessageBoxEvent.None, "This task is not open yet!", "", null, "", "", false );
			return;
		}
		
		// The static loadedLevelID carries the chosen level into the gameplay scene.
		GkGameController.loadedLevelID = levelID;
		
		GkGameLoader.menuToLoad = eMenuId.GamePlay;
		// The loader scene loads the menu chosen by menuToLoad.
		Application.LoadLevel((int)eMenuId.GameLoader);
	}
	
	void ShowLeaderboard() {
		Debug.Log("Show Leaderboard for level " + levelID );
		// LoadData runs as a coroutine on this object.
		StartCoroutine( DbController.LoadData( levelID ) );
	}
	
	/// <summary>
	/// Greedy conversion: each pass takes the largest value that fits. For example, 14 takes 10
	/// (X), then 4 (IV), giving "XIV". Zero or a negative number gives an empty string.
	/// </summary>
	public static string Roman(int number)
	{
		string result=string.Empty;
		int[] decValues=new int[13]{1,4,5,9,10,40,50,90,100,400,500,900,1000};
		string[] romanNumerals=new string[13] {"I","IV","V","IX","X","XL","L","XC","C","CD","D","CM","M"};
		while (number>0)
		{
			for(int ii =decValues.Length-1;ii>=0;ii--)
			{
				if(number/decValues[ii]>=1)
				{
					number-=decValues[ii];
					result+=romanNumerals[ii];
					break;
				}
			}
		}
		return result;
	}
}
