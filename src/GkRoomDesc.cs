/*
 * Fills a room description panel with a room's name, costs and benefits, and drives its Upgrade
 * and Destroy buttons. SetRoomData must run first: it writes the text meshes, picks between
 * separate cost rows and one resource summary depending on whether the room produces Brimstone or
 * Styx, and stores the room that every later method reads. Upgrade and DestroyObj check
 * conditions, then open a Yes prompt that is given this object and the name UpgradeConfirmed or
 * DestroyConfirmed. Those handlers close the prompt, then change the game controller's resource
 * counts or remove the room. Update greys the Upgrade button whenever GotResourcesToUpgrade fails.
 */
using UnityEngine;

public class GkRoomDesc : MonoBehaviour {
	
	public tk2dTextMesh textName;
	public tk2dTextMesh textDescription;
	public tk2dTextMesh textInitSoulCoin;
	public tk2dTextMesh textOngoingBrimstoneStyx;
	public tk2dTextMesh textBenefitSoulCoin;
	public tk2dTextMesh textBenefitPoint;
	
	public tk2dTextMesh textUgInitSoulCoin;
	public tk2dTextMesh textUgOngoingBrimstoneStyx;
	public tk2dTextMesh textUgBenefitSoulCoin;
	public tk2dTextMesh textUgBenefitPoint;
	public tk2dTextMesh textResources;
	
	public GameObject goButtonUpgrade;
	public GameObject goButtonDestroy;

	/// <summary>
	/// Room passed to the last SetRoomData call. Update does nothing while it is null, but
	/// GotResourcesToUpgrade, Upgrade and both confirm handlers read it without a check, so they
	/// need SetRoomData to have run first.
	/// </summary>
	GameObject	goTargetRoom = null;

	/// <summary>
	/// Confirmation box opened by Upgrade or DestroyObj; each confirm handler calls Cancelled on it
	/// to close it before acting.
	/// </summary>
	MessageBox msgPrompt = null;

	void Start() {
	}
	
