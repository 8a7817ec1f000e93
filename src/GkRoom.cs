/*
 * Defines a room placed in the office: it loads its type's costs, description and animated visual,
 * follows the pointer while being placed, and processes the souls that enter it. SetType fills the
 * cost fields from the static GetCosts table and instantiates the prefab that GkRoomAnimator maps
 * to the type, sizing the overlay and click collider to that sprite. During placement, collision
 * callbacks and ValidPos tint the overlay, and Clicked hands the room to the game controller. Once
 * placed, AddSoul queues souls in listInsideSouls. Update plays an enter animation for the front
 * soul and then sends it walking on, while RemoveSoul applies the type's effect: shifting the
 * queue, picking a target floor, or paying points and coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class GkRoom : MonoBehaviour {
	private GameObject goRoom;
	[HideInInspector] public string description;
	[HideInInspector] public int floorIndex = -1;
	[HideInInspector] public int gridIndex1 = -1;
	[HideInInspector] public int gridIndex2 = -1;
	public RoomType rtype;
	public tk2dSlicedSprite spriteOverlay;
	[HideInInspector] public GkOfficeFloor officeFloor;
	[HideInInspector] public GkRoom roomLeft;
	[HideInInspector] public GkRoom roomRight;
	private float timeSoulWaiting = 0;
	private GkGameController gameController;
	[HideInInspector] public bool roomPlaced = false;
	private float startWaitingX = 0.6f;	// start x position for souls. 
	private float soulWidth = 0.3f;		// souls gap in waiting room
	private int numMaxWaiting = 4;	// maximum number of souls in waiting room.
	private float receptionWaitTime = 3; // wait time for one soul in reception
	/// <summary>
	/// Order matters: index 0 is the soul served next, both by CallNext and by Update's animation
	/// step.
	/// </summary>
	private List<GkSoul> listInsideSouls = new List<GkSoul>();	// souls arrived 
	public GameObject goButtonClick;	// place room!
	public GameObject goButtonCancel;
	/// <summary>
	/// Counts colliders overlapping this room while it is being placed; it is clamped so it never
	/// goes below zero.
	/// </summary>
	private int collisionCount = 0;

	/// <summary>
	/// Base stats from GetCosts; the matching ug_ fields replace them wherever bUpgraded is true.
	/// </summary>
	[HideInInspector] public int initCostSoulCoin;
	[HideInInspector] public int ongoingCostBrimstone;
	[HideInInspector] public int ongoingCostStyx;
	[HideInInspector] public int benefitPoint;
	[HideInInspector] public int benefitSoulCoin;
	[HideInInspector] public int productBrimstone;
	[HideInInspector] public int productStyx;
	[HideInInspector] public int ug_initCostSoulCoin;
	[HideInInspector] public int ug_ongoingCostBrimstone;
	[HideInInspector] public int ug_ongoingCostStyx;
	[HideInInspector] public int ug_benefitPoint;
	[HideInInspector] public int ug_benefitSoulCoin;
	[HideInInspector] public int ug_productBrimstone;
	[HideInInspector] public int ug_productStyx;

	/// <summary>
	/// SetType indexes this array with (int)RoomType, so the entries must stay in the enum's
	/// numeric order; the // 4 and // 8 marks give indices.
	/// </summary>
	public static string[] listNames = {
		"WaitingRoom" ,
		"Reception" ,
		"Brimstone" ,
		"Styx" ,
		"Devil Poke" ,		// 4
		"Salesman Spruiker" ,
		"Soul Grind" ,
		"Abyss View" ,
		"Planar Drop" ,		// 8
		"Life Viewer" ,
		"Guestbook Signing" ,
		"Charon's Toll" ,
		"Security Checkpoint" ,
		"Heavenly Choir" ,
		"Spa Treatment" ,
		"Stairway to Heaven" ,
		"Loved Ones" ,
		"Puppy Room"
	};

	/// <summary>
	/// Together the three lists name fourteen distinct types; WaitingRoom, Reception, BrimStone and
	/// Styx appear in none of them.
	/// </summary>
	public static RoomType[] listGoodRooms = {
		RoomType.HeavenlyChoir, RoomType.SpaTreatment, RoomType.StairwayToHeaven, RoomType.LovedOnes, RoomType.PuppyRoom
	};
	public static RoomType[] listEvilRooms = {
		RoomType.DevilPoke, RoomType.SalesmanSpruiker, RoomType.SoulGrind, RoomType.AbyssView, RoomType.PlanarDrop
	};
	public static RoomType[] listNeutralRooms = {
		RoomType.LifeViewer, RoomType.GuestbookSigning, RoomType.CharonsToll, RoomType.SecurityCheckpoint
	};

	// Use this for initialization
	void Awake() {
		// A room without a parent, or whose parent has no GkOfficeFloor, keeps officeFloor null.
		if(null != transform.parent)
			officeFloor = transform.parent.GetComponent<GkOfficeFloor>();
		gameController = FindObjectOfType(typeof(GkGameController)) as GkGameController;
		// The cancel button starts visible; Update hides it for the four core types and once the
		// room is placed.
		goButtonCancel.SetActive(true);
		// Builds the visual from the inspector-set type straight away, so stateAnimator is ready
		// before the first Update.
		SetType(rtype);
	}

	/// <summary>
	/// Static lookup of a type's stats and description, usable before any room exists. Types with
	/// no branch, such as WaitingRoom and Reception, return all zeros and an empty description.
	/// </summary>
	public static void GetCosts(RoomType type, 
		out string desc, 
		out int p_initCostSoulCoin, 
		out int p_ongoingCostBrimstone, 
		out int p_ongoingCostStyx, 
		out int p_benefitPoint, 
		out int p_benefitSoulCoin,
		out int p_productBrimstone,
		out int p_productStyx,
		out int p_ug_initCostSoulCoin, 
		out int p_ug_ongoingCostBrimstone, 
		out int p_ug_ongoingCostStyx, 
		out int p_ug_benefitPoint, 
		out int p_ug_benefitSoulCoin,
		out int p_ug_productBrimstone,
		out int p_ug_productStyx)
	{
		// Every out parameter must be assigned on all paths, so all are zeroed first and each
		// branch sets only the values it needs.
		p_initCostSoulCoin = p_ongoingCostBrimstone = p_ongoingCostStyx 
			= p_benefitPoint = p_benefitSoulCoin 
			= p_productBrimstone = p_productStyx 
			= p_ug_initCostSoulCoin = p_ug_ongoingCostBrimstone = p_ug_ongoingCostStyx 
			= p_ug_benefitPoint = p_ug_benefitSoulCoin
			= p_ug_productBrimstone = p_ug_productStyx
			= 0;
		desc = string.Empty;
		if(type == RoomType.DevilPoke) {
			p_initCostSoulCoin = 35;
			p_ongoingCostBrimstone = 2;
			p_ongoingCostStyx = 1;
			p_benefitPoint = 2;
			p_benefitSoulCoin = 5;
			p_ug_initCostSoulCoin = 75;
			p_ug_ongoingCostBrimstone = 3;
			p_ug_ongoingCostStyx = 1;
			p_ug_benefitPoint = 5;
			p_ug_benefitSoulCoin = 8;
			desc = " An act as old as time, the ‘poke'\n is bringing back the classics of the \n devil to a new generation and a handful \n of pitchfork enthusiasts.";
		}
		else if(type == RoomType.SalesmanSpruiker) {
			p_initCostSoulCoin = 50;
			p_ongoingCostBrimstone = 1;
			p_ongoingCostStyx = 1;
			p_benefitPoint = 0;
			p_benefitSoulCoin = 6;
			p_ug_initCostSoulCoin = 100;
			p_ug_ongoingCostBrimstone = 2;
			p_ug_ongoingCostStyx = 1;
			p_ug_benefitPoint = 1;
			p_ug_benefitSoulCoin = 12;
			desc = " A spruiker plucked from the Well\n of Souls to act in the most heinous\n of ways: trying to sell you something.";
		}
		else if(type == RoomType.SoulGrind) {
			p_initCostSoulCoin = 75;
			p_ongoingCostBrimstone = 2;
			p_ongoingCostStyx = 2;
			p_benefitPoint = -1;
			p_benefitSoulCoin = 10;
			p_ug_initCostSoulCoin = 150;
			p_ug_ongoingCostBrimstone = 3;
			p_ug_ongoingCostStyx = 2;
			p_ug_benefitPoint = 0;
			p_ug_benefitSoulCoin = 18;
			desc = " To cut costs they just took a\n butcher and his grinder and plopped \n them into an office building and told \n him to grind ‘whatever happens to \n walk in'.";
		}
		else if(type == RoomType.AbyssView) {
			p_initCostSoulCoin = 100;
			p_ongoingCostBrimstone = 3;
			p_ongoingCostStyx = 2;
			p_benefitPoint = -2;
			p_benefitSoulCoin = 15;
			p_ug_initCostSoulCoin = 200;
			p_ug_ongoingCostBrimstone = 4;
			p_ug_ongoingCostStyx = 3;
			p_ug_benefitPoint = 0;
			p_ug_benefitSoulCoin = 20;
			desc = " To look out at the infinite view\n is to turn inward and view what \n torments your soul. And it is in that \n instant that you will know why you \n are here.";
		}
		else if(type == RoomType.PlanarDrop) {
			p_initCostSoulCoin = 150;
			p_ongoingCostBrimstone = 4;
			p_ongoingCostStyx = 4;
			p_benefitPoint = -2;
			p_benefitSoulCoin = 18;
			p_ug_initCostSoulCoin = 250;
			p_ug_ongoingCostBrimstone = 5;
			p_ug_ongoingCostStyx = 5;
			p_ug_benefitPoint = -1;
			p_ug_benefitSoulCoin = 30;
			desc = " Step inside and plunge into\n the depths of nothingness, only to\n emerge to a short drop. Trippy.";
		}
		else if(type == RoomType.LifeViewer) {
			p_initCostSoulCoin = 25;
			p_ongoingCostBrimstone = 1;
			p_ongoingCostStyx = 1;
			p_benefitPoint = 1;
			p_benefitSoulCoin = 3;
			p_ug_initCostSoulCoin = 50;
			p_ug_ongoingCostBrimstone = 2;
			p_ug_ongoingCostStyx = 2;
			p_ug_benefitPoint = 2;
			p_ug_benefitSoulCoin = 6;
			desc = " Ever wanted to see how your life\n turned out? What things you did and \n people you screwed over to get to \n where you are? Then sit down and \n watch.";
		}
		else if(type == RoomType.GuestbookSigning) {
			p_initCostSoulCoin = 40;
			p_ongoingCostBrimstone = 1;
			p_ongoingCostStyx = 2;
			p_benefitPoint = 3;
			p_benefitSoulCoin = 4;
			p_ug_initCostSoulCoin = 75;
			p_ug_ongoingCostBrimstone = 2;
			p_ug_ongoingCostStyx = 2;
			p_ug_benefitPoint = 5;
			p_ug_benefitSoulCoin = 8;
			desc = " Sign your name and leave a permanent\n mark in the hereafter to keep you warm\n in your final destination.";
		}
		else if(type == RoomType.SecurityCheckpoint) {
			p_initCostSoulCoin = 50;
			p_ongoingCostBrimstone = 2;
			p_ongoingCostStyx = 2;
			p_benefitPoint = 5;
			p_benefitSoulCoin = 8;
			p_ug_initCostSoulCoin = 100;
			p_ug_ongoingCostBrimstone = 3;
			p_ug_ongoingCostStyx = 3;
			p_ug_benefitPoint = 8;
			p_ug_benefitSoulCoin = 15;
			desc = " After all the terrorist acts,\n security was beefed up. Now step in the \n scanner and hand over any metal you may \n have brought from the material realm.";
		}
		else if(type == RoomType.CharonsToll) {
			p_initCostSoulCoin = 75;
			p_ongoingCostBrimstone = 2;
			p_ongoingCostStyx = 3;
			p_benefitPoint = 3;
			p_benefitSoulCoin = 10;
			p_ug_initCostSoulCoin = 150;
			p_ug_ongoingCostBrimstone = 2;
			p_ug_ongoingCostStyx = 4;
			p_ug_benefitPoint = 5;
			p_ug_benefitSoulCoin = 20;
			desc = " A remnant of the old days when Charon\n took two gold coins as payment, now\n he does it for a solid salary and \n benefits.";
		}
		else if(type == RoomType.HeavenlyChoir) {
			p_initCostSoulCoin = 35;
			p_ongoingCostBrimstone = 1;
			p_ongoingCostStyx = 1;
			p_benefitPoint = 5;
			p_benefitSoulCoin = 2;
			p_ug_initCostSoulCoin = 75;
			p_ug_ongoingCostBrimstone = 1;
			p_ug_ongoingCostStyx = 2;
			p_ug_benefitPoint = 8;
			p_ug_benefitSoulCoin = 5;
			desc = " Melodic singers serenade as you\n glide through, intent on walking by \n and not making eye contact or else \n you'll be guilt tripped in to tipping \n them.";
		}
		else if(type == RoomType.SpaTreatment) {
			p_initCostSoulCoin = 50;
			p_ongoingCostBrimstone = 1;
			p_ongoingCostStyx = 2;
			p_benefitPoint = 6;
			p_benefitSoulCoin = 2;
			p_ug_initCostSoulCoin = 100;
			p_ug_ongoingCostBrimstone = 2;
			p_ug_ongoingCostStyx = 3;
			p_ug_benefitPoint = 10;
			p_ug_benefitSoulCoin = 5;
			desc = " So you're dead! Doesn't mean you\n can't enjoy the high life and get a nice\n bubble bath and a few hours in the steam\n room.";
		}
		else if(type == RoomType.StairwayToHeaven) {
			p_initCostSoulCoin = 75;
			p_ongoingCostBrimstone = 2;
			p_ongoingCostStyx = 2;
			p_benefitPoint = 8;
			p_benefitSoulCoin = 2;
			p_ug_initCostSoulCoin = 150;
			p_ug_ongoingCostBrimstone = 3;
			p_ug_ongoingCostStyx = 2;
			p_ug_benefitPoint = 15;
			p_ug_benefitSoulCoin = 5;
			desc = " No drug allegory here, just your\n standard gilded stairway that leads \n to Heaven. And comes out at the bottom. \n No metaphor here.";
		}
		else if(type == RoomType.LovedOnes) {
			p_initCostSoulCoin = 100;
			p_ongoingCostBrimstone = 3;
			p_ongoingCostStyx = 3;
			p_benefitPoint = 10;
			p_benefitSoulCoin = 5;
			p_ug_initCostSoulCoin = 200;
			p_ug_ongoingCostBrimstone = 4;
			p_ug_ongoingCostStyx = 5;
			p_ug_benefitPoint = 20;
			p_ug_benefitSoulCoin = 5;
			desc = " Paraded before you are your loved\n ones. Don't touch them, they are just\n holograms. Sorry if that ruins the \n illusion.";
		}
		else if(type == RoomType.PuppyRoom) {
			p_initCostSoulCoin = 150;
			p_ongoingCostBrimstone = 2;
			p_ongoingCostStyx = 4;
			p_benefitPoint = 15;
			p_benefitSoulCoin = 6;
			p_ug_initCostSoulCoin = 300;
			p_ug_ongoingCostBrimstone = 4;
			p_ug_ongoingCostStyx = 5;
			p_ug_benefitPoint = 25;
			p_ug_benefitSoulCoin = 8;
			desc = " Ever wanted to play around with a\n room filled with cute little animals?\n Well, it's a good thing you came along \n then.";
		}
		else if(type == RoomType.BrimStone) {
			p_ug_initCostSoulCoin = 200;
			p_productBrimstone = 15;
			p_ug_productBrimstone = 25;
			desc = " The fiery substance that helps to\n power the Underworld, it helps to light \n the lights, heat the water, and create \n rips in space and time for easier \n transportation. It's a wonder material.";
		}
		else if(type == RoomType.Styx) {
			p_ug_initCostSoulCoin = 200;
			p_productStyx = 15;
			p_ug_productStyx = 25;
			desc = " The lifeblood of the Underworld, the\n waters of the river Styx feed the lower \n caste, wash your hair, and is the \n fundamental ingredient in the super fuel \n that created the Well of Souls. \n It's fantastic.";
		}
	}

	public void SetType(RoomType type) {
		// Renames the GameObject to the display name for the type.
		this.name = listNames[(int)type];
		rtype = type;
		GetCosts(rtype, out description, 
			out initCostSoulCoin, 
			out ongoingCostBrimstone, 
			out ongoingCostStyx, 
			out benefitPoint, 
			out benefitSoulCoin,
			out productBrimstone,
			out productStyx,
			out ug_initCostSoulCoin, 
			out ug_ongoingCostBrimstone, 
			out ug_ongoingCostStyx, 
			out ug_benefitPoint, 
			out ug_benefitSoulCoin,
			out ug_productBrimstone,
			out ug_productStyx);
		// Removes the previous visual so that calling SetType again replaces it instead of
		// stacking a second one.
		if(null != goRoom) {
			Destroy(goRoom);
		}
		// When the type has no prefab assigned, the room gets no visual and the fields set below
		// keep their earlier values.
		Object prefab = GetComponent<GkRoomAnimator>().GetAnimator(rtype);
		if(null != prefab) {
			// create actual room
			goRoom = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
			goRoom.transform.parent = this.transform;
			// Centres the visual on the room with a small z offset from the parent's plane.
			goRoom.transform.localPosition = new Vector3(0, 0, 0.001f);
			tk2dSprite sprRoom = goRoom.GetComponent<tk2dSprite>();
			// set overlay
			spriteOverlay.color = new Color(1, 1, 1, 0);
			Vector3 sizeSlSprite = spriteOverlay.GetBounds().size;
			Vector3 colSprRoom = sprRoom.GetBounds().size;
			// New scale is old scale times target size over current size, so the overlay's bounds
			// match the room sprite. Example: overlay 2 wide at scale 1 and room 3 wide gives a
			// scale of 1.5.
			spriteOverlay.scale = new Vector3(colSprRoom.x * spriteOverlay.scale.x / sizeSlSprite.x, 
				colSprRoom.y * spriteOverlay.scale.y / sizeSlSprite.y, 1.0f);
			// set button area
			BoxCollider boxCol = goButtonClick.GetComponent<BoxCollider>();
			boxCol.size = new Vector3(colSprRoom.x, colSprRoom.y, boxCol.size.z);
			sizeAnimSprite = colSprRoom;
			stateAnimator = goRoom.GetComponent<tk2dSpriteAnimator>();
			// Clip names: first digit 1 is idle and 2 is a soul being processed; second digit 1 is
			// base and 2 is upgraded.
			stateAnimator.Play("11");
		}
	}

	// On collider
	public void CoillisionChanged(bool enter) {
		// A placed room ignores collisions, so its tint stays cleared.
		if(roomPlaced)
			return;
		if(enter)
			collisionCount++;
		else
			collisionCount = Mathf.Max(collisionCount - 1, 0);
		// Faint green means the room can be dropped here; strong red means it cannot.
		if(ValidPos()) {
			spriteOverlay.color = new Color(0.5f, 0.9f, 0.5f, 0.1f);
		} else {
			spriteOverlay.color = new Color(0.9f, 0.5f, 0.5f, 0.9f);
		}
	}

	public bool ValidPos() {
		// Valid only with no overlapping colliders and when the controller reports the room as
		// right of the portal.
		return 0 >= collisionCount && gameController.RoomOnRightOfPortal(this);
	}

	public void AddSoul(GkSoul soul) {
		// Production rooms never take souls; the soul is not registered or moved.
		if(rtype == RoomType.BrimStone || rtype == RoomType.Styx) return;
		listInsideSouls.Add(soul);
		soul.EnteredRoom(this);
		gameController.SoulNotFree(soul);
		if(rtype == RoomType.WaitingRoom) {
			// Queue slot is room x + 0.6 - count × 0.3: the first soul stands at x + 0.3, the
			// fourth at x - 0.6.
			soul.Walk(transform.position.x + startWaitingX - listInsideSouls.Count * soulWidth);
		} else if(rtype == RoomType.Reception) {
			if(null != LevelTarget.instance && LevelTarget.instance.ttype == TargetType.TimeLimit) {
				// don't need to wait. send'em to other rooms
				RemoveSoul(soul);
				// Releases the soul at once. RemoveSoul gives it a target floor, then it walks
				// half a visible screen width right of the room, since width/height times
				// orthographic size is half the view width.
				soul.Walk(transform.position.x + Screen.width * Camera.main.orthographicSize / Screen.height);
			}
		}
	}

	public bool CanAddToWaiting(int freeSoulCount) {
		if(rtype != RoomType.WaitingRoom) return false;
		// Strict comparison: 2 inside and 1 free gives 3 < 4, so true; 3 inside and 1 free gives
		// 4, so false.
		return listInsideSouls.Count + freeSoulCount < numMaxWaiting;
	}

	public GkSoul CallNext() {
		// Only peeks at the front soul; it stays queued until RemoveSoul is called.
		if(rtype != RoomType.WaitingRoom || 0 == listInsideSouls.Count)
			return null;
		return listInsideSouls[0];
	}

	public bool CanProceedToReception() {
		if(rtype != RoomType.Reception) return false;
		// The reception serves one soul at a time and accepts the next only when empty.
		return (0 == listInsideSouls.Count);
	}

	/// <summary>
	/// List.Remove does nothing when the soul is absent, but the type effect below still runs.
	/// </summary>
	public void RemoveSoul(GkSoul soul) {
		listInsideSouls.Remove(soul);
		if(rtype == RoomType.WaitingRoom) {
			for(int i = 0; i < listInsideSouls.Count; i++) {
				// Moves the remaining souls up to the same slots AddSoul uses, so the new front
				// stands at x + 0.3.
				listInsideSouls[i].Walk(transform.position.x + startWaitingX - (i + 1) * soulWidth);
			}
		} else if(rtype == RoomType.Reception) {
			// Random.Range with ints excludes the maximum, giving 1 to 999; % 5 gives 0 to 4, so
			// floors 1 to 5. Example: 7 % 5 = 2, so floor 3.
			soul.SetTargetFloor(1 + Random.Range(1, 1000) % 5);
		} else {
			// give attribute points
			soul.AddToPointAttr(bUpgraded ? ug_benefitPoint : benefitPoint);
			if(null != GkGameController.instance) {
				GkGameController.instance.NumSoulCoins += bUpgraded ? ug_benefitSoulCoin : benefitSoulCoin;
			}
		}
	}

	private void Clicked() {
		if(!roomPlaced) {
			// finish placing room
			if(ValidPos()) {
				if(null != GkGameController.instance) {
					GkGameController.instance.HideMessage();
				}
				spriteOverlay.color = new Color(1, 1, 1, 0);
				gameController.AddRoom(this);
				roomPlaced = true;
			}
		} else if(rtype != RoomType.WaitingRoom && rtype != RoomType.Reception) {
			gameController.ShowRoomDesc(this);
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	// upgrade this room!
	[HideInInspector] public bool bUpgraded = false;
	public void Upgrade() {
		if(null == GkGameController.instance)
			return;
		bUpgraded = true;
		// With a soul inside, the clip is left alone; the completion handler in Update then
		// returns to "12" because bUpgraded is set.
		if(!SoulInside()) {
			stateAnimator.Play("12");
		}
		if(rtype == RoomType.BrimStone) {
			// Adds only the difference between upgraded and base output to the controller's total,
			// for example 25 - 15 = 10 brimstone.
			GkGameController.instance.NumBrimstone = GkGameController.instance.NumBrimstone + 
				 ug_productBrimstone - productBrimstone;
		}
		if(rtype == RoomType.Styx) {
			GkGameController.instance.NumStyx = GkGameController.instance.NumStyx + 
				 ug_productStyx - productStyx;
		}
	}

	private tk2dSpriteAnimator stateAnimator;
	private Vector3 sizeAnimSprite;
	private bool bSoulAnimating = false;
	void Update () {
		if(goButtonCancel.activeSelf) {
			if(rtype == RoomType.WaitingRoom || rtype == RoomType.Reception || rtype == RoomType.BrimStone || rtype == RoomType.Styx) {
				goButtonCancel.SetActive(false);
			}
		}
		if(null == GkGameController.instance)
			return;
		// room placing
		if(GkGameController.instance.gameState == eGameState.PlacingRoom && 
			Input.touchCount < 2 && InputController.touchPhase == TouchPhase.Moved &&
			null != GkMenuRoomSel.selectedRoom && this == GkMenuRoomSel.selectedRoom) {
			Vector3 pos = transform.position;
			// The room's current z is passed as the depth, and only x and y are copied back, so
			// the room keeps its depth.
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(InputController.mouseX, InputController.mouseY, pos.z));
			pos.x = mousePos.x;
			pos.y = mousePos.y;
			transform.position = pos;
		}
		// In any state other than Running the animation is paused and soul processing is skipped;
		// it resumes on the first Running frame.
		if(GkGameController.instance.gameState != eGameState.Running) {
			if(null != stateAnimator) {
				stateAnimator.Pause();
			}
			return;
		} else {
			if(null != stateAnimator && stateAnimator.Paused) {
				stateAnimator.Resume();
			}
		}
		if(goButtonCancel.activeSelf && roomPlaced) {
			goButtonCancel.SetActive(false);
		}
		// room item activity
		if(rtype == RoomType.WaitingRoom) {
			// do nothing
		} else if (0 < listInsideSouls.Count) {
			// Only the front soul is handled. A soul hidden for its animation fails the activeSelf
			// check, and bSoulAnimating stops a second animation from starting.
			GkSoul soul = listInsideSouls[0];
			if(soul.gameObject.activeSelf) {
				if(!bSoulAnimating) {
					bSoulAnimating = true;
					soul.gameObject.SetActive(false);
					// do animation here
					stateAnimator.Play(bUpgraded ? "22" : "21");
					stateAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
						bSoulAnimating = false;
						stateAnimator.Play(bUpgraded ? "12" : "11");
						// Clearing the handler stops the idle clip's completion from running this
						// block again.
						stateAnimator.AnimationCompleted = null;
						Vector3 pos = soul.thisTransform.position;
						// Puts the soul just past the room's right edge: room x + half room width
						// + half soul width. Example: x 2, width 3 and soul width 0.4 give 3.7.
						pos.x = transform.position.x + sizeAnimSprite.x / 2 + soul.sizeSprite.x / 2;
						soul.thisTransform.position = pos;
						soul.gameObject.SetActive(true);
						// Passing null marks the soul as no longer inside a room before it walks
						// half a view width to the right.
						soul.EnteredRoom(null);
						soul.Walk(transform.position.x + Screen.width * Camera.main.orthographicSize / Screen.height);
					};
				}		
			}
		}
	}

	public bool SoulInside() {
		return listInsideSouls.Count > 0;
	}

	private void CancelPlacing() {
		if(null == GkGameController.instance)
			return;
		GkGameController.instance.HideMessage();
		gameController.RoomPlaceCancelled(this);
		// Returns the full build coin cost plus the ongoing brimstone and styx amounts.
		GkGameController.instance.NumSoulCoins += initCostSoulCoin;
		GkGameController.instance.NumBrimstone += ongoingCostBrimstone;
		GkGameController.instance.NumStyx += ongoingCostStyx;
	}

	public void RefundDestroy() {
		if(null == GkGameController.instance)
			return;
		// Integer division rounds down: a build cost of 75 refunds 37 coins.
		GkGameController.instance.NumSoulCoins += initCostSoulCoin / 2;
		GkGameController.instance.NumBrimstone += ongoingCostBrimstone;
		GkGameController.instance.NumStyx += ongoingCostStyx;
	}
}
