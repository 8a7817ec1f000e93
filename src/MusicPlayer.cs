/*
 * A music player that persists across scene loads. Whenever nothing is playing and no pause or
 * video ad is active, Update starts track 0 in menus or track inGameTrackIndex in game. A pause, a
 * video ad, or a change of bInGame fades the volume to zero and stops the track. A restart-pending
 * pause then clears itself, so the next frame starts the matching track.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicPlayer : MonoBehaviour {
	AudioSource audSrc;
	public List<AudioClip> listTracks;
	bool bMusicPaused;
	bool bRestartPending;
	public bool bInGame;
	bool wasInGame;
	[HideInInspector]
	public bool bLoopTrackPending;
	[HideInInspector]
	public int inGameTrackIndex = 1;
	
	void Awake () {
		DontDestroyOnLoad(gameObject);
		audSrc = audio;
		audSrc.loop = false;
	}

	void Start(){
		// Volume is stored as 0–100 and divided by 100 for the AudioSource.
		GkGameController.musicVolume = PlayerPrefs.GetInt("_Music_");
		Debug.Log("Music volume " + GkGameController.musicVolume);
		if (bMusicPaused && bRestartPending && !audSrc.isPlaying){
			bMusicPaused = false;
			bRestartPending = false;
		}
		wasInGame = bInGame;
	}

	public void Pause(bool restart){
		bMusicPaused = true;
		bRestartPending = restart;
	}
	public void Resume(){
		bMusicPaused = false;
	}
	public void VolumeChanged(){
		audSrc.volume = GkGameController.musicVolume/100f;
	}
	// Update is called once per frame
	void Update () {
		if (listTracks.Count == 0){ return; }
		if (wasInGame !=bInGame && !bMusicPaused){
			Pause(true);
		}
		wasInGame = bInGame;

		if (!audSrc.isPlaying && !bMusicPaused && !GkGameController.showingVideoAd){
			audSrc.volume = GkGameController.musicVolume/100f;
			audSrc.clip = listTracks[bInGame?(inGameTrackIndex):0];
			audSrc.Play();
			if (bLoopTrackPending){
				bLoopTrackPending = false;
				// After one pending play, later in-game plays use track 4. Since loop is off,
				// tracks repeat through this branch.
				inGameTrackIndex = 4;
			}
		}else{
			if (audSrc.isPlaying){
				if (bMusicPaused || GkGameController.showingVideoAd){
					if (audSrc.volume>0){
						// The fade step is at least 0.02 per frame, so full volume reaches zero
						// within about 50 frames.
						audSrc.volume -= Mathf.Max(0.02f, Time.deltaTime/2f);
					}
					if (0 >= audSrc.volume){
						audSrc.Stop();
						if (bRestartPending){
							bRestartPending = false;
							bMusicPaused = false;
						}
					}
				}
			}
		}
	}
}
