/*
 * Runs one level of the office-management game. Awake collects every floor and portal in the
 * scene, builds a grid of three slots per floor and registers the four built-in rooms. Start then
 * picks music, background and the level target through LevelTarget.instance, fills the briefing
 * text and leaves the game Paused behind the boss panel. While gameState is Running, Update spawns
 * souls at the maw on a timer, moves them from the waiting room to reception and deletes any room
 * queued for removal. AddRoom snaps a dropped room onto one or two slots and DestroyRoom frees
 * them. UI callbacks move gameState between Running, Paused, PlacingRoom, Won, Lost and Aborted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GkGameController : MonoBehaviour
{
    public const int maxFloorCount = 6;
	public static bool soundEnabled;
	public static int musicVolume;
	public static bool showingVideoAd;

	public GameObject goMaw;
	public GameObject goMenuRoomSel;
	public GameObject goMenuTask;
	public GameObject goHades;
	
	public GameObject goBg1;
	public GameObject goBg2;
	public GameObject goBg3;
	
	public GkRoom roomWaiting;
	public GkRoom roomReception;
	public GkRoom roomBrimstone;
	public GkRoom roomStyx;
	
	public tk2dTextMesh textNumSoulPoints;
	public tk2dTextMesh textNumBrimstone;
	public tk2dTextMesh textNumStyx;
	
	public tk2dTextMesh textTaskTitle;
	public tk2dTextMesh textTaskBrief;
	
	/// <summary>
	/// Vertical offset added to a floor's y. AddRoom uses it for placed rooms and SpawnSoul uses it
	/// with groundY for new souls.
	/// </summary>
	public static float groundOffet = -0.2f;
	
	GkOfficeFloor[] allFloors;
	GkPortal[] allPortals;
	/// <summary>
	/// Y of the lowest floor, found in Awake. Every soul spawns at this height.
	/// </summary>
	float groundY;
	/// <summary>
	/// Rooms counted as being in the scene. It starts with the four fixed rooms, AddRoom appends to
	/// it and DestroyRoom removes from it.
	/// </summary>
	List<GkRoom> listAddedRooms = new List<GkRoom>();
	/// <summary>
	/// Soul prefab loaded from Resources in Awake, then cloned by SpawnSoul.
	/// </summary>
	Object objSoul;
	
	/// <summary>
	/// The setter clamps to zero or more and redraws the label with the current culture's group
	/// separators. Setting -50 stores 0, and 12345 shows as "12,345" under an English culture.
	/// </summary>
	public int NumSoulCoins
	{
		get
		{
			return numSoulCoins;
		}
		set
		{
			numSoulCoins = Mathf.Max(0, value);
			textNumSoulPoints.text = numSoulCoins.ToString("n0");
			textNumSoulPoints.Commit();
		}
	}
	
	/// <summary>
	/// Same clamping and label refresh as NumSoulCoins, applied to the brimstone counter.
	/// </summary>
	public int NumBrimstone
	{
		get
		{
			return numBrimstone;
		}
		set
		{
			numBrimstone = Mathf.Max(0, value);
			textNumBrimstone.text = numBrimstone.ToString("n0");
			textNumBrimstone.Commit();
		}
	}
	
	/// <summary>
	/// Same clamping and label refresh, applied to the Styx counter.
	/// </summary>
	public int NumStyx
	{
		get
		{
			return numStyx;
		}
		set
		{
			numStyx = Mathf.Max(0, value);
			textNumStyx.text = numStyx.ToString("n0");
			textNumStyx.Commit();
		}
	}
	
	[HideInInspector]
	public int numPoints;
	
	/// <summary>
	/// Holds -1 only until Start assigns it through the property, which clamps the value to zero or
	/// more.
	/// </summary>
	int numSoulCoins = -1;
	
	int numBrimstone = -1;
	int numStyx = -1;
	
	/// <summary>
	/// Seconds between soul spawns. It is 1 by default, and on time-limit levels Start sets it to
	/// 60 / soulPerMinute, so 50 souls per minute gives 1.2 s.
	/// </summary>
	float soulAddInterval = 1f;
	/// <summary>
	/// Grows by deltaTime each Running frame and is reset to zero by SpawnSoul.
	/// </summary>
	float soulSpawnTimePassed = 0f;
	
	/// <summary>
	/// Souls that have spawned but are not yet claimed. Its count is passed to
	/// roomWaiting.CanAddToWaiting before each spawn. SoulNotFree and SoulReachedDestination remove
	/// entries.
	/// </summary>
	List<GkSoul> listFreeSouls = new List<GkSoul>();
	
	/// <summary>
	/// Slot centres relative to a floor's x, and its length sets how many slots each floor row in
	/// roomSlots has. A two-slot room sits midway between adjacent centres, for example (-1.66 +
	/// -0.04) / 2 = -0.85.
	/// </summary>
	public static float[] roomCenterX = new float[3] {-1.66f, -0.04f, 1.58f};
	
	public static int maxLevelID = 16;
	/// <summary>
	/// Read by Awake and Start. A value of 0 is replaced by 15 in Awake before Start runs.
	/// </summary>
	public static int loadedLevelID = 0;
	
	public eGameState gameState;

	string levelName = "Test";
	string levelBrief = "Testing gameplay";
	
	/// <summary>
	/// Set in Awake, so the last controller to wake is the one other code reaches.
	/// </summary>
	public static GkGameController instance;

	public tk2dTextMesh textMessage;
	public GkRoomDesc roomDesc;
	
	/// <summary>
	/// State that HideRoomDesc puts back. ShowRoomDesc and ShowRoomPlacerDesc overwrite it.
	/// </summary>
	eGameState gameStateBeforeRoomDesc = eGameState.Running;
	
	/// <summary>
	/// Indexed by position in allFloors, not by GkOfficeFloor.floorIndex, and then by slot. Each
	/// cell holds the occupying room or null, and a two-slot room fills both of its cells.
	/// </summary>
	public GkRoom[][] roomSlots;
	
	public MessageBox msgQuit;
	
	[HideInInspector]
	public int numBonus;
	[HideInInspector]
	public int numSoulSpawned = 0;
	[HideInInspector]
	public int numSoulReachedDest = 0;
	
	public GameObject goWin;
	public GameObject goLost;
	public GameObject goWinNext;
	
	/// <summary>
	/// Queued by other code and destroyed at the next Running Update, which keeps the removal out
	/// of the middle of another component's frame.
	/// </summary>
	public GkRoom roomToDelete;

	public List<GameObject> listTutorials = new List<GameObject>();
	
	public GameObject timeLimitTutorial;
	
	/// <summary>
	/// Next entry of listTutorials that NextTutorial will show.
	/// </summary>
	int tutorialToShowIndex = 0;
	
	MusicPlayer mplayer;
	
	public GameObject goButtonNext;
	public GameObject goButtonRetry;
	public GameObject goButtonTasks;
	
	void Awake ()
	{
		// Set before any scene search so that other components' Awake or Start can reach the
		// controller.
		instance = this;
		
		// FindObjectsOfType gives no particular order. Floors are therefore matched by floorIndex
		// in GetFloorAt and by position in AddRoom, not by their array slot.
		allFloors = FindObjectsOfType(typeof(GkOfficeFloor)) as GkOfficeFloor[];
		// One row per floor found, each with as many cells as roomCenterX has centres.
		roomSlots = new GkRoom[allFloors.Length][];
		for(int i = 0; i < roomSlots.Length; i++)
		{
			roomSlots[i] = new GkRoom[GkGameController.roomCenterX.Length];
			for(int j = 0; j < roomSlots[i].Length; j++)
			{
				roomSlots[i][j] = null;
			}
		}
		// Half the visible width in world units: orthographicSize is half the view height, and it
		// is scaled by the aspect ratio. At 1920x1080 with size 5 this gives about 8.89.
		float camSpan = Screen.width * Camera.main.orthographicSize / Screen.height;
		for(int i = 0; i < allFloors.Length; i++)
		{
			Vector3 floorSize = allFloors[i].spriteFloor.GetBounds().size;
			Vector3 floorTxPos = allFloors[i].transform.position;
			// Each floor's x becomes camSpan minus half its sprite width. A 4-unit-wide floor with
			// camSpan 8.89 lands at x 6.89.
			floorTxPos.x = camSpan - floorSize.x / 2;
			allFloors[i].transform.position = floorTxPos;
		}

		allPortals = FindObjectsOfType(typeof(GkPortal)) as GkPortal[];
		
		// Starts at float.MaxValue so that the first floor always lowers it. With no floors it
		// keeps that value.
		groundY = float.MaxValue;
		for(int i = 0; i < allFloors.Length; i++)
		{
			if(allFloors[i].transform.position.y < groundY)
			{
				groundY = allFloors[i].transform.position.y;
			}
		}

		// The fixed rooms are registered so that RoomAddedInScene reports them and DestroyRoom can
		// clear them like placed rooms.
		listAddedRooms.Add(this.roomWaiting);
		listAddedRooms.Add(this.roomReception);
		listAddedRooms.Add(this.roomBrimstone);
		listAddedRooms.Add(this.roomStyx);
		
		this.roomWaiting.roomPlaced = true;
		this.roomReception.roomPlaced = true;
		this.roomBrimstone.roomPlaced = true;
		this.roomStyx.roomPlaced = true;
		
		// Loaded once here so that each spawn only instantiates the prefab.
		objSoul = Resources.Load("Soul");
		
		if(GkGameController.loadedLevelID == 0)
		{
			GkGameController.loadedLevelID = 15;
		}
		
		// Set on every level. Only the endless level also rewires the accept button below.
		msgQuit.bDisableAfterCancelled = true;
		// On the endless level the quit dialog's accept button calls AbortConfirmed, which ends the
		// shift with a score instead of leaving the scene.
		if(GkGameController.loadedLevelID == LevelTarget.endlessLevelIndex)
		{
			msgQuit.buttonAccept.sendMessageTarget = this.gameObject;
			msgQuit.buttonAccept.SendMessageOnClickMethodName = "AbortConfirmed";
		}
	}
	
	/// <summary>
	/// Called once a soul is claimed, so it stops counting toward the waiting-room capacity check.
	/// Removing a soul that is not in the list does nothing.
	/// </summary>
	public void SoulNotFree(GkSoul soul)
	{
		this.listFreeSouls.Remove(soul);
	}
	
	void SpawnSoul()
	{
        Debug.Log("Sould time passed " + soulSpawnTimePassed);

        // Resetting here means the next spawn needs another full interval, even if several
        // intervals have passed.
        this.soulSpawnTimePassed = 0;
		
		// The soul appears at the maw's x, on the lowest floor plus the ground offset, at z -0.2.
		GkSoul soul = (Instantiate(this.objSoul, new Vector3(goMaw.transform.position.x, this.groundY + GkGameController.groundOffet, -0.2f), Quaternion.identity) as GameObject).GetComponent<GkSoul>();
		
        this.listFreeSouls.Add(soul);
		
		numSoulSpawned++;

	}
	
	// Use this for initialization
	void Start ()
	{

        // The message and room-description panels start hidden. The resource counters are seeded
        // from what the fixed Styx and brimstone rooms produce.
        this.textMessage.gameObject.SetActive(false);
        roomDesc.gameObject.SetActive(false);
        
		this.gameStateBeforeRoomDesc = eGameState.Running;
		
		this.NumStyx = this.roomStyx.productStyx;
		this.NumBrimstone = this.roomBrimstone.productBrimstone;
	   
	   // A MusicPlayer must exist in the scene, because the switch below writes to it directly.
	   this.mplayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
	   int bgIndex = 0;
	   switch(GkGameController.loadedLevelID)
	   {
	   case 1:
		   mplayer.inGameTrackIndex = 1;
		   bgIndex = 0;
		   break;
	   case 2:
		   // Random.Range with int arguments excludes the upper bound, so it returns 1 to 999.
		   // Modulo 2 gives 0 or 1, which selects track 2 or 3.
		   mplayer.inGameTrackIndex = 2 + Random.Range(1, 1000) % 2;
		   bgIndex = 1;
		   break;
	   case 0:
	   case 3:
	   case 4:
	   case 5:
	   case 6:
	   case 7:
	   case 8:
	   case 9:
	   case 10:
	   case 11:
	   case 12:
	   case 13:
	   case 14:
	   case 15:
	   case 16:
	   case 17:
	   case 18:
	   case 19:
	   case 20:
		   // Modulo 3 gives 0, 1 or 2, which picks one of the three backgrounds at random. Level 1
		   // always uses background 0 and level 2 always uses background 1.
		   bgIndex = Random.Range(1, 1000) % 3;
		   mplayer.inGameTrackIndex = 2 + Random.Range(1, 1000) % 2;
		   break;
	   }
	   // The endless level and above always use track 3, overriding the random pick, and track 3 is
	   // set to loop.
	   if(LevelTarget.endlessLevelIndex <= GkGameController.loadedLevelID)
	   {
		   mplayer.inGameTrackIndex = 3;
	   }
	   if(mplayer.inGameTrackIndex == 3)
	   {
		   mplayer.bLoopTrackPending = true;
	   }
	   // Only the chosen background is switched on. The other two are left as the scene has them.
	   switch(bgIndex)
	   {
	   case 0:
	   goBg1.SetActive(true);
	   break;
	   
	   case 1:
		   goBg2.SetActive(true);
		   break;
	   
	   case 2:
		   goBg3.SetActive(true);
		   break;
	   }

        mplayer.Pause(true);
		
		// Each level either sets a point target or a time limit on LevelTarget. A level ID with no
		// case keeps the default name and brief and sets no target here.
		switch(GkGameController.loadedLevelID)
		{
		case 0:
			LevelTarget.instance.SetPointTarget(300, 20, 500);
			break;
		
		case 1:
			levelName = "Baby Steps";
			levelBrief = "\tAhh, the new recruit. \nWelcome to Underworld LLC!\nI am your boss, Hades. Pleasure \nto meet you. \nNow, you have been selected from \nthe millions that pass through here \nevery day to become one of my brand \nspanking new Managers. Congratulations!\nNow there should be a tutorial here \nsomewhere...";
			LevelTarget.instance.SetPointTarget(200, 100, 300);
			break;

		case 2:
			levelName = "Big Boy Steps?";
			levelBrief = "\tGood job on that last job.\nAs you can see, the Underworld \nhas changed a lot from the past.\nI mean, you have no real understanding \nof how much its changed, seeing as the\n is your first time coming here, \nbut trust me. \nIt's different.";
			LevelTarget.instance.SetPointTarget(400, 100, 300);
			break;

		case 3:
			levelName = "Devils Work";
			levelBrief = "You know this all used to be rocky\n crags and open pits filled with lava?\nBut with the wonderful advent of \n'Bureaucracy', which I can't take \ncredit for. \nThat was all you guys.\nWith 'Bureaucracy' this whole place\n changed. Suits, concrete and money. \nFantastic.";
			LevelTarget.instance.SetPointTarget(600, 150, 300);
			break;
			
		case 4:
			levelName = "Cross Culture";
			levelBrief = "So I saw what humanity was doing \nin the last century and said to myself, \n“Clearly they are torturing themselves \npretty well, installing all of this red \ntape, obligatory systems for money, \nunfounded privilege, etc.”\nSo I stole it all and set it up down here.\nBeen working pretty well so far.";
			LevelTarget.instance.SetTimeLimit(4, 500, 50, 300);
			break;
			
		case 5:
			levelName = "No Rest";
			levelBrief = "You're doing well, kid. Better than most.\nUsually I'll just get people making \nbuilding filled with Heavenly Choirs, \nnot doling out the judgement to the \nsouls that deserve.\nOr you've been filling the building with \nHeavenly Choirs anyway, I don't know.\nHaven't really been paying attention.";
			LevelTarget.instance.SetPointTarget(800, 200, 300);
			break;

		case 6:
			levelName = "For Some Thing";
			levelBrief = "Productivity is down.\nThis whole world peace thing is \nreally eating into profits.\nWait... are profits even a thing here?\n";
			LevelTarget.instance.SetPointTarget(1200, 300, 200);
			break;
		
		case 7:
			levelName = "Travel";
			levelBrief = "I'm just going upstairs for a jaunt.\nWon't be too long.\nJust need to pick up a few things.\nAnd maybe cause a few disasters.\nSee how my day goes.\n";
			LevelTarget.instance.SetPointTarget(1000, 250, 250);
			break;
			
		case 8:
			levelName = "Borrowed Time";
			levelBrief = "Good job so far. Most people \ndon't make it this far.\nI mean, usually they fail so many \ntimes that I just ended up killing \nthem out of anger.\nBut that won't happen with you.\n";
			LevelTarget.instance.SetTimeLimit(6, 1200, 50, 300);
			break;
		
		case 9:
			levelName = "Misdirected Anger";
			levelBrief = "I am going to murder that intern!\nI asked for a coffee without the \ntears of the innocent.\nNow it tastes all... hopeful.\nThere is no place for hope in hell.";
			LevelTarget.instance.SetPointTarget(1200, 250, 150);
			break;
		
		case 10:
			levelName = "Congestion";
			levelBrief = "I wish the Obsidian Council would \nhurry up and regulate flying traffic.\nKilled four harpies on my way to \nwork this morning.\nBut I was here all morning, wasn't I?!";
			LevelTarget.instance.SetTimeLimit(6, 1500, 60, 150);
			break;
			
		case 11:
			levelName = "Damocles";
			levelBrief = "Scrub up and look presentable.\nWe're getting audited.\nSmile, play nice, and everything \nwill go smoothly.\nI don't want to anger the man \nupstairs again.";
			LevelTarget.instance.SetPointTarget(1500, 300, 200);
			break;
		
		case 12:
			levelName = "Complimentary";
			levelBrief = "I like you.\nYou don't talk much, you get the job \ndone and you're half decent lookings.\nEverything a fallen angel wants in \na lackey.";
			LevelTarget.instance.SetPointTarget(1500, 250, 100);
			break;
			
		case 13:
			levelName = "Dangerous Numbers";
			levelBrief = "Numbers are good across the board.\nThe Obsidian Council will be pleased.\nWhich means I might get a raise.\nYou... you might get an apple. \nHumans like apples, yeah?";
			LevelTarget.instance.SetTimeLimit(8, 1800, 50, 150);
			break;
			
		case 14:
			levelName = "Nearing the End";
			levelBrief = "You've been in my employ almost a year.\nSoon will come the valuations.\nAnd then, the best part of my year, \nthe firing!\nI'm looking forward to it.";
			LevelTarget.instance.SetPointTarget(2000, 300, 200);
			break;
			
		case 15:
			levelName = "Not quite";
			levelBrief = "It seems you have passed through \nthe guillotine unharmed.\nKudos.\nNow keep it up. The blade gets sharper \nevery day it goes without blood.";
			LevelTarget.instance.SetTimeLimit(8, 2000, 50, 150);
			break;
		
		case 16:
			levelName = "You're Here Forever";
			levelBrief = "Looks like you pulled the Infinite Shift.\nBut I'll throw you a bone.\nJust keep going until you can't \ntake anymore.\nThen quit.\nIt's that simple.\nBe mindful however, you're not the \nonly one to pull this shift.\nAnd you don't want to look bad \nin front of your peers, do you?";
			LevelTarget.instance.SetTimeLimit(35204649, int.MaxValue, 60, 500);
			break;
		}
		
		this.textTaskTitle.text = levelName;
		this.textTaskTitle.Commit();
		
		this.textTaskBrief.text = levelBrief;
		this.textTaskBrief.Commit();
		
		LevelTarget target = LevelTarget.instance;
		
		// Read after the switch, so the coins come from the level just configured.
		NumSoulCoins = target.initSoulCoin;
		
		// Only time-limit levels change the spawn interval. Point-target levels keep the 1-second
		// default. A soulPerMinute of 0 would make the interval infinite, and Update's comparison
		// would then never pass.
		if(target.ttype == TargetType.TimeLimit)
		{
			soulAddInterval = 60f / target.soulPerMinute;
			Debug.Log("Sould interval " + soulAddInterval);
		}
		
		// The boss panel is lifted off-screen and UiAnim.Reset is given its scene position to
		// bring it back. The game stays Paused until HideHades.
		Vector3 hadesInitPos = GetInitPosAfterMoving(goHades);
		goHades.SetActive(true);
		
		goHades.GetComponent<GkHadesExpression>().SetLevelID(loadedLevelID);

		goHades.GetComponent<UiAnim>().Reset(hadesInitPos);
		
		this.gameState = eGameState.Paused;
	}

	/// <summary>
	/// Returns the object's current position and moves it to y = 4 × orthographicSize, which is
	/// above the view (size 5 puts it at y 20). Callers hand the returned position to UiAnim.Reset.
	/// </summary>
	Vector3 GetInitPosAfterMoving(GameObject go)
	{
		Vector3 ret = go.transform.position;
		Vector3 pos = ret;
		pos.y = Camera.main.orthographicSize * 4;
		go.transform.position = pos;

		return ret;
	}

	IEnumerator DoDelayedUiReset(GameObject go)
	{
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Linear search by floorIndex. It returns the first match, or null when no floor has that
	/// index.
	/// </summary>
	public GkOfficeFloor GetFloorAt(int index)
	{
		for(int i = 0; i < allFloors.Length; i++)
		{
			if(allFloors[i].floorIndex == index)
			{
				return allFloors[i];
			}
		}
		return null;
	}
	
	public bool RoomAddedInScene(GkRoom room)
	{
		return listAddedRooms.Contains(room);
	}
	
	void Update ()
	{
		
		// On the endless level the aborted state submits the final total every frame it stays
		// aborted, presumably until Won changes the state.
		if(this.gameState == eGameState.Aborted)
		{
			// Only the endless level submits a score from the aborted state. Other levels just
			// stop updating.
			if(GkGameController.loadedLevelID == LevelTarget.endlessLevelIndex)
			{
				LevelTarget.instance.Won(LevelTarget.instance.CalculateTotalPoint());
			}
			return;
		}

		// Paused, PlacingRoom, Won and Lost all freeze spawning, soul movement and deferred room
		// deletion.
		if(this.gameState != eGameState.Running)
		{
			return;
		}

		if(null != this.roomToDelete)
		{
			this.DestroyRoom(this.roomToDelete);
			this.roomToDelete = null;
		}
		
		this.soulSpawnTimePassed += Time.deltaTime;
		
		// A spawn needs the interval to have elapsed, room in the waiting area for the current
		// free souls, and a LevelTarget in the scene. The target is checked only after the other
		// two.
		if(this.soulSpawnTimePassed > this.soulAddInterval 
			&& this.roomWaiting.CanAddToWaiting(this.listFreeSouls.Count)
			&& null != LevelTarget.instance)
		{
            
			// Point-target levels stop after maxNumSoul souls. Time-limit levels spawn with no cap.
			if((LevelTarget.instance.ttype == TargetType.PointReach && numSoulSpawned < LevelTarget.instance.maxNumSoul)
			   || LevelTarget.instance.ttype == TargetType.TimeLimit)
			{
				SpawnSoul();
			}
		}
		
		// When reception can take a soul, CallNext may still return null. Walk is issued only to a
		// soul that is not already walking, so a walking soul does not get a new target every
		// frame.
		if(this.roomReception.CanProceedToReception())
		{
			GkSoul soul = this.roomWaiting.CallNext();
			if(null != soul)
			{
				if(!soul.Walking())
				{
					soul.Walk(this.roomReception.transform.position.x);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the distance from pt0 to the segment linePt1–linePt2, the matching point on the
	/// segment, and whether one exists. lineNorm1 and lineNorm2 are expected to be opposite normals
	/// of the segment.
	/// </summary>
	public static float PointToLineDistance(Vector2 pt0, Vector2 linePt1, Vector2 linePt2, Vector2 lineNorm1, Vector2 lineNorm2, out Vector2 ptOnLine, out bool ptIsInsideLine)
    {
        Vector2 lineVec = linePt2 - linePt1;
        // A segment shorter than about 0.0003 is treated as a point. The result is then the plain
        // distance to linePt1, with the flag set to false.
        if(lineVec.sqrMagnitude < 0.0000001f)
        {
            ptOnLine = linePt1;
            ptIsInsideLine = false;
            return Vector2.Distance(pt0, linePt1);
        }
            
        // Perpendicular distance to the infinite line, from the 2D cross product divided by the
        // length. For the line (0,0)–(2,0) and pt0 (1,1): |2·(0−1) − (0−1)·0| / 2 = 1.
        float dist0 = Mathf.Abs(lineVec.x * (linePt1.y - pt0.y) - (linePt1.x - pt0.x) * lineVec.y) / lineVec.magnitude;

        if(dist0 != 0f)
        {
            // A probe line runs through pt0 along both normals. The segment's ends must fall on
            // opposite sides of it. Continuing the example with normals (0,1) and (0,−1): the
            // probe runs from (1,3) to (1,−1), oj = 4, and the projections are −4 and 4, so their
            // product is negative and the point lies inside.
            Vector2 pt2 = pt0 + dist0*2f*lineNorm1;
            Vector2 pt3 = pt0 + dist0*2f*lineNorm2;
            Vector2 _axis = pt3 - pt2;
            
            float oj = pt2.y*_axis.x - pt2.x*_axis.y;

            float projection0 = linePt1.y * _axis.x - linePt1.x * _axis.y - oj;
            float projection1 = linePt2.y * _axis.x - linePt2.x * _axis.y - oj;
            // A product of zero or more means both ends are on one side of the probe, or one end
            // touches it. In that case the result is float.MaxValue.
            if(projection0 * projection1 >= 0) // 点不在线上
            {
                ptOnLine = linePt1;
                ptIsInsideLine = false;
                return float.MaxValue;
            }
            
            // The two candidate feet lie dist0 along each normal, and the one nearer linePt1 is
            // kept. In the example, (1,2) and (1,0) are tried and (1,0) wins with squared distance
            // 1 against 5.
            Vector2 pt = pt0 + dist0 * lineNorm1;
            Vector2 pt1 = pt0 + dist0 * lineNorm2;
            Vector2 dir1 = pt - linePt1;
            Vector2 dir2 = pt1 - linePt1;
            if(dir1.sqrMagnitude < dir2.sqrMagnitude)
                ptOnLine = pt;
            else 
                ptOnLine = pt1;
        }
        // On the line itself the point must still lie between the two ends.
        else if(Vector2.Dot(pt0 - linePt1, lineVec) < 0 || Vector2.Dot(pt0 - linePt2, lineVec) > 0)
        {
            ptOnLine = linePt1;
            ptIsInsideLine = false;
            return float.MaxValue;
        }
        else
            ptOnLine = linePt1 + lineVec * (pt0 - linePt1).magnitude / lineVec.magnitude;

        ptIsInsideLine = true; // 点在直线上

        return dist0;
    }
	
    /// <summary>
    /// Rooms not in listAddedRooms keep their slot cells untouched but are still refunded and
    /// destroyed. Slot indexes below zero mean unused and are skipped.
    /// </summary>
    public void DestroyRoom(GkRoom room)
    {
		if(listAddedRooms.Contains(room))
		{
			// remove from floor list
			if(room.floorIndex >= 0 && room.gridIndex1 >= 0)
			{
				roomSlots[room.floorIndex][room.gridIndex1] = null;
			}
			if(room.floorIndex >= 0 && room.gridIndex2 >= 0)
			{
				roomSlots[room.floorIndex][room.gridIndex2] = null;
			}
			
			listAddedRooms.Remove(room);
		}
		
		// Refunded first, while the room and its data still exist. The closing HideRoomDesc also
		// restores the state saved when a description was last opened.
		room.RefundDestroy();
		
		Destroy(room.gameObject);
		
		HideRoomDesc();
    }
	
	public void AddRoom(GkRoom room)
	{
		float minDistance = float.MaxValue;
		float floorMinDistance = float.MaxValue;
		float spotX = room.transform.position.x;
		float spotY = room.transform.position.y;
		
		int matchedFloorIndex = -1;
		int matchedGridIndex = -1;
		
		// The lobby, floor 0, is never a target, wherever FindObjectsOfType puts it.
		for(int i = 0; i < allFloors.Length; i++)
		{
			// Picks the floor nearest the drop point's y. At least one floor other than the lobby
			// must exist, or matchedFloorIndex stays -1.
			float dist = Mathf.Abs(allFloors[i].thisTransform.position.y - spotY);
			if(dist < floorMinDistance && allFloors[i].floorIndex != 0)
			{
				floorMinDistance = dist;
				matchedFloorIndex = i;
			}
		}
			
		for(int i = 0; i < roomCenterX.Length; i++)
		{
			// Nearest slot centre in the floor's frame. With the floor at x 0 and the drop at 0.9,
			// the distances are 2.56, 0.94 and 0.68, so slot 2 is chosen.
			float dist = Mathf.Abs(roomCenterX[i] + allFloors[matchedFloorIndex].thisTransform.position.x - spotX);
			if(dist < minDistance)
			{
				minDistance = dist;
				matchedGridIndex = i;
			}
		}
		
		// These seven room types span two adjacent slots. Every other type takes one.
		bool needTwoSlots = room.rtype == RoomType.AbyssView
			|| room.rtype == RoomType.CharonsToll
				|| room.rtype == RoomType.HeavenlyChoir
				|| room.rtype == RoomType.SecurityCheckpoint 
				|| room.rtype == RoomType.SoulGrind 
				|| room.rtype == RoomType.BrimStone
				|| room.rtype == RoomType.Styx;
		
		Vector3 targetPos = room.transform.position;
		
		if(needTwoSlots)
		{
			room.floorIndex = matchedFloorIndex;
			
			if(matchedGridIndex == 0)
			{
				// A drop on the first slot always pairs slots 0 and 1, centred at -0.85.
				targetPos.x = (GkGameController.roomCenterX[0] + GkGameController.roomCenterX[1]) / 2;
				Debug.Log("DoubleRoom0 : " + matchedGridIndex + ", " + targetPos.x);
				
				room.gridIndex1 = 0;
				room.gridIndex2 = 1;
			}
			else if(GkGameController.roomCenterX.Length - 1 == matchedGridIndex)
			{
				// A drop on the last slot pairs it with the one before. With the current centres
				// that is (1.58 + -0.04) / 2 = 0.77.
				targetPos.x = (GkGameController.roomCenterX[GkGameController.roomCenterX.Length - 1] + GkGameController.roomCenterX[GkGameController.roomCenterX.Length - 2]) / 2;
				Debug.Log("DoubleRoomL : " + matchedGridIndex + ", " + targetPos.x);
				
				room.gridIndex1 = GkGameController.roomCenterX.Length - 1;
				room.gridIndex2 = GkGameController.roomCenterX.Length - 2;
			}
			else
			{
				// A middle drop extends toward an empty neighbour. When both neighbours are free,
				// it extends toward the side of the drop point. When neither is free, targetX
				// stays on the middle slot and both slot indexes name the same cell.
				bool leftSideEmpty = null == roomSlots[matchedFloorIndex][matchedGridIndex - 1];
				bool rightSideEmpty = null == roomSlots[matchedFloorIndex][matchedGridIndex + 1];
				int targetX = matchedGridIndex;
				if(leftSideEmpty && rightSideEmpty)
				{
					// Drop at x 0.1 on a floor at x 0 with both neighbours free: 0.1 is greater
					// than -0.04, so the room takes slots 1 and 2 at x 0.77.
					targetX += targetPos.x > GkGameController.roomCenterX[matchedGridIndex] + allFloors[matchedFloorIndex].thisTransform.position.x ? 1 : -1;
				}
				else if(leftSideEmpty)
				{
					targetX--;
				}
				else if(rightSideEmpty)
				{
					targetX++;
				}
				
				targetPos.x = (GkGameController.roomCenterX[matchedGridIndex] + GkGameController.roomCenterX[targetX]) / 2;
				Debug.Log("DoubleRoom : " + matchedGridIndex + ", " + targetPos.x);
				
				room.gridIndex1 = matchedGridIndex;
				room.gridIndex2 = targetX;
			}

		}
		else
		{
			targetPos.x = GkGameController.roomCenterX[matchedGridIndex];
			
			room.floorIndex = matchedFloorIndex;
			room.gridIndex1 = matchedGridIndex;
		}
		// Slot positions are relative until this point. Adding the floor's x gives world
		// coordinates, and y is set to the floor plus the ground offset.
		targetPos.x += allFloors[matchedFloorIndex].thisTransform.position.x;
		targetPos.y = allFloors[matchedFloorIndex].transform.position.y + GkGameController.groundOffet;
		
		room.transform.position = targetPos;
		// Parenting to the floor makes the room move with it.
		room.transform.parent = allFloors[matchedFloorIndex].transform;

		if(room.gridIndex1 >= 0)
		{
			// Writes overwrite whatever room held the cell before.
			roomSlots[room.floorIndex][room.gridIndex1] = room;
		}
		if(room.gridIndex2 >= 0)
		{
			roomSlots[room.floorIndex][room.gridIndex2] = room;
		}
		
        listAddedRooms.Add(room);
		
		// Placement ends the PlacingRoom state that RoomSelClicked entered.
		gameState = eGameState.Running;
	}
	
	/// <summary>
	/// Finds the portal nearest the room's y. It is true only when the room is strictly to the
	/// right of that portal. At least one portal must exist in the scene.
	/// </summary>
	public bool RoomOnRightOfPortal(GkRoom room)
	{
		float minDist = float.MaxValue;
		float spotY = room.transform.position.y;
		
		int portalIndex = -1;
		for(int i = 0; i < allPortals.Length; i++)
		{
			float dist = Mathf.Abs(allPortals[i].thisTransform.position.y - spotY);
			if(dist < minDist)
			{
				minDist = dist;
				portalIndex = i;
			}
		}
		if(allPortals[portalIndex].thisTransform.position.x < room.transform.position.x)
		{
			return true;
		}
		
		return false;
	}
	
	void RoomSelClicked()
	{
		// A second click while already placing a room is ignored, so the menu animation does not
		// restart.
		if(gameState == eGameState.PlacingRoom)
		{
			return;
		}
		gameState = eGameState.PlacingRoom;
		
		Vector3 initPos = GetInitPosAfterMoving(goMenuRoomSel);
		goMenuRoomSel.SetActive(true);
		goMenuRoomSel.GetComponent<UiAnim>().Reset(initPos);
		
		// Cleared so that no selection from an earlier visit carries over.
		GkMenuRoomSel.selectedRoom = null;
	}
	
	/// <summary>
	/// A null room is allowed. Placement still ends and the menu is hidden.
	/// </summary>
	public void RoomPlaceCancelled(GkRoom room)
	{
		if(null != room)
		{
			Destroy(room.gameObject);
		}
		gameState = eGameState.Running;
		
		goMenuRoomSel.GetComponent<UiAnim>().Hide();
	}
	
	void TaskShowClicked()
	{
		// Opening the task panel pauses regardless of the previous state.
		gameState = eGameState.Paused;
				
		Vector3 initPos = GetInitPosAfterMoving(goMenuTask);
		goMenuTask.SetActive(true);
		goMenuTask.GetComponent<UiAnim>().Reset(initPos);
	}
	
	void TaskShowHide()
	{
		// Aborted is kept so that the endless level's score submission in Update continues after
		// the panel closes.
		if(this.gameState != eGameState.Aborted)
		{
			this.gameState = eGameState.Running;
		}
		goMenuTask.GetComponent<UiAnim>().Hide();
	}

	public void HideHades()
	{
		// Level 1 starts its tutorial chain from the first entry, and level 4 shows the time-limit
		// tutorial. Both leave the game Paused until the tutorial resumes it. Every other level
		// resumes at once.
		if(GkGameController.loadedLevelID == 1)
		{
			this.tutorialToShowIndex = 0;
			NextTutorial();
		}
		else if(GkGameController.loadedLevelID == 4)
		{
			this.timeLimitTutorial.SetActive(true);
		}
		else
		{
			gameState = eGameState.Running;
		}
		goHades.GetComponent<UiAnim>().Hide();
	}

	public void ShowMessage(string msg)
	{
		// The text is set after the slide-in starts, so the message appears with its new content.
		Vector3 textPos = GetInitPosAfterMoving(this.textMessage.gameObject);
		this.textMessage.gameObject.SetActive(true);
		textMessage.GetComponent<UiAnim>().Reset(textPos);
		
		this.textMessage.text = msg;
		this.textMessage.Commit();
	}
	
	public void HideMessage()
	{
		textMessage.GetComponent<UiAnim>().Hide();
	}
	
	public void ShowRoomDesc(GkRoom room)
	{
		// Saves the current state and pauses. A second call before HideRoomDesc saves Paused, and
		// the earlier state is lost.
		this.gameStateBeforeRoomDesc = this.gameState;
		gameState = eGameState.Paused;
		
		// The name comes from listNames indexed by the room type's integer value. The two final
		// flags are false for rooms already placed.
		roomDesc.SetRoomData(
			room.gameObject,
			GkRoom.listNames[(int)room.rtype], 
			room.description, 
			room.initCostSoulCoin, 
			room.ongoingCostBrimstone, 
			room.ongoingCostStyx, 
			room.benefitSoulCoin, 
			room.benefitPoint,
			room.ug_initCostSoulCoin, 
			room.ug_ongoingCostBrimstone, 
			room.ug_ongoingCostStyx, 
			room.ug_benefitSoulCoin, 
			room.ug_benefitPoint,
			false,
			false
			);

		Vector3 pos = GetInitPosAfterMoving(roomDesc.gameObject);
		roomDesc.gameObject.SetActive(true);
		roomDesc.GetComponent<UiAnim>().Reset(pos);
	}
	
	public void ShowRoomPlacerDesc(GkRoomPlacer room)
	{
		// Saves the state but does not pause, so play continues while a room is being chosen. The
		// two final flags are true for the placer.
		this.gameStateBeforeRoomDesc = this.gameState;
		
		roomDesc.SetRoomData(
			room.gameObject,
			GkRoom.listNames[(int)room.rtype], 
			room.description, 
			room.initCostSoulCoin, 
			room.ongoingCostBrimstone, 
			room.ongoingCostStyx, 
			room.benefitSoulCoin, 
			room.benefitPoint,
			room.ug_initCostSoulCoin, 
			room.ug_ongoingCostBrimstone, 
			room.ug_ongoingCostStyx, 
			room.ug_benefitSoulCoin, 
			room.ug_benefitPoint,
			true,
			true
			);

		Vector3 pos = GetInitPosAfterMoving(roomDesc.gameObject);
		roomDesc.gameObject.SetActive(true);
		roomDesc.GetComponent<UiAnim>().Reset(pos);
	}
	
	public void HideRoomDesc()
	{
		roomDesc.GetComponent<UiAnim>().Hide();
		// Restores whatever ShowRoomDesc or ShowRoomPlacerDesc saved last.
		gameState = gameStateBeforeRoomDesc;
	}
    void WantToQuit()
    {
        msgQuit.gameObject.SetActive(true);
    }
    
	void AbortConfirmed()
	{
		// The endless level closes the dialog and sets Aborted, so Update submits the total. Any
		// other level returns straight to the task menu scene by its enum index.
		if(GkGameController.loadedLevelID == LevelTarget.endlessLevelIndex)
		{
			if(null != this.msgQuit)
			{
				this.msgQuit.Cancelled();
			}
			this.gameState = eGameState.Aborted;
		}
		else
		{
			Application.LoadLevel((int)eMenuId.Tasks);
		}
	}
    
    /// <summary>
    /// Only closes the dialog. gameState is left as it was.
    /// </summary>
    void QuitCancelled()
    {
        if(null != this.msgQuit)
        {
            this.msgQuit.Cancelled();
        }
    }
	
	public void SoulReachedDestination(GkSoul soul)
	{
		// Points are added before the soul is destroyed, while GetPoint can still read it.
		this.numPoints += soul.GetPoint();
		
        if(this.listFreeSouls.Contains(soul))
        {
            this.listFreeSouls.Remove(soul);
        }
		
		Destroy(soul.gameObject);
		numSoulReachedDest++;
	}
	
	public void Won()
	{
		if(null == LevelTarget.instance)
		{
			return;
		}

		// Order: mark the level done, save its score and time, then unlock the next ID. Level 15
		// unlocks 16, and level 16 unlocks nothing because it equals maxLevelID.
		GkTaskData.MarkCompleted(loadedLevelID);
		
		GkTaskData.SaveScore(loadedLevelID, LevelTarget.instance.finalScore, (int)LevelTarget.instance.secPassed);
		if(loadedLevelID < GkGameController.maxLevelID)
		{
			GkTaskData.MarkOpen(loadedLevelID + 1);
		}

		this.gameState = eGameState.Won;
		goWin.GetComponent<ScreenFader>().FadeIn();
		goWin.SetActive(true);
		
		GkResultScore results = goWin.GetComponent<GkResultScore>();
		results.SetData(LevelTarget.instance.finalScore, 1.0f);

		// The score reaches the leaderboard through the scene's GkEventHandler after the win
		// screen is shown.
		UpdateLeaderboard();
	}
	
	public void Lost()
	{
		// Unlike Won, losing saves nothing. It only shows the loss screen.
		this.gameState = eGameState.Lost;
		
		goLost.GetComponent<ScreenFader>().FadeIn();
		goLost.SetActive(true);
	}
	
	void OnDisable()
	{
	}
	
	void UpdateLeaderboard()
	{
		if(null == LevelTarget.instance)
		{
			return;
		}
		// A GkEventHandler must be in the scene, because the result is used without a check.
		GkEventHandler eventHandler = FindObjectOfType(typeof(GkEventHandler)) as GkEventHandler;
		eventHandler.SaveData(GkGameController.loadedLevelID, LevelTarget.instance.finalScore, (int)LevelTarget.instance.secPassed);
	}
	
	public void LeaderboardDone()
	{
		// Calls arriving in any other state are ignored.
		if(gameState == eGameState.Won || gameState == eGameState.Lost)
		{
			goWinNext.SetActive(true);
			
			// The last level hides the Next button and moves the other two up: the free version
			// omits the last level ID, so its last level is the one before.
			if(GkMenu.bPaidVersion && GkGameController.loadedLevelID == GkGameController.maxLevelID
				|| !GkMenu.bPaidVersion && GkGameController.loadedLevelID == GkGameController.maxLevelID - 1)
			{
				// Retry and Tasks move up by 1.5 units to fill the space left by the hidden Next
				// button.
				goButtonNext.SetActive(false);
				Vector3 newPos = goButtonRetry.transform.position;
				newPos.y += 1.5f;
				goButtonRetry.transform.position = newPos;
				
				newPos = goButtonTasks.transform.position;
				newPos.y += 1.5f;
				goButtonTasks.transform.position = newPos;
			}
		}
	}
	
	void NextTutorial()
	{
		// Each call hides every tutorial and shows the next one. With three entries, calls one to
		// three show entries 0, 1 and 2, and the fourth call hides them all and resumes play. An
		// empty list resumes on the first call.
		if(this.tutorialToShowIndex < listTutorials.Count)
		{
			for(int i = 0; i < listTutorials.Count; i++)
			{
				listTutorials[i].SetActive(false);
			}
		
			listTutorials[tutorialToShowIndex].SetActive(true);
			this.tutorialToShowIndex++;
		}
		else
		{
			for(int i = 0; i < listTutorials.Count; i++)
			{
				listTutorials[i].SetActive(false);
			}
			gameState = eGameState.Running;
		}
	}
	
	void TimeLimitTutShown()
	{
		// Closing the level 4 tutorial resumes play, which HideHades left paused.
		this.timeLimitTutorial.SetActive(false);
		gameState = eGameState.Running;
	}
	
	void LateUpdate()
	{
	}
	
	IEnumerator GameAborted()
	{
		// Waits half a second, then sends LoadTasksMenu to the components on this GameObject.
		yield return new WaitForSeconds(0.5f);
		gameObject.SendMessage("LoadTasksMenu");
	}
	
	public void MakeMeWinner()
	{
		// Goes straight to Won, bypassing any target check.
		this.Won();
	}
}
