// The host: the stand-in for the Unity player. It builds the game's scenes and prefabs in code (Scenes.cs,
// Prefabs.cs), starts scene 0 and turns typed commands into pointer input, one command a line:
//   tap NAME | drag NAME X Y | wait SECONDS | show | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	const float halfWidth = 8.875f, halfHeight = 5f;

	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Run(args.Length > 0 ? new StreamReader(args[0]) : Console.In);
		return 0;
	}

	/// <summary>Starts scene 0 and plays the commands until they end or the game quits.</summary>
	public static void Run(TextReader commands)
	{
		Prefabs.Register();
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadScene(0);
		Step(1);
		string line;
		while(!Engine.quitRequested && (line = commands.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0 || words[0].StartsWith("#")) continue;
			string rest = string.Join(" ", words.Skip(1));
			float x, y, seconds;
			if(words[0] == "quit") break;
			else if(words[0] == "show") Show();
			else if(words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds)) Step((int)Math.Round(seconds * 30));
			else if(words[0] == "tap" && words.Length > 1) Tap(rest);
			else if(words[0] == "drag" && words.Length > 3 && float.TryParse(words[words.Length - 2], out x) && float.TryParse(words[words.Length - 1], out y))
				Drag(string.Join(" ", words.Skip(1).Take(words.Length - 3)), new Vector2(x, y));
			else Console.WriteLine("error: unknown command: " + line.Trim());
		}
		PlayerPrefs.Save();
	}

	static void Step(int frames)
	{
		for(int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Step();
	}

	static void Pointer(Vector2 world, bool pressed)
	{
		Input.SetPointer(Camera.main.WorldToScreenPoint(world), pressed);
		Step(1);
	}

	static void Tap(string name)
	{
		Vector2? at = Find(name);
		if(at == null) return;
		Pointer(at.Value, false);
		Pointer(at.Value, true);
		Pointer(at.Value, false);
		Step(1);
	}

	static void Drag(string name, Vector2 to)
	{
		Vector2? from = Find(name);
		if(from == null) return;
		Pointer(from.Value, false);
		Pointer(from.Value, true);
		for(int i = 1; i <= 10 && !Engine.quitRequested; i++) Pointer(from.Value + (to - from.Value) * (i / 10f), true);
		Pointer(to, true);
		Pointer(to, false);
		Step(1);
	}

	static bool OnScreen(Vector3 p)
	{
		return Math.Abs(p.x) <= halfWidth && Math.Abs(p.y) <= halfHeight;
	}

	/// <summary>The text a button shows; an unlabelled one is called by its parent's name, else its own.</summary>
	static string Label(tk2dUIItem item)
	{
		tk2dTextMesh text = item.GetComponentInChildren<tk2dTextMesh>();
		if(text != null && text.text.Length > 0) return text.text;
		return item.transform.parent != null ? item.transform.parent.name : item.name;
	}

	static bool IsLabel(tk2dTextMesh text)
	{
		return text.transform.parent != null && text.transform.parent.GetComponent<tk2dUIItem>() != null;
	}

	/// <summary>Where to put the pointer for NAME: the newest button the pointer would reach there, found by its
	/// label or its object's name; else a text on screen, found by what it says or its object's name.</summary>
	static Vector2? Find(string name)
	{
		foreach(tk2dUIItem item in Object.FindObjectsOfType(typeof(tk2dUIItem)).Reverse())
		{
			if(Label(item) != name && item.name != name) continue;
			Vector3 center = item.GetComponent<BoxCollider>().bounds.center;
			if(OnScreen(center) && tk2dUIManager.ItemAt(Camera.main.WorldToScreenPoint(center)) == item) return center;
		}
		foreach(tk2dTextMesh text in Object.FindObjectsOfType(typeof(tk2dTextMesh)))
			if((text.text == name || text.name == name) && !IsLabel(text) && OnScreen(text.transform.position)) return text.transform.position;
		Console.WriteLine("error: nothing to press called " + name);
		return null;
	}

	/// <summary>Prints each text, button, room, soul and set sprite on screen, top to bottom.</summary>
	static void Show()
	{
		List<KeyValuePair<Vector3, string>> items = new List<KeyValuePair<Vector3, string>>();
		foreach(tk2dUIItem item in Object.FindObjectsOfType(typeof(tk2dUIItem)))
		{
			string label = "[" + Label(item);
			tk2dUIScrollbar bar = item.GetComponent<tk2dUIScrollbar>();
			tk2dUIToggleButton toggle = item.GetComponent<tk2dUIToggleButton>();
			if(bar != null) label += " " + bar.Value.ToString("0.00");
			if(toggle != null) label += toggle.IsOn ? " on" : " off";
			GkTaskData task = item.GetComponent<GkTaskData>();
			if(task != null && task.spriteLocked.gameObject.activeSelf) label += " locked";
			items.Add(new KeyValuePair<Vector3, string>(item.transform.position, label + "]"));
		}
		foreach(tk2dTextMesh text in Object.FindObjectsOfType(typeof(tk2dTextMesh)))
			if(text.text.Length > 0 && !IsLabel(text))
				items.Add(new KeyValuePair<Vector3, string>(text.transform.position, (text.text.StartsWith(text.name) ? "" : text.name + ": ") + text.text.Replace("\n", " ")));
		foreach(tk2dSprite sprite in Object.FindObjectsOfType(typeof(tk2dSprite)))
			if(sprite.spriteName != null)
				items.Add(new KeyValuePair<Vector3, string>(sprite.transform.position, sprite.name + ": sprite " + sprite.spriteName));
		foreach(GkRoom room in Object.FindObjectsOfType(typeof(GkRoom)))
		{
			tk2dSpriteAnimator animator = room.GetComponentInChildren<tk2dSpriteAnimator>();
			Color overlay = room.spriteOverlay.color;
			string state = animator.CurrentClip != null ? ": clip " + animator.CurrentClip.name : ":";
			items.Add(new KeyValuePair<Vector3, string>(room.transform.position, room.name + state + (overlay.a > 0 ? overlay.r > overlay.g ? ", overlay red" : ", overlay green" : "")));
		}
		foreach(GkSoul soul in Object.FindObjectsOfType(typeof(GkSoul)))
			items.Add(new KeyValuePair<Vector3, string>(soul.transform.position, soul.name + " at " + soul.transform.position.x.ToString("0.0") + ", " + soul.transform.position.y.ToString("0.0")));
		Console.WriteLine("--- screen");
		foreach(KeyValuePair<Vector3, string> item in items.Where(i => OnScreen(i.Key)).OrderByDescending(i => Math.Round(i.Key.y, 1)).ThenBy(i => i.Key.x))
			Console.WriteLine(item.Value);
		Console.WriteLine("---");
	}
}
