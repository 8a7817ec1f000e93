using UnityEngine;
using System.Collections;

public class MenuLoader : MonoBehaviour {
	public tk2dUIProgressBar loadProgressBar;
	public static int levelToLoad = 0;
	AsyncOperation async;
	bool bDataLoadStarted;

	// Use this for initialization
	void Start () {
		if (!bDataLoadStarted){
			bDataLoadStarted = true;
			loadProgressBar.gameObject.SetActive(true);
			loadProgressBar.Value = 0f;
			StartCoroutine(LoadData());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (async !=null && loadProgressBar.gameObject.activeSelf){
			loadProgressBar.Value = async.progress;
		}
	}
	
	IEnumerator LoadData(){
		// Opens the menu that the caller chose in GkGameLoader.menuToLoad before loading this scene.
		async = Application.LoadLevelAsync((int)GkGameLoader.menuToLoad);
		if (async != null){
			async.allowSceneActivation = true;
		}
		// Waits until the scene has loaded and activated, then removes the loader along with its
		// progress bar.
		yield return async;
		Destroy(this.gameObject);
	}
}
