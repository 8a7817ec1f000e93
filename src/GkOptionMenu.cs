/*
 * Options screen that loads the saved sound flag and music volume into GkGameController and into
 * its controls, then writes each change straight back to PlayerPrefs.
 */
using UnityEngine;

public class GkOptionMenu : MonoBehaviour
{
	public tk2dUIScrollbar scrollMusic;
	public tk2dUIToggleButton toggleSound;
	MusicPlayer mplayer;

	public GameObject goCredits;

	void Awake()
	{
		mplayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
	}

	// Initialize the UI values.
	void Start ()
	{
		GkGameController.soundEnabled = PlayerPrefs.GetInt("_Sound_") == 1;
		GkGameController.musicVolume = PlayerPrefs.GetInt("_Music_");
		
		tk2dUISoundItem.bSoundEnabled = GkGameController.soundEnabled;
		
		toggleSound.IsOn = GkGameController.soundEnabled;
		// The scrollbar runs from 0 to 1 and the volume from 0 to 100, so a stored 75 shows as
		// 0.75; MusicVolChanged truncates on the way back, so 0.756 becomes 75.
		scrollMusic.Value = (float)GkGameController.musicVolume/100;
		
		Debug.Log("Sound: " + GkGameController.soundEnabled);
	}

	void Update () 
	{
	
	}

	void MusicVolChanged()
	{
		Debug.Log("Music volume: " + scrollMusic.Value);
		GkGameController.musicVolume = (int)(scrollMusic.Value*100);
		
		PlayerPrefs.SetInt("_Music_", GkGameController.musicVolume);
		PlayerPrefs.Save();

		mplayer.VolumeChanged();
	}

	void SoundToggled()
	{
		Debug.Log("Sound: " + toggleSound.IsOn);
		// Flips the stored flag instead of reading toggleSound.IsOn, relying on Start having put
		// the flag and the toggle in the same state.
		GkGameController.soundEnabled = !GkGameController.soundEnabled;

		tk2dUISoundItem.bSoundEnabled = GkGameController.soundEnabled;

		PlayerPrefs.SetInt("_Sound_", GkGameController.soundEnabled ? 1 : 0);
		PlayerPrefs.Save();
	}

	void ShowCredits()
	{
		goCredits.SetActive(true);
	}

	void HideCredits()
	{
		goCredits.SetActive(false);
	}
}
