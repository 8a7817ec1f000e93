// Part of the host, the stand-in for the Unity player and the game's scenes: the prefabs the scripts load
// from Resources, built in code with placeholder art.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Each registered name maps to a factory that builds a fresh object tree on every call.
/// Program.Run calls Register before the first scene loads, and the scenes and scripts load these
/// names.
/// </summary>
static class Prefabs
{
	public static void Register()
	{
		// Registers one animator prefab per RoomType value under "Anim " plus the value's name,
		// such as "Anim Styx". AddAnimators looks them up by exactly these names.
		foreach(RoomType type in System.Enum.GetValues(typeof(RoomType)))
		{
			// Each lambda captures its own copy of the type, so each name builds the animator for
			// its own room type.
			RoomType t = type;
			Resources.Register("Anim " + t, () => RoomAnimator(t));
		}
		Resources.Register("Room", Room);
		Resources.Register("RoomSelector", RoomSelector);
		Resources.Register("Soul", Soul);
		Resources.Register("MessageBox", MessageBox);
		Resources.Register("EventHandler", () => { GameObject go = new GameObject("EventHandler"); go.AddComponent<GkEventHandler>(); return go; });
		Resources.Register("MusicPlayer", MusicPlayer);
		Resources.Register("ButtonTask", ButtonTask);
		Resources.Register("Leaderboard", Leaderboard);
		Resources.Register("LeaderboardEntry", LeaderboardEntry);
		Resources.Register("PointDisplayer", PointDisplayer);
	}

	/// <summary>A room's picture: idle clips "11" (upgraded "12") loop, visit clips "21" ("22") play once.</summary>
	static GameObject RoomAnimator(RoomType type)
	{
		GameObject go = new GameObject("Anim " + type);
		// Width is chosen by type: the five two-slot types get 3.1, the three listed lobby types
		// get 2.4, and every other type gets 1.5. The height is 1.3 for all of them.
		bool twoSlots = type == RoomType.AbyssView || type == RoomType.CharonsToll || type == RoomType.HeavenlyChoir
			|| type == RoomType.SecurityCheckpoint || type == RoomType.SoulGrind;
		bool lobby = type == RoomType.WaitingRoom || type == RoomType.BrimStone || type == RoomType.Styx;
		go.AddComponent<tk2dSprite>().size = new Vector2(twoSlots ? 3.1f : lobby ? 2.4f : 1.5f, 1.3f);
		go.AddComponent<tk2dSpriteAnimator>().clips = new List<tk2dSpriteAnimationClip> {
			new tk2dSpriteAnimationClip("11", 1f, true), new tk2dSpriteAnimationClip("12", 1f, true),
			new tk2dSpriteAnimationClip("21", 1f, false), new tk2dSpriteAnimationClip("22", 1f, false) };
		return go;
	}

	static void AddAnimators(GameObject go)
	{
		GkRoomAnimator a = go.AddComponent<GkRoomAnimator>();
		// Fills every public field of GkRoomAnimator by name, dropping the first three characters
		// and keeping the rest as the RoomType. A field named with a three-character prefix
		// followed by Styx therefore receives the "Anim Styx" prefab.
		foreach(System.Reflection.FieldInfo f in typeof(GkRoomAnimator).GetFields())
			f.SetValue(a, Resources.Load("Anim " + f.Name.Substring(3)));
	}

	static GameObject Room()
	{
		// The room's parts stack toward the camera: the overlay at z -0.01, the click area at
		// -0.02 and the Cancel button at -0.2. While both are shown, the button is in front of the
		// click area.
		GameObject go = new GameObject("Room");
		GkRoom room = go.AddComponent<GkRoom>();
		AddAnimators(go);
		room.spriteOverlay = Sprite<tk2dSlicedSprite>("Overlay", go.transform, 0, 0, 1f, 1f);
		room.spriteOverlay.transform.localPosition = new Vector3(0, 0, -0.01f);
		// The click area covers the room's 1 by 1 footprint and sends "Clicked" to the room root,
		// where GkRoom lives.
		GameObject click = Obj("ButtonClick", go.transform, 0, 0, -0.02f);
		Box(click, 1f, 1f, 0.2f);
		tk2dUIItem item = click.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = go;
		item.SendMessageOnClickMethodName = "Clicked";
		room.goButtonClick = click;
		// The trigger is 4 deep, like the portal and lobby triggers in the game scene, so it
		// reaches them across their different z values.
		GameObject trigger = Obj("Trigger", go.transform, 0, 0);
		trigger.AddComponent<GkTrigger>();
		Box(trigger, 1.2f, 1f, 4f, true);
		// Cancel starts hidden and sends "CancelPlacing" to the room. Button places it at z -0.1,
		// so the next line pushes it forward to -0.2.
		room.goButtonCancel = Off(Button("Cancel", go.transform, 0, -0.95f, go, "CancelPlacing", 1.4f, 0.5f).gameObject);
		room.goButtonCancel.transform.localPosition = new Vector3(0, -0.95f, -0.2f);
		return go;
	}

