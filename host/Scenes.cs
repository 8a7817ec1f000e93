// Part of the host, the stand-in for the Unity player and the game's scenes: the eight scenes in build
// order (eMenuId), built in code with placeholder art and wired as the scripts expect.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Engine calls Build with a scene index, because Program.Run sets it as the scene builder.
/// </summary>
static class Scenes
{
	public static void Build(int index)
	{
		// An index with no matching case builds nothing, which leaves the scene empty.
		switch((eMenuId)index)
		{
		case eMenuId.Title: Title(); break;
		case eMenuId.Main: MainMenu(); break;
		case eMenuId.Tasks: Tasks(); break;
		case eMenuId.Options: Options(); break;
		case eMenuId.CoWorkersBragging: CoWorkers(); break;
		case eMenuId.LeaveOffice: LeaveOffice(); break;
		case eMenuId.GamePlay: GamePlay(); break;
		case eMenuId.GameLoader: Loader(); break;
		}
	}

	/// <summary>Camera, input, the UI manager and the scene's GkMenu, which the menu buttons call.</summary>
	static GameObject Common(eMenuId id)
	{
		// The camera sits at z -10. The scenes place backgrounds at z 10, floors at 1, and panels
		// at -2, -3 and -4, with the most negative ones meant to cover the others.
		Obj("Main Camera", null, 0, 0, -10f).AddComponent<Camera>();
		Obj("Input", null, 0, 0).AddComponent<InputController>();
		Obj("UI", null, 0, 0).AddComponent<tk2dUIManager>();
		GameObject menu = Obj("Menu", null, 0, 0);
		// Each scene's menu buttons send their messages to this object, and thisMenu tells its
		// GkMenu which menu it is running.
		menu.AddComponent<GkMenu>().thisMenu = id;
		return menu;
	}

	static void Title()
	{
		GameObject menu = Common(eMenuId.Title);
		Text("Title", null, 0, 2f, "Welcome to your first day in the office");
		Button("Start", null, 0, -1f, menu, "LoadMainMenu");
	}

	static void MainMenu()
	{
		GameObject menu = Common(eMenuId.Main);
		Text("Header", null, 0, 4f, "Main Menu");
		Button("Tasks", null, 0, 2f, menu, "LoadTasksMenu");
		Button("Options", null, 0, 1f, menu, "LoadOptionMenu");
		Button("Co-workers", null, 0, 0f, menu, "LoadBraggingMenu");
		Button("Leave Office", null, 0, -1f, menu, "LoadLeaveOfficeMenu");
		Button("Title", null, 0, -3f, menu, "LoadTitleMenu");
	}

	/// <summary>A scrolling list of level buttons, built by GkTaskMenu from the ButtonTask prefab.</summary>
	static GameObject LevelList(string name, float x)
	{
		// GkTaskMenu builds its task buttons under this object. CoWorkers adds GkBraggingMenu to
		// the same object so it finds those buttons among its children.
		GameObject list = Obj(name, null, x, 0);
		list.AddComponent<ScreenScroller>();
		list.AddComponent<GkTaskMenu>();
		return list;
	}

	static void Tasks()
	{
		GameObject menu = Common(eMenuId.Tasks);
		Text("Header", null, -6.5f, 4.4f, "Tasks");
		LevelList("Task List", 0f);
		// The objective text sits on the right half at x 5.5, clear of the list at x 0.
		GameObject objective = Obj("Objective", null, 5.5f, 0.5f);
		objective.AddComponent<GkMenuObjective>().textTask = Text("Objective Text", objective.transform, 0, 0);
		Button("Back", null, 7f, -4.3f, menu, "LoadMainMenu");
	}