	/// <summary>
	/// For Brimstone and Styx rooms, the eight cost and benefit rows are hidden by their parent
	/// objects, and textResources shows one block built from the room's own product fields; of the
	/// int arguments, only ug_initSoulCoin is used on that path. For other rooms every row is shown
	/// with "n0" formatting, so 12000 becomes "12,000 Soul Coins" in an English culture.
	/// </summary>
	public void SetRoomData( GameObject goRoom, string name, string desc,
		int initSoulCoin, int ongoingBrimstone, int ongoingStyx, int benefitSoulCoin, int benefitPoint,
		int ug_initSoulCoin, int ug_ongoingBrimstone, int ug_ongoingStyx, int ug_benefitSoulCoin, int ug_benefitPoint, 
		bool hideDestroyButton, bool hideUpgradeButton ) {
		textName.text = name;
		textName.Commit();
		textDescription.text = desc;
		textDescription.Commit ();
		// groom is null when goRoom has no GkRoom; then the else branch shows all rows and the
		// button overrides at the end are skipped.
		GkRoom groom = goRoom.GetComponent<GkRoom>();
		if ( null != groom && ( groom.rtype == RoomType.BrimStone || groom.rtype == RoomType.Styx ) ) {
			textInitSoulCoin.transform.parent.gameObject.SetActive(false);
			textOngoingBrimstoneStyx.transform.parent.gameObject.SetActive(false);
			textBenefitSoulCoin.transform.parent.gameObject.SetActive(false);
			textBenefitPoint.transform.parent.gameObject.SetActive(false);
			
			textUgInitSoulCoin.transform.parent.gameObject.SetActive(false);
			textUgOngoingBrimstoneStyx.transform.parent.gameObject.SetActive(false);
			textUgBenefitSoulCoin.transform.parent.gameObject.SetActive(false);
			textUgBenefitPoint.transform.parent.gameObject.SetActive(false);

			textResources.gameObject.SetActive(true);
			// For a Brimstone room with productBrimstone 5 and ug_productBrimstone 8, the text
			// reads "Provides 5 units of Brimstone" and "Increased Benefit: 8 Units of Brimstone".
			int productCurrent = groom.rtype == RoomType.BrimStone ? groom.productBrimstone : groom.productStyx;
			int productUpg     = groom.rtype == RoomType.BrimStone ? groom.ug_productBrimstone : groom.ug_productStyx;
			string strRes = groom.rtype == RoomType.BrimStone ? "Brimstone" : "Styx";

			textResources.text = "Provides " + productCurrent + " units of " + strRes + "\n\n" +
				"Upgrade Cost: " + ug_initSoulCoin + " Soul Coins\n" +
				"Increased Benefit: " + productUpg + " Units of " + strRes + " \nTotal";
			textResources.Commit();
			
		}
		else {
			textInitSoulCoin.transform.parent.gameObject.SetActive(true);
			textOngoingBrimstoneStyx.transform.parent.gameObject.SetActive(true);
			textBenefitSoulCoin.transform.parent.gameObject.SetActive(true);
			textBenefitPoint.transform.parent.gameObject.SetActive(true);
			
			textUgInitSoulCoin.transform.parent.gameObject.SetActive(true);
			textUgOngoingBrimstoneStyx.transform.parent.gameObject.SetActive(true);
			textUgBenefitSoulCoin.transform.parent.gameObject.SetActive(true);
			textUgBenefitPoint.transform.parent.gameObject.SetActive(true);

			textResources.gameObject.SetActive(false);

			textInitSoulCoin.text = initSoulCoin.ToString("n0") + " Soul Coins";
			textInitSoulCoin.Commit();
			textOngoingBrimstoneStyx.text = ongoingBrimstone.ToString("n0") + " Brimstone, " + ongoingStyx.ToString("n0")+ " Styx";
			textOngoingBrimstoneStyx.Commit();
			textBenefitSoulCoin.text = benefitSoulCoin.ToString("n0") + " Soul Coins";
			textBenefitSoulCoin.Commit();
			textBenefitPoint.text = benefitPoint.ToString("n0") + " Points";
			textBenefitPoint.Commit();
			
			textUgInitSoulCoin.text = ug_initSoulCoin.ToString("n0") + " Soul Coins";
			textUgInitSoulCoin.Commit();
			textUgOngoingBrimstoneStyx.text = ug_ongoingBrimstone.ToString("n0") + " Brimstone, " + ug_ongoingStyx.ToString("n0") + " Styx";
			textUgOngoingBrimstoneStyx.Commit();
			textUgBenefitSoulCoin.text = ug_benefitSoulCoin.ToString("n0") + " Soul Coins";
			textUgBenefitSoulCoin.Commit();
			textUgBenefitPoint.text = ug_benefitPoint.ToString("n0") + " Points";
			textUgBenefitPoint.Commit();
		}
		// The hide flags set the buttons first, but for a room with a GkRoom the block below
		// overrides them. Resource rooms never show Destroy, and Upgrade is shown exactly when the
		// controller's RoomAddedInScene is true, whatever hideUpgradeButton said.
		goButtonDestroy.SetActive(!hideDestroyButton);
		goButtonUpgrade.SetActive(!hideUpgradeButton);
		goTargetRoom = goRoom;
		if ( null != groom ) {
			if ( groom.rtype == RoomType.BrimStone || groom.rtype == RoomType.Styx ) {
				goButtonDestroy.SetActive(false);
			}
			goButtonUpgrade.SetActive( GkGameController.instance.RoomAddedInScene(groom) );
		}
	}
	
	/// <summary>
	/// Runs the same checks as Upgrade, in the same order, but without messages, so Update can tint
	/// the button. Brimstone and Styx are charged only the rise in ongoing cost: an ongoing cost of
	/// 3 rising to 5 needs 2 in stock. A negative rise always passes.
	/// </summary>
	bool GotResourcesToUpgrade() {
		GkRoom room = goTargetRoom.GetComponent<GkRoom>();
		if ( null == room ) return false;
		if ( room.bUpgraded ) return false;
		if ( room.SoulInside() ) return false;
		if ( GkGameController.instance.NumSoulCoins < room.ug_initCostSoulCoin ) return false;
		if ( GkGameController.instance.NumBrimstone < room.ug_ongoingCostBrimstone - room.ongoingCostBrimstone ) return false;
		if ( GkGameController.instance.NumStyx < room.ug_ongoingCostStyx - room.ongoingCostStyx ) return false;

		return true;
	}
	
