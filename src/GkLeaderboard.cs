/*
 * Builds and scrolls a list of leaderboard rows for one level. SetData spawns one row per name
 * under this object and registers each with the ScreenScroller. Update slides the root panel in
 * once and, every frame, hides rows that lie outside the scroll area. HideMe slides the panel off
 * to the right and destroys it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GkLeaderboard : MonoBehaviour
{
	public tk2dTextMesh textTitle;
	private ScreenScroller sscroller;
	[HideInInspector]public GameObject goRoot;
	private bool animPending;

	List<GkLeaderboardEntry> listEntries = new List<GkLeaderboardEntry>();

	void Awake () 
	{
		sscroller = GetComponent<ScreenScroller>();
	}

	void Start()
	{
		// Shifts the lower scroll limit up by half the scroll area's height, clamped to at most 0.
		sscroller.minY = Mathf.Min(0f, sscroller.minY + sscroller.scrollArea.height / 2f);
		animPending = true;
	}

	void Update()
	{
		if(animPending)
		{
			animPending = false;
			GkBraggingMenu bMenu = FindObjectOfType(typeof(GkBraggingMenu)) as GkBraggingMenu;

			// One-shot slide of the whole panel to the bragging menu's right-panel x over 0.5 s.
			LeanTween.moveX(goRoot, bMenu.trRightPanel.position.x, 0.5f);
		}

		foreach(GkLeaderboardEntry entry in listEntries)
		{
			Vector3 pos = entry.gameObject.transform.position;
			// Rows whose y lies outside the scroll area are deactivated, and they are activated
			// again once they scroll back in.
			if(pos.y < sscroller.scrollArea.yMin || pos.y > sscroller.scrollArea.yMax)
			{
				if(true == entry.gameObject.activeSelf)
					entry.gameObject.SetActive(false);
			}
			else
			{
				if(false == entry.gameObject.activeSelf)
					entry.gameObject.SetActive(true);
			}
		}
	}

	public void SetData(int levelID, List<string> listNames, List<int> listScores, List<int> listSecs)
	{
		sscroller = GetComponent<ScreenScroller>();
		textTitle.text = levelID == GkGameController.maxLevelID ? "Infinite Shift" : "Level " + GkTaskData.Roman(levelID);
		textTitle.Commit ();

		UnityEngine.Object objEntry = Resources.Load ("LeaderboardEntry");

		for(int i=0; i<listNames.Count; ++i)
		{
			float ySize = 0.95f;
			Vector3 pos = transform.position;
			// Rows are 0.95 apart, starting half a row below +2: i=0 sits at +1.525, i=1 at
			// +0.575, i=2 at -0.375.
			pos.y += (2f - i * ySize - ySize/2f);
			pos.z = transform.position.z - 0.1f;
			GameObject goEntry = Instantiate(objEntry, pos, Quaternion.identity) as GameObject;
			listEntries.Add(goEntry.GetComponent<GkLeaderboardEntry>());
			sscroller.AddScrollingItem(goEntry.transform);
			// Overwritten on every row, so the last row's y sets minY; with ten rows it ends at
			// -7.025.
			sscroller.minY = Mathf.Min(pos.y,0f);

			GkLeaderboardEntry entry = goEntry.GetComponent<GkLeaderboardEntry>();
			entry.SetData(listNames[i], listScores[i], listSecs[i]);

			goEntry.transform.parent = transform;
		}
	}

	void HideMe()
	{
		// orthographicSize is half the view height, so this is half the view width; the panel
		// moves to twice that, one full width to the right, and the 0.5 s destroy delay matches
		// the tween.
		float screenWorldWidth = Screen.width * Camera.main.orthographicSize / Screen.height;
		LeanTween.moveX(goRoot, 2f * screenWorldWidth, 0.5f);
		Destroy(goRoot, 0.5f);
	}
}