	static void Options()
	{
		GameObject menu = Common(eMenuId.Options);
		GkOptionMenu options = Obj("Options", null, 0, 0).AddComponent<GkOptionMenu>();
		Text("Header", null, 0, 4f, "Options");
		tk2dUIItem music = Button("Music", null, 0, 2f, null, "", 6f, 0.6f);
		// The Music button doubles as a scrollbar: Button supplies its collider and background,
		// and scrolling sends "MusicVolChanged" to the Options object.
		options.scrollMusic = music.gameObject.AddComponent<tk2dUIScrollbar>();
		options.scrollMusic.sendMessageTarget = options.gameObject;
		options.scrollMusic.SendMessageOnScrollMethodName = "MusicVolChanged";
		// The Sound button becomes a toggle that sends "SoundToggled" to the Options object.
		options.toggleSound = Button("Sound", null, 0, 0.5f, null, "").gameObject.AddComponent<tk2dUIToggleButton>();
		options.toggleSound.sendMessageTarget = options.gameObject;
		options.toggleSound.SendMessageOnToggleMethodName = "SoundToggled";
		Button("Credits", null, 0, -1f, options.gameObject, "ShowCredits");
		Button("Back", null, 7f, -4.3f, menu, "LoadMainMenu");

		// The credits panel starts hidden at z -3, in front of the options buttons. Its 17.75 by
		// 10 background spans the whole area the host treats as on screen. ShowCredits and
		// HideCredits both go to the Options object.
		options.goCredits = Off(Obj("Credits Panel", null, 0, 0, -3f));
		Sprite<tk2dSlicedSprite>("Background", options.goCredits.transform, 0, 0, 17.75f, 10f);
		// The roll starts at y -5, the bottom edge. Line n sits at local y -2(n-1), so the fifth
		// line starts at world y -13.
		GameObject roll = Obj("Credits Roll", options.goCredits.transform, 0, -5f);
		roll.AddComponent<CreditScroller>();
		string[] lines = { "Credits", "Design and Code: the office team", "Art: the office team", "Music: the office team", "Thanks for playing!" };
		for(int i = 0; i < lines.Length; i++)
			Text("Credits Line " + (i + 1), roll.transform, 0, -2f * i, lines[i]);
		Button("Close", options.goCredits.transform, 7f, -4.3f, options.gameObject, "HideCredits");
	}

	static void CoWorkers()
	{
		GameObject menu = Common(eMenuId.CoWorkersBragging);
		Text("Header", null, -4.5f, 4.4f, "Co-workers");
		// The level list takes the left half at x -4.5, and the right panel is anchored at x 4.
		GameObject list = LevelList("Level List", -4.5f);
		list.AddComponent<GkBraggingMenu>().trRightPanel = Obj("Right Panel", null, 4f, 0).transform;
		Button("Back", null, -7.5f, -4.3f, menu, "LoadMainMenu");
	}

	static void LeaveOffice()
	{
		GameObject menu = Common(eMenuId.LeaveOffice);
		Text("Question", null, 0, 2f, "Leaving the office already?");
		Button("Leave", null, 0, 0f, menu, "ExitClicked");
		Button("Back", null, 0, -1.5f, menu, "LoadMainMenu");
	}

	static void Loader()
	{
		Common(eMenuId.GameLoader);
		Text("Loading", null, 0, 1f, "Loading...");
		GameObject loader = Obj("Loader", null, 0, 0);
		// The progress bar object starts hidden, and MenuLoader holds its bar component.
		loader.AddComponent<MenuLoader>().loadProgressBar = Off(Obj("Progress", loader.transform, 0, -1f)).AddComponent<tk2dUIProgressBar>();
	}