	/// <summary>
	/// Shows a message for the first failed check and stops. If every check passes, it opens a Yes
	/// prompt aimed at UpgradeConfirmed and keeps it in msgPrompt; nothing is charged yet.
	/// </summary>
	void Upgrade() {
		if ( null == GkGameController.instance ) return;
		GkRoom room = goTargetRoom.GetComponent<GkRoom>();
		if ( null != room ) {
			if ( room.bUpgraded ) {
				MessageBox.ShowMessageBox( MessageBoxEvent.None, "Already upgraded", "", null, "", "", false );
				return;
			}
			if ( room.SoulInside() ) {
				MessageBox.ShowMessageBox( MessageBoxEvent.None, "Cannot upgrade when a soul\nis inside the room!", "", null, "", "", false );
				return;
			}
			if ( GkGameController.instance.NumSoulCoins < room.ug_initCostSoulCoin ) {
				MessageBox.ShowMessageBox( MessageBoxEvent.None, "Not enough soul coins.\nRequired " + room.ug_initCostSoulCoin, "", null, "", "", false );
				return;
			}
			if ( GkGameController.instance.NumBrimstone < room.ug_ongoingCostBrimstone - room.ongoingCostBrimstone ) {
				MessageBox.ShowMessageBox( MessageBoxEvent.None, "Not enough Brimstone.\nRequired " + ( room.ug_ongoingCostBrimstone - room.ongoingCostBrimstone ), "", null, "", "", false );
				return;
			}
			if ( GkGameController.instance.NumStyx < room.ug_ongoingCostStyx - room.ongoingCostStyx ) {
				MessageBox.ShowMessageBox( MessageBoxEvent.None, "Not enough Styx.\nRequired " + ( room.ug_ongoingCostStyx - room.ongoingCostStyx ), "", null, "", "", false );
				return;
			}
			msgPrompt = MessageBox.ShowMessageBox(MessageBoxEvent.None, "Are you sure you\nwant to upgrade this\nroom?", "Yes", gameObject,
				"UpgradeConfirmed", "", false );
		}
	}

	/// <summary>
	/// Deducts the same amounts Upgrade checked, then calls room.Upgrade and announces it using the
	/// room type's entry in GkRoom.listNames. The checks are not rerun here; only those made when
	/// the prompt opened apply.
	/// </summary>
	void UpgradeConfirmed() {
		if ( null == GkGameController.instance ) return;
		if ( null != msgPrompt ) msgPrompt.Cancelled();
		GkRoom room = goTargetRoom.GetComponent<GkRoom>();
		if ( null != room ) {
			GkGameController.instance.NumSoulCoins -= room.ug_initCostSoulCoin;
			GkGameController.instance.NumBrimstone -= room.ug_ongoingCostBrimstone - room.ongoingCostBrimstone;
			GkGameController.instance.NumStyx 		-= room.ug_ongoingCostStyx - room.ongoingCostStyx;
			room.Upgrade();
			MessageBox.ShowMessageBox( MessageBoxEvent.None, GkRoom.listNames[(int)(room.rtype)] + " upgraded!", "", null, "", "", false );
		}
	}

	/// <summary>
	/// Asks for confirmation with no checks at all; the soul-inside check happens only after Yes,
	/// in DestroyConfirmed.
	/// </summary>
	void DestroyObj() {
		msgPrompt = MessageBox.ShowMessageBox(MessageBoxEvent.None, "Are you sure you\nwant to desotry this\nroom?", "Yes", gameObject,
			"DestroyConfirmed", "", false );
	}

	void DestroyConfirmed() {
		// The prompt is closed first, so it goes away even if the controller is missing and
		// nothing else happens.
		if ( null != msgPrompt ) msgPrompt.Cancelled();
		if ( null == GkGameController.instance ) return;
		GkRoom room = goTargetRoom.GetComponent<GkRoom>();
		if ( null != room ) {
			if ( room.SoulInside() ) {
				MessageBox.ShowMessageBox( MessageBoxEvent.None, "Cannot destroy when a soul\nis inside the room!", "", null, "", "", false );
				return;
			}

			// Removal is left to the controller's DestroyRoom; this panel only reports the result.
			GkGameController.instance.DestroyRoom( room );
			MessageBox.ShowMessageBox( MessageBoxEvent.None, "Room deleted!", "", null, "", "", false );
		}
	}
	
	/// <summary>
	/// Once a room is set, this retints the child sliced sprite of the Upgrade button every frame
	/// while the button is active: white when an upgrade is allowed and affordable, gray otherwise.
	/// The tint therefore follows resource changes while the panel stays open.
	/// </summary>
	void Update () {
		if ( null == goTargetRoom ) return;
		if ( null == GkGameController.instance ) return;
		if ( GotResourcesToUpgrade() ) {
			if ( goButtonUpgrade.activeSelf ) {
				goButtonUpgrade.GetComponentInChildren<tk2dSlicedSprite>().color = Color.white;
			}
		}
		else {
			if ( goButtonUpgrade.activeSelf ) {
				goButtonUpgrade.GetComponentInChildren<tk2dSlicedSprite>().color = Color.gray;
			}
		}
	}
}