	static GameObject RoomSelector()
	{
		GameObject go = new GameObject("RoomSelector");
		// The whole 2.1 by 2 selector is one collider. Pressing and releasing it send "TouchDown"
		// and "TouchUp" to the selector itself, where GkRoomPlacer lives.
		Box(go, 2.1f, 2f, 0.2f);
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = go;
		item.SendMessageOnDownMethodName = "TouchDown";
		item.SendMessageOnUpMethodName = "TouchUp";
		GkRoomPlacer placer = go.AddComponent<GkRoomPlacer>();
		AddAnimators(go);
		placer.textName = Text("Name", go.transform, 0, -0.8f);
		placer.spriteOverlay = Sprite<tk2dSlicedSprite>("Overlay", go.transform, 0, 0, 2f, 1.6f);
		return go;
	}

	static GameObject Soul()
	{
		GameObject go = new GameObject("Soul");
		GkSoul soul = go.AddComponent<GkSoul>();
		// The collider matches the body sprite's 0.3 by 0.6 size.
		Box(go, 0.3f, 0.6f, 1f);
		tk2dSprite body = Sprite<tk2dSprite>("Body", go.transform, 0, 0, 0.3f, 0.6f);
		body.gameObject.AddComponent<tk2dSpriteAnimator>().clips = new List<tk2dSpriteAnimationClip> { new tk2dSpriteAnimationClip("walk", 1f, true) };
		soul.textPoint = Text("Points", go.transform, 0, 0.5f);
		return go;
	}

	static GameObject MessageBox()
	{
		GameObject go = new GameObject("MessageBox");
		MessageBox box = go.AddComponent<MessageBox>();
		go.AddComponent<PopupMenu>();
		// The popup clip plays through the box's own AudioSource, while the success, fail and
		// game-over clips are kept in separate fields.
		go.AddComponent<AudioSource>().clip = new AudioClip("Popup", 0.3f);
		box.acSuccess = new AudioClip("Success", 1f);
		box.acFail = new AudioClip("Fail", 1f);
		box.acGameOver = new AudioClip("Game Over", 2f);
		Sprite<tk2dSlicedSprite>("Background", go.transform, 0, 0, 8f, 4f);
		box.spriteCharacter = Sprite<tk2dSprite>("Character", go.transform, -3f, 0, 1.5f, 2.5f);
		box.textMessage = Text("Message", go.transform, 0, 0.8f);
		// Both buttons are built here with no target and no method.
		box.buttonAccept = Button("OK", go.transform, -1.5f, -1.2f, null, "");
		box.buttonCancel = Button("Close", go.transform, 1.5f, -1.2f, null, "");
		return go;
	}

	/// <summary>Menu music first, then the four in-game tracks.</summary>
	static GameObject MusicPlayer()
	{
		GameObject go = new GameObject("MusicPlayer");
		go.AddComponent<AudioSource>();
		// Order matters: index 0 is the menu music and indexes 1 to 4 are the in-game tracks.
		go.AddComponent<MusicPlayer>().listTracks = new List<AudioClip> {
			new AudioClip("Menu", 40f), new AudioClip("Track 1", 60f), new AudioClip("Track 2", 60f),
			new AudioClip("Track 3", 60f), new AudioClip("Track 4", 60f) };
		return go;
	}

	static GameObject ButtonTask()
	{
		tk2dUIItem item = Button("ButtonTask", null, 0, 0, null, "", 4f, 0.8f);
		GkTaskData data = item.gameObject.AddComponent<GkTaskData>();
		// When textTask is looked up, the label is the button's only text mesh, because the lock
		// added next is a sprite.
		data.textTask = item.GetComponentInChildren<tk2dTextMesh>();
		data.spriteLocked = Sprite<tk2dSprite>("Lock", item.transform, 1.6f, 0, 0.5f, 0.5f);
		return item.gameObject;
	}

	static GameObject Leaderboard()
	{
		// The leaderboard starts at x 20, beyond the right edge of the area the host treats as on
		// screen (half width 8.875), and at z -1.
		GameObject go = Obj("Leaderboard", null, 20f, 0, -1f);
		go.AddComponent<ScreenScroller>();
		GkLeaderboard board = go.AddComponent<GkLeaderboard>();
		Sprite<tk2dSlicedSprite>("Background", go.transform, 0, 0, 7.5f, 9.5f);
		board.textTitle = Text("Title", go.transform, 0, 3.9f);
		// Close sends "HideMe" to the leaderboard object itself.
		Button("Close", go.transform, 0, -4.3f, go, "HideMe");
		return go;
	}

	static GameObject LeaderboardEntry()
	{
		GameObject go = new GameObject("LeaderboardEntry");
		GkLeaderboardEntry entry = go.AddComponent<GkLeaderboardEntry>();
		// Each row puts its name, score and time columns at x -2.2, 0.8 and 2.6.
		entry.textName = Text("Name", go.transform, -2.2f, 0);
		entry.textScore = Text("Score", go.transform, 0.8f, 0);
		entry.textTime = Text("Time", go.transform, 2.6f, 0);
		return go;
	}

	static GameObject PointDisplayer()
	{
		GameObject go = new GameObject("PointDisplayer");
		go.AddComponent<PointShow>().textPoint = Text("Point", go.transform, 0, 0);
		go.AddComponent<AutoDestroyer>();
		return go;
	}
}