	static void GamePlay()
	{
		GameObject game = Common(eMenuId.GamePlay);
		// The menu buttons and the in-game buttons all target this object, which also holds
		// GkGameController and LevelTarget.
		game.name = "Game";
		GkGameController gc = game.AddComponent<GkGameController>();
		LevelTarget target = game.AddComponent<LevelTarget>();

		// The three backgrounds are built hidden.
		gc.goBg1 = Background(1);
		gc.goBg2 = Background(2);
		gc.goBg3 = Background(3);

		// Floor 0 is the lobby; each floor has a portal left of its three room slots. They are built top
		// floor first, as Unity's FindObjectsOfType promises no order.
		Transform lobby = null;
		for(int i = GkGameController.maxFloorCount - 1; i >= 0; i--)
		{
			// Floor i sits at y -4.2 + 1.45i: floor 0 at -4.2, floor 1 at -2.75 and floor 2 at
			// -1.3.
			GameObject f = Obj("Floor " + i, null, 0, -4.2f + 1.45f * i, 1f);
			GkOfficeFloor floor = f.AddComponent<GkOfficeFloor>();
			floor.floorIndex = i;
			floor.spriteFloor = f.AddComponent<tk2dSprite>();
			// The lobby floor spans the full 17.75 width, while each upper floor is 10 wide.
			floor.spriteFloor.size = new Vector2(i == 0 ? 17.75f : 10f, 1.4f);
			// The lobby's portal is at x 6 on the right and is not inward. Every upper floor's
			// portal is at x -4.2, left of its room slots, and is inward.
			GameObject portal = Obj("Portal", f.transform, i == 0 ? 6f : -4.2f, 0, -0.05f);
			portal.AddComponent<GkPortal>().isInwardType = i > 0;
			Sprite<tk2dSlicedSprite>("Swirl", portal.transform, 0, 0, 0.8f, 1.2f);
			GameObject trigger = Obj("Trigger", portal.transform, 0, -0.1f);
			trigger.AddComponent<GkTrigger>();
			Box(trigger, 0.6f, 1f, 4f, true);
			// Floor 0 is the loop's last pass, so lobby is set only once the loop ends, and the
			// lobby setup below depends on it.
			if(i == 0) lobby = f.transform;
		}
		// No room can be placed over the lobby.
		lobby.gameObject.AddComponent<GkDestination>();
		// The lobby trigger spans the lobby's full width with its center 0.2 below the floor's.
		Box(lobby.gameObject, 17.75f, 1f, 4f, true).center = new Vector3(0, -0.2f, 0);
		// The maw sits at x -8.2, near the left edge, and turns at speed 30.
		gc.goMaw = Sprite<tk2dSprite>("Maw", lobby, -8.2f, -0.2f, 1.2f, 1.2f).gameObject;
		gc.goMaw.AddComponent<ObjRotator>().speed = 30f;
		// The four lobby rooms sit at x -5, -2.2, 0.8 and 3.5.
		gc.roomWaiting = LobbyRoom(RoomType.WaitingRoom, -5f, lobby);
		gc.roomReception = LobbyRoom(RoomType.Reception, -2.2f, lobby);
		gc.roomBrimstone = LobbyRoom(RoomType.BrimStone, 0.8f, lobby);
		gc.roomStyx = LobbyRoom(RoomType.Styx, 3.5f, lobby);

		// The HUD texts are split between the controller and the level target, so both must exist
		// before this call.
		Hud(gc, target);

		gc.textMessage = Text("Message", null, 0, 3f);
		gc.textMessage.gameObject.AddComponent<UiAnim>();
		gc.goMenuRoomSel = RoomMenu();
		gc.roomDesc = RoomDesc(game);

		gc.goMenuTask = Panel("Task Panel", true);
		// The panel's GkMenuInGameObjective points back at the panel itself.
		gc.goMenuTask.AddComponent<GkMenuInGameObjective>().goPanel = gc.goMenuTask;
		gc.textTaskBrief = Text("Brief", gc.goMenuTask.transform, 0, 1.2f);
		GkGameObjective objective = Obj("Objective", gc.goMenuTask.transform, 0, -2.2f).AddComponent<GkGameObjective>();
		objective.textObjective = Text("Objective Text", objective.transform, -2f, 0);
		objective.completenessToggle = Button("Completed", objective.transform, 3f, 0, null, "").gameObject.AddComponent<tk2dUIToggleButton>();
		// Close sends "TaskShowHide" to Game.
		Button("Close", gc.goMenuTask.transform, 5f, -3.5f, game, "TaskShowHide");

		gc.goHades = Panel("Hades", true);
		GkHadesExpression hades = gc.goHades.AddComponent<GkHadesExpression>();
		hades.textTitle = Text("Title", gc.goHades.transform, 0, 3.6f);
		hades.spriteExpression = Sprite<tk2dSprite>("Expression", gc.goHades.transform, -5f, 0, 3f, 4f);
		hades.textLine = Text("Line", gc.goHades.transform, 1.5f, 0.8f);
		// Next sends "NextClicked" to the Hades panel itself, where GkHadesExpression lives.
		Button("Next", gc.goHades.transform, 5.5f, -3.4f, gc.goHades, "NextClicked");

		string[] tutorials = {
			"Souls come out of the maw, wait in the waiting room\nand are sent up to a floor by reception.",
			"Tap Rooms, then drag a room out of the menu to buy it\nand drag it onto a floor, right of the portal.",
			"Each room a soul visits adds its points and soul coins.\nEarn the points needed before the souls run out!" };
		for(int i = 0; i < tutorials.Length; i++)
		{
			// Each tip gets its own non-sliding 12 by 5 panel, added to listTutorials in tip
			// order, so index 0 holds the maw tip.
			GameObject panel = Panel("Tutorial " + (i + 1), false, 12f, 5f);
			TutorialBox box = panel.AddComponent<TutorialBox>();
			Text("Tip", panel.transform, 0, 0.8f, tutorials[i]);
			// The two arrows flank the tip at x -5 and 5, level with its text.
			box.arrow1 = Arrow(panel.transform, -5f, ArrowMoveDirection.Left);
			box.arrow2 = Arrow(panel.transform, 5f, ArrowMoveDirection.Right);
			Button("Next", panel.transform, 4.5f, -1.8f, game, "NextTutorial");
			gc.listTutorials.Add(panel);
		}
		gc.timeLimitTutorial = Panel("Time Limit Tutorial", false, 12f, 5f);
		Text("Tip", gc.timeLimitTutorial.transform, 0, 0.8f, "This task has a time limit: earn the points needed\nbefore the time runs out.");
		// OK sends "TimeLimitTutShown" to Game.
		Button("OK", gc.timeLimitTutorial.transform, 4.5f, -1.8f, game, "TimeLimitTutShown");

		// The quit box is assembled by hand rather than from the MessageBox prefab, with Yes and
		// No wired to Game. At z -4 it sits in front of the panels at -2.
		GameObject quit = Off(Obj("Quit Box", null, 0, 0, -4f));
		gc.msgQuit = quit.AddComponent<MessageBox>();
		quit.AddComponent<PopupMenu>();
		Sprite<tk2dSlicedSprite>("Background", quit.transform, 0, 0, 8f, 4f);
		gc.msgQuit.textMessage = Text("Question", quit.transform, 0, 0.8f, "Do you really want to quit this task?");
		gc.msgQuit.buttonAccept = Button("Yes", quit.transform, -1.5f, -1.2f, game, "AbortConfirmed");
		gc.msgQuit.buttonCancel = Button("No", quit.transform, 1.5f, -1.2f, game, "QuitCancelled");

		// The win panel's score and time texts are registered with its ScreenFader through Faded.
		gc.goWin = Result("Win Panel", "Task Complete!");
		gc.goWin.AddComponent<GkResultScore>().textScore = Faded(gc.goWin, Text("Score", gc.goWin.transform, 0, 1.5f));
		target.textWinTimeTaken = Faded(gc.goWin, Text("Win Time", gc.goWin.transform, 0, 0.5f));
		// Next, Retry and Tasks are grouped under one object that starts hidden, apart from the
		// faded texts, so they can be shown on their own.
		gc.goWinNext = Off(Obj("Win Buttons", gc.goWin.transform, 0, 0));
		gc.goButtonNext = Button("Next", gc.goWinNext.transform, 0, -1f, game, "LoadNextLevel").gameObject;
		gc.goButtonRetry = Button("Retry", gc.goWinNext.transform, 0, -2f, game, "Retry").gameObject;
		gc.goButtonTasks = Button("Tasks", gc.goWinNext.transform, 0, -3f, game, "LoadTasksMenu").gameObject;

		gc.goLost = Result("Lose Panel", "Task Failed");
		// The lose panel's buttons are direct children, so they appear together with the panel.
		target.textLoseReason = Faded(gc.goLost, Text("Reason", gc.goLost.transform, 0, 1f));
		Button("Retry", gc.goLost.transform, 0, -1f, game, "Retry");
		Button("Tasks", gc.goLost.transform, 0, -2f, game, "LoadTasksMenu");
	}

