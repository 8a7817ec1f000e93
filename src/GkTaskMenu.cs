/*
 * Builds the task list in Awake: it instantiates one ButtonTask prefab per level, stacks the
 * buttons downward, registers each with the ScreenScroller and sets its level data. The free
 * version leaves out the last level. The paid version puts the last level, titled Infinite Shift,
 * at the top and moves the others down one slot. Update hides buttons outside the scroll area and
 * shows them again when they return.
 */
using UnityEngine;
using System.Collections.Generic;

public class GkTaskMenu : MonoBehaviour {
	
	ScreenScroller sscroller;
	
	List<GameObject> listTasks = new List<GameObject>();
	
	void Awake() {
		sscroller = GetComponent<ScreenScroller>();
		Object prefTask = Resources.Load("ButtonTask");
		
		float height = 0.95f;
		float topPos = 2.0f;
		
		int taskCnt = GkGameController.maxLevelID;
		if ( !GkMenu.bPaidVersion )
			taskCnt = GkGameController.maxLevelID-1;
		
		for ( int i = 0 ; i < taskCnt ; i++ ) {
			Vector3 pos = transform.position;
			// Button i sits at topPos - i*0.95 - 0.475. With maxLevelID 5 in the paid version,
			// index 4 gains 4*0.95 and lands in slot 0, while each other index drops one slot.
			pos.y += topPos - ( i ) * height - height / 2;
			if ( GkMenu.bPaidVersion ) {
				if ( i == GkGameController.maxLevelID-1 ) {
					pos.y += ( GkGameController.maxLevelID-1 ) * height;
				}
				else {
					pos.y -= height;
				}
			}
			pos.z -= 0.1f;
			GameObject goObj = Instantiate( prefTask, pos, Quaternion.identity ) as GameObject;
			listTasks.Add( goObj );
			goObj.transform.parent = transform;
			sscroller.AddScrollingItem(goObj.transform);
			// Tracks the lowest button position; Start raises it by half the scroll area height
			// once all buttons exist.
			sscroller.minY = Mathf.Min( pos.y, sscroller.minY );
			
			GkTaskData data = goObj.GetComponent<GkTaskData>();
			data.SetData( i+1, i >= GkGameController.maxLevelID-1 ? "Infinite Shift" : "Task " + GkTaskData.Roman(i+1), true );
		}
	}
	
	void Start () {
		sscroller.minY += sscroller.scrollArea.height / 2;
	}
	
	void Update () {
		foreach ( GameObject go in listTasks ) {
			Vector3 pos = go.transform.position;
			if ( pos.y < sscroller.scrollArea.yMin || pos.y > sscroller.scrollArea.yMax ) {
				if ( go.activeSelf )
					go.SetActive(false);
			}
			else if ( !go.activeSelf )
				go.SetActive( true );
		}
		
	}
}
