/*
 * A selectable room tile in the room menu. SetType loads the name and the cost and benefit figures
 * for a RoomType from GkRoom.GetCosts into the public fields, and shows a scaled preview animation
 * as a child. TouchDown and TouchUp handle a press: a touch that moves less than 5 units asks the
 * game controller to show the room's description. A longer drag pays the room's Soul Coin,
 * Brimstone and Styx costs, then hands the tile to the GkMenuRoomSel found in Awake.
 */
using UnityEngine;

public class GkRoomPlacer : MonoBehaviour {
	
	public RoomType rtype;
	public tk2dTextMesh textName;
	public tk2dSlicedSprite spriteOverlay;
	
	/// <summary>
	/// Looked up once in Awake; TouchUp calls it after charging, so the scene needs a
	/// GkMenuRoomSel.
	/// </summary>
	GkMenuRoomSel menuRoomSel;
	
	[HideInInspector]
	public string description;
	[HideInInspector]
	public int initCostSoulCoin;
	[HideInInspector]
	public int ongoingCostBrimstone;
	[HideInInspector]
	public int ongoingCostStyx;
	[HideInInspector]
	public int benefitPoint;
	[HideInInspector]
	public int benefitSoulCoin;
	[HideInInspector]
	public int productBrimstone;
	[HideInInspector]
	public int productStyx;
	
	[HideInInspector]
	public int ug_initCostSoulCoin;
	[HideInInspector]
	public int ug_ongoingCostBrimstone;
	[HideInInspector]
	public int ug_ongoingCostStyx;
	[HideInInspector]
	public int ug_benefitPoint;
	[HideInInspector]
	public int ug_benefitSoulCoin;
	[HideInInspector]
	public int ug_productBrimstone;
	[HideInInspector]
	public int ug_productStyx;
	
	MessageBox msgBox = null;
	
	GameObject goRoom;
	
	void Awake() {
		menuRoomSel = FindObjectOfType( typeof( GkMenuRoomSel ) ) as GkMenuRoomSel;
	}
	
	void Start () {
	}

	public void SetType( RoomType type ) {
		rtype = type;
		textName.text = GkRoom.listNames[(int)rtype];
		textName.Commit();
		GkRoom.GetCosts(
			rtype, out description, out initCostSoulCoin, out ongoingCostBrimstone, out ongoingCostStyx, 
			out benefitPoint, out benefitSoulCoin, out productBrimstone, out productStyx,
			out ug_initCostSoulCoin, out ug_ongoingCostBrimstone, out ug_ongoingCostStyx,
			out ug_benefitPoint, out ug_benefitSoulCoin, out ug_productBrimstone, out ug_productStyx
			);
		// Removes the preview from any earlier SetType so that only one preview child exists.
		if ( null != goRoom ) {
			Destroy( goRoom );
		}
		// The prefab comes from the GkRoomAnimator on this same object. When none is returned, no
		// preview is created and spriteOverlay is left uncoloured.
		Object goPref = GetComponent<GkRoomAnimator>().GetAnimator( rtype );
		if ( null != goPref ) {
			goRoom = Instantiate( goPref, transform.position, Quaternion.identity ) as GameObject;
			goRoom.transform.parent = transform;
			// A slightly negative local z places the preview just in front of the tile.
			goRoom.transform.localPosition = new Vector3( 0, 0, -0.001f );
			tk2dSprite sprite = goRoom.GetComponent<tk2dSprite>();
			spriteOverlay.color = new Color(0.1f, 0.1f, 0.1f, 1 );
			sprite.scale = new Vector3( 1.7f, 1.7f, 1 );
			goRoom.GetComponent<tk2dSpriteAnimator>().Play( "11" );
		}
	}
	
	Vector2 touchStartPos;
	
	bool bShowingRoomDesc = false;
	
	void TouchDown() {
		bShowingRoomDesc = false;
		// A new press closes any failure message from the previous TouchUp before recording the
		// start point.
		if ( null != msgBox ) msgBox.Cancelled();
		touchStartPos = new Vector2( InputController.mouseX, InputController.mouseY );
	}
	
	void TouchUp() {
		if ( bShowingRoomDesc ) return;
		if ( null == GkGameController.instance ) return;
		// Squared distance is compared with 25, so moving under 5 units counts as a tap: a move of
		// (3, 3) gives 18 and is a tap, while (4, 4) gives 32 and is a drag.
		if ( new Vector2( InputController.mouseX - touchStartPos.x, InputController.mouseY - touchStartPos.y ).sqrMagnitude < 
			25 ) {
			GkGameController.instance.ShowRoomPlacerDesc( this );
			return;
		}
		if ( GkGameController.instance.NumSoulCoins < initCostSoulCoin ) {
			msgBox = MessageBox.ShowMessageBox( MessageBoxEvent.Failed, "Not enough Soul Coins!", "", null, "", "", false );
			return;
		}
		if ( GkGameController.instance.NumBrimstone < ongoingCostBrimstone ) {
			msgBox = MessageBox.ShowMessageBox( MessageBoxEvent.Failed, "Not enough Brimstone!", "", null, "", "", false );
			return;
		}
		if ( GkGameController.instance.NumStyx < ongoingCostStyx ) {
			msgBox = MessageBox.ShowMessageBox( MessageBoxEvent.Failed, "Not enough Styx!", "", null, "", "", false );
			return;
		}
		// All three checks passed, so the costs are taken here, before the menu is told. The
		// Brimstone and Styx charged are the room's ongoing costs.
		GkGameController.instance.NumSoulCoins  -= initCostSoulCoin;
		GkGameController.instance.NumBrimstone -= ongoingCostBrimstone;
		GkGameController.instance.NumStyx      -= ongoingCostStyx;
		
		menuRoomSel.RoomSelTouched( this );
	}
	
	void Clicked() {
	}
	
	void Update () {	
	}
}
