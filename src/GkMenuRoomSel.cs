/*
 * Room picker shown while a room is being placed. Awake stacks three panels of room selectors
 * (good, neutral, evil) and fills each one from GkRoom's static type lists. Touching a selector
 * replaces the single preview room held in the static selectedRoom and hides the menu. During
 * PlacingRoom, a tap also hides the menu once a room has been chosen. Cancel hands the preview
 * room to the game controller.
 */
using UnityEngine;

public class GkMenuRoomSel : MonoBehaviour 
{
	public GameObject goPanelGoodRooms;
	public GameObject goPanelNeutralRooms;
	public GameObject goPanelEvilRooms;

	public Transform trBg;
	public static GkRoom selectedRoom;
	private UiAnim menuAnim;
	UnityEngine.Object objRoomSel;

	void Awake()
	{
		objRoomSel = Resources.Load("RoomSelector");

		// The outer panels sit half the orthographic size above and below the middle, each raised
		// by 1: with size 5 the y values are 3.5, 1 and -1.5.
		goPanelGoodRooms.transform.localPosition = new Vector3(0, Camera.main.orthographicSize / 2f + 1f, -0.1f);
		goPanelNeutralRooms.transform.localPosition = new Vector3(0, 1, -0.1f);
		goPanelEvilRooms.transform.localPosition = new Vector3(0, -Camera.main.orthographicSize / 2f + 1f, -0.1f);

		AddRoomSelectors(objRoomSel, goPanelGoodRooms, GkRoom.listGoodRooms);
		AddRoomSelectors(objRoomSel, goPanelNeutralRooms, GkRoom.listNeutralRooms);
		AddRoomSelectors(objRoomSel, goPanelEvilRooms, GkRoom.listEvilRooms);

		menuAnim = GetComponent<UiAnim>();
	}

	void AddRoomSelectors(UnityEngine.Object objRoomSel, GameObject goMenuRoomSel, RoomType[] listRoomTypes)
	{
		ScreenScroller scroller = goMenuRoomSel.GetComponent<ScreenScroller>();

		float xSize = 2.3f;

		float xStart = trBg.position.x - 7.5f;
		for(int i=0; i<listRoomTypes.Length; ++i)
		{
			GkRoomPlacer placer = (Instantiate(objRoomSel) as GameObject).GetComponent<GkRoomPlacer>();
			placer.SetType(listRoomTypes[i]);
			placer.transform.parent = goMenuRoomSel.transform;
			// Selectors start 7.5 left of the background, plus a tenth of a slot, and are 2.3
			// apart: with trBg.position.x at 0, i=0 sits at -7.27 and i=1 at -4.97.
			placer.transform.localPosition = new Vector3(xStart + xSize*0.1f + i*xSize, 0f, 0f);
		}
	}

	public void RoomSelTouched(GkRoomPlacer placer)
	{
		// Only one preview room exists at a time; the previous one is destroyed before the new one
		// is made.
		if(null != selectedRoom)
		{
			Debug.Log("Destroying " + selectedRoom.name);
			Destroy(selectedRoom.gameObject);
			selectedRoom = null;
		}

		GkRoom objRoom = (Instantiate(Resources.Load("Room")) as GameObject).GetComponent<GkRoom>();
		objRoom.transform.position = new Vector3(placer.transform.position.x, placer.transform.position.y, -0.1f);
		objRoom.SetType(placer.rtype);
		selectedRoom = objRoom;

		Debug.Log("Selected " + objRoom.name);

		if(true == menuAnim.Visible())
		{
			menuAnim.Hide();

			if(null != GkGameController.instance)
			{
				GkGameController.instance.ShowMessage("Tap to place the Room!");
			}
		}
	}

	public void RoomSelReleased(GkRoomPlacer placer)
	{}

	void Update()
	{
		if(null == GkGameController.instance)
			return;

		if(GkGameController.instance.gameState != eGameState.PlacingRoom)
			return;
		
		if(Input.touchCount < 2 && InputController.touchPhase == TouchPhase.Began)
		{
			// Acts only when the latest z in MessageBox.listPopupZs is at or beyond this menu's z.
			if(MessageBox.listPopupZs[MessageBox.listPopupZs.Count-1] >= transform.position.z)
			{
				if(null != selectedRoom && true == menuAnim.Visible())
				{
					menuAnim.Hide();
					
					if(null != GkGameController.instance)
					{
						GkGameController.instance.ShowMessage("Tap to place the Room!");
					}
				}
			}
		}
	}

	void Cancel()
	{
		if(null == GkGameController.instance)
			return;

		// The controller receives the preview room; this class only drops its static reference to
		// it.
		GkGameController.instance.RoomPlaceCancelled(selectedRoom);
		selectedRoom = null;
	}
}
