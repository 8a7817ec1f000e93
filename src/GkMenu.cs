/*
 * Sits in each menu scene and handles scene setup and navigation. The first Awake in the process
 * does a one-time setup guarded by a static flag: keep the screen awake, write default sound and
 * music settings on first run, copy them into GkGameController's static settings and, unless
 * bPaidVersion is set, start loading an interstitial ad. Every Awake then makes sure an event
 * handler and a music player exist, and tells the player whether this scene is gameplay. The Load
 * methods, Retry and LoadNextLevel switch scenes by scene index.
 */
using System;
using UnityEngine;

public class GkMenu : MonoBehaviour
{
	public eMenuId thisMenu;
	public static bool bPaidVersion = false;

	MessageBox msgConfirm;

	/// <summary>
	/// Static, so the setup in Awake runs once per process rather than once per scene.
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
			// Music volume is stored on a 0 to 100 scale, with 100 written on first run.
			GkGameController.musicVolume = PlayerPrefs.GetInt("_Music_");

			tk2dUISoundItem.bSoundEnabled = GkGameController.soundEnabled; 

			if(false == bPaidVersion)
			{
				interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-0000000000000000/0000000000");
				GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
				interstitial.LoadAd(request);
			}
		}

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
		// Only GamePlay marks the player as in game; any menu id not listed leaves bInGame
		// unchanged.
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
		// bPaidVersion is checked before interstitial, so when no ad was created the method never
		// reaches the null reference; the ad is shown only on Main and only once it has loaded.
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
	/// eMenuId values are build-order scene indices, so reordering the scenes in the build changes
	/// which menu each method opens.
	/// </summary>
	void LoadTitleMenu()
	{
		Application.LoadLevel((int)eMenuId.Title);
	}

	void LoadMainMenu()
	{
		Application.LoadLevel((int)eMenuId.Main);
	}

	void LoadTasksMenu()
	{
		Application.LoadLevel((int)eMenuId.Tasks);
	}
	
	void LoadOptionMenu()
	{
		Application.LoadLevel((int)eMenuId.Options);
	}
	
	void LoadBraggingMenu()
	{
		Application.LoadLevel((int)eMenuId.CoWorkersBragging);
	}
	
	void LoadLeaveOfficeMenu()
	{
		Application.LoadLevel((int)eMenuId.LeaveOffice);
	}
	
	void Retry()
	{
		GkGameLoader.menuToLoad = eMenuId.GamePlay;
		// The loader scene reads menuToLoad to decide what to open next.
		Application.LoadLevel((int)eMenuId.GameLoader);
	}

	void LoadNextLevel()
	{
		// Clamped so that advancing from the last level reloads that same level: a loadedLevelID
		// already equal to maxLevelID stays there.
		GkGameController.loadedLevelID = Mathf.Min(GkGameController.loadedLevelID+1, GkGameController.maxLevelID);
		GkGameLoader.menuToLoad = eMenuId.GamePlay;
		Application.LoadLevel((int)eMenuId.GameLoader);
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