	static GameObject Background(int index)
	{
		// Each background is 16 by 9 at z 10, behind the floors at z 1.
		tk2dSprite bg = Sprite<tk2dSprite>("Background " + index, null, 0, 0, 16f, 9f);
		bg.transform.localPosition = new Vector3(0, 0, 10f);
		bg.gameObject.AddComponent<InGameBgPlacer>();
		return Off(bg.gameObject);
	}

	static GkRoom LobbyRoom(RoomType type, float x, Transform lobby)
	{
		// The room is built from the registered Room prefab, then its type is set, then it is
		// parented to the lobby.
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("Room"));
		go.GetComponent<GkRoom>().rtype = type;
		go.transform.parent = lobby;
		// Local z -1.1 under the lobby at z 1 gives world z -0.1, which puts the room in front of
		// its floor.
		go.transform.localPosition = new Vector3(x, GkGameController.groundOffet, -1.1f);
		return go.GetComponent<GkRoom>();
	}

	static tk2dSprite Arrow(Transform parent, float x, ArrowMoveDirection direction)
	{
		// The arrows sit at y 0.8, level with the tip text.
		tk2dSprite arrow = Sprite<tk2dSprite>("Arrow", parent, x, 0.8f, 0.8f, 0.5f);
		arrow.gameObject.AddComponent<ArrowPointer>().direction = direction;
		return arrow;
	}

	static void Hud(GkGameController gc, LevelTarget target)
	{
		// The HUD sits at z -1 and uses two rows near the top edge, at y 4.6 and 4.05.
		Transform hud = Obj("HUD", null, 0, 0, -1f).transform;
		gc.textNumSoulPoints = Text("Soul Coins", hud, -7.2f, 4.6f);
		gc.textNumBrimstone = Text("Brimstone", hud, -4.6f, 4.6f);
		gc.textNumStyx = Text("Styx", hud, -2.2f, 4.6f);
		target.textPointTarget = Text("Points Needed", hud, 1f, 4.6f);
		target.textPointReached = Text("Points Gained", hud, 5f, 4.6f);
		gc.textTaskTitle = Text("Task Title", hud, -7.2f, 4.05f);
		target.textSoulRemaining = Text("Souls", hud, -3.5f, 4.05f);
		target.textTimeRemaining = Text("Time Remaining", hud, 0.3f, 4.05f);
		target.textTimeTaken = Text("Time Taken", hud, 3f, 4.05f);
		Button("Rooms", hud, 5.6f, 4.05f, gc.gameObject, "RoomSelClicked", 1.2f, 0.5f);
		Button("Task", hud, 6.9f, 4.05f, gc.gameObject, "TaskShowClicked", 1.2f, 0.5f);
		// Quit is the rightmost HUD button, at x 8.2, and also gets iOSDeviceAlignment.
		Button("Quit", hud, 8.2f, 4.05f, gc.gameObject, "WantToQuit", 1.2f, 0.5f).gameObject.AddComponent<iOSDeviceAlignment>();
	}

	static GameObject RoomMenu()
	{
		// The room menu is a sliding 17.5 by 9.5 panel whose own transform serves as trBg.
		GameObject menu = Panel("Room Menu", true, 17.5f, 9.5f);
		GkMenuRoomSel sel = menu.AddComponent<GkMenuRoomSel>();
		sel.trBg = menu.transform;
		// All three rows start at the panel's origin.
		sel.goPanelGoodRooms = Row("Good Rooms", menu.transform);
		sel.goPanelNeutralRooms = Row("Neutral Rooms", menu.transform);
		sel.goPanelEvilRooms = Row("Evil Rooms", menu.transform);
		// Cancel sends "Cancel" to the room menu itself.
		Button("Cancel", menu.transform, 6.5f, -4f, menu, "Cancel");
		return menu;
	}

	static GameObject Row(string name, Transform menu)
	{
		GameObject row = Obj(name, menu, 0, 0);
		// Each row's label is named after the row plus " Label", for example "Good Rooms Label",
		// and sits at x 5.5.
		Text(name + " Label", row.transform, 5.5f, 0, name);
		return row;
	}

	static GkRoomDesc RoomDesc(GameObject game)
	{
		GameObject panel = Panel("Room Info", true);
		GkRoomDesc desc = panel.AddComponent<GkRoomDesc>();
		Transform p = panel.transform;
		desc.textName = Text("Name", p, 0, 3.6f);
		desc.textDescription = Text("Description", p, 0, 2.3f);
		// The base figures form the left column at x -3.5 and the upgrade figures the right column
		// at x 3. They share rows at y 0.6, 0, -0.6 and -1.2.
		desc.textInitSoulCoin = Figure("Cost", p, -3.5f, 0.6f);
		desc.textOngoingBrimstoneStyx = Figure("Upkeep", p, -3.5f, 0f);
		desc.textBenefitSoulCoin = Figure("Income", p, -3.5f, -0.6f);
		desc.textBenefitPoint = Figure("Points", p, -3.5f, -1.2f);
		desc.textUgInitSoulCoin = Figure("Upgrade Cost", p, 3f, 0.6f);
		desc.textUgOngoingBrimstoneStyx = Figure("Upgrade Upkeep", p, 3f, 0f);
		desc.textUgBenefitSoulCoin = Figure("Upgrade Income", p, 3f, -0.6f);
		desc.textUgBenefitPoint = Figure("Upgrade Points", p, 3f, -1.2f);
		desc.textResources = Text("Resources", p, 0, -0.3f);
		// Upgrade and Destroy send their messages to the panel, where GkRoomDesc lives, while
		// Close sends "HideRoomDesc" to Game.
		desc.goButtonUpgrade = Button("Upgrade", p, -3f, -3f, panel, "Upgrade").gameObject;
		desc.goButtonDestroy = Button("Destroy", p, 0, -3f, panel, "DestroyObj").gameObject;
		Button("Close", p, 3f, -3f, game, "HideRoomDesc");
		return desc;
	}

	/// <summary>One figure of the room description, in a row of its own that the script shows or hides.</summary>
	static tk2dTextMesh Figure(string name, Transform panel, float x, float y)
	{
		// For example, Figure("Cost") makes a "Cost Row" object holding a text named "Cost".
		return Text(name, Obj(name + " Row", panel, x, y).transform, 0, 0);
	}

	static GameObject Result(string name, string title)
	{
		// Result panels start hidden at z -2. Their fader lists are created here so that Faded can
		// add to them.
		GameObject panel = Off(Obj(name, null, 0, 0, -2f));
		panel.AddComponent<PopupMenu>();
		ScreenFader fader = panel.AddComponent<ScreenFader>();
		fader.listSprite = new List<tk2dSprite>();
		// Only the background goes in the sliced-sprite list, and listSprite stays empty.
		fader.listSlicedSprite = new List<tk2dSlicedSprite> { Sprite<tk2dSlicedSprite>("Background", panel.transform, 0, 0, 10f, 8.5f) };
		fader.listText = new List<tk2dTextMesh>();
		Faded(panel, Text("Result", panel.transform, 0, 3f, title));
		return panel;
	}

	static tk2dTextMesh Faded(GameObject panel, tk2dTextMesh text)
	{
		// The panel needs a ScreenFader whose listText exists, which only Result sets up. The text
		// is returned so that calls can be chained.
		panel.GetComponent<ScreenFader>().listText.Add(text);
		return text;
	}
}
