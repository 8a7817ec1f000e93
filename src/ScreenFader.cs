/*
 * Fades the listed sprites, sliced sprites and text meshes from transparent to opaque after
 * FadeIn, changing only their alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenFader : MonoBehaviour {
	public List<tk2dSprite> listSprite;
	public List<tk2dSlicedSprite> listSlicedSprite;
	public List<tk2dTextMesh> listText;
	float fadeValue;
	float timePassed;
	bool bFadeStarted;
	// Use this for initialization
	void Start () {
	}

	public void FadeIn(){
		timePassed = 0;
		fadeValue = 0;
		AdjustFade();
		bFadeStarted = true;
	}

	void AdjustFade(){
		foreach(tk2dSprite sp in listSprite){
			Color col = sp.color;
			col.a = fadeValue;
			sp.color = col;
		}
		foreach (tk2dSlicedSprite sp in listSlicedSprite){
			Color col = sp.color;
			col.a = fadeValue;
			sp.color = col;
		}
		foreach (tk2dTextMesh tx in listText){
			Color col = tx.color;
			col.a = fadeValue;
			tx.color = col;
		}
	}

	
	// Update is called once per frame
	void Update () {
		if (bFadeStarted){
			timePassed += Time.deltaTime;
			// The fade reaches 1 after 0.5 s; for example, at 0.25 s alpha is 0.5.
			fadeValue = Mathf.Min(1f, timePassed*2f);
			AdjustFade();
		}
		// fadeValue stays 0 until FadeIn runs, so this only ends a fade once it reaches full
		// opacity.
		if (fadeValue>=1){
			bFadeStarted = false;
		}
	}
}
