using System;
using UnityEngine;

public class GkMenu : MonoBehaviour
{
	public eMenuId thisMenu;
	public static bool bPaidVersion = false;

	MessageBox msgConfirm;

	/// <summary>
	/// Static, so the one-time setup below runs once per app run, not once per scene load.
	/// </summary>
	static bool bInitialized;
	static GoogleMobileAds.Api.InterstitialAd interstitial;

	void Awake()
	{
		if(false == bInitialized)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			bInitialized = true;

			// Init PlayerPerfs
			bool firstRun = PlayerPrefs.GetInt("_NotFirstRun_") == 0;
			// On the first launch, music is set to 100 and sound is switched on before any reads
			// below.
			if(firstRun)
			{
				// Init music volume
				PlayerPrefs.SetInt("_Music_", 100);

				// Init sound option
				PlayerPrefs.SetInt("_Sound_", 1);

				PlayerPrefs.SetInt("_NotFirstRun_", 1);
				PlayerPrefs.Save();
			}

			GkGameController.soundEnabled = PlayerPrefs.GetInt("_Sound_") == 1;
			GkGameController.musicVolume = PlayerPrefs.GetInt("_Music_");

			tk2dUISoundItem.bSoundEnabled = GkGameController.soundEnabled; 

			// In the free version, one interstitial ad is created and loaded once. It is shown
			// later from the main menu's Start.
			if(false == bPaidVersion)
			{
				interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-0000000000000000/0000000000");
				GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
				interstitial.LoadAd(request);
			}
		}

		// Every menu scene makes sure exactly one event handler and one music player exist,
		// creating them from Resources if absent.
		GkEventHandler gkEventHandler = FindObjectOfType(typeof(GkEventHandler)) as GkEventHandler;
		if(gkEventHandler == null)
		{
			UnityEngine.Object gkEventHandlerPrefab = Resources.Load("EventHandler");
			Instantiate(gkEventHandlerPrefab);
		}

		MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
		if(musicPlayer == null)
		{
			GameObject objMusicPlayer = Instantiate(Resources.Load("MusicPlayer")) as GameObject;
			musicPlayer = objMusicPlayer.GetComponent<MusicPlayer>();
		}
		
		musicPlayer.Resume();
		// The music player is told whether this scene is gameplay. Every other listed menu counts
		// as out of game.
		switch(thisMenu)
		{
		case eMenuId.Title:
		case eMenuId.Main:
		case eMenuId.Tasks:
		case eMenuId.Options:
		case eMenuId.CoWorkersBragging:
		case eMenuId.LeaveOffice:
		case eMenuId.GameLoader:
			musicPlayer.bInGame = false;
			break;
		case eMenuId.GamePlay:
			musicPlayer.bInGame = true;
			break;
		}
	
Camera.main.backgroundColor = Color.black;
	}

	void Start()
	{
		// The ad is only shown on the main menu and only once loading has finished, so a slow load
		// just skips the ad.
		if(thisMenu == eMenuId.Main
		   && false == GkMenu.bPaidVersion
		   &&interstitial.IsLoaded())  {
			interstitial.Show();
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// The numbers passed to LoadLevel are build-order scene indices. Reordering the scenes in the
	/// build changes which menu each method opens.
	/// </summary>
	void LoadTitleMenu()
	{
		Application.LoadLevel(0);
	}

	void LoadMainMenu()
	{
		Application.LoadLevel(1);
	}

	void LoadTasksMenu()
	{
		Application.LoadLevel(2);
	}
	
	void LoadOptionMenu()
	{
		Application.LoadLevel(3);
	}
	
	void LoadBraggingMenu()
	{
		Application.LoadLevel(4);
	}
	
	void LoadLeaveOfficeMenu()
	{
		Application.LoadLevel(5);
	}
	
	void Retry()
	{
		GkGameLoader.menuToLoad = eMenuId.GamePlay;
		// Scene 7 is the loader scene. It reads menuToLoad to decide what to open next.
		Application.LoadLevel(7);
	}

	void LoadNextLevel()
	{
		// Clamped so advancing past the last level stays on the highest level ID.
		GkGameController.loadedLevelID = Mathf.Min(GkGameController.loadedLevelID+1, GkGameController.maxLevelID);
		GkGameLoader.menuToLoad = eMenuId.GamePlay;
		Application.LoadLevel(7);
	}

	void ExitClicked()
	{
		QuitConfirmed();
	}

	void QuitConfirmed()
	{
		Application.Quit ();
	}
}
