// Part of the host, the stand-in for the Unity player and the game's scenes: helpers that build game
// objects with placeholder art (sprites are sized rectangles, sounds are named clips).
using UnityEngine;

static class Build
{
	public static readonly AudioClip click = new AudioClip("Click", 0.2f);

	public static GameObject Obj(string name, Transform parent, float x, float y, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text = "")
	{
		tk2dTextMesh mesh = Obj(name, parent, x, y, -0.05f).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	public static T Sprite<T>(string name, Transform parent, float x, float y, float width, float height) where T : tk2dBaseSprite, new()
	{
		T sprite = Obj(name, parent, x, y, 0.05f).AddComponent<T>();
		sprite.size = new Vector2(width, height);
		return sprite;
	}

	public static BoxCollider Box(GameObject go, float width, float height, float depth, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A button named by its label, with a background, a click sound and its message.</summary>
	public static tk2dUIItem Button(string label, Transform parent, float x, float y, GameObject target, string method, float width = 2.4f, float height = 0.7f)
	{
		GameObject go = Obj(label, parent, x, y, -0.1f);
		Box(go, width, height, 0.2f);
		go.AddComponent<tk2dSlicedSprite>().size = new Vector2(width, height);
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		go.AddComponent<AudioSource>();
		go.AddComponent<tk2dUISoundItem>().clickButtonSound = click;
		Text("Label", go.transform, 0, 0, label);
		return item;
	}

	/// <summary>A hidden panel that blocks the buttons behind it while shown; a sliding one comes in from the top.</summary>
	public static GameObject Panel(string name, bool slide, float width = 14f, float height = 8.5f)
	{
		GameObject go = Off(Obj(name, null, 0, 0, -2f));
		if(slide) go.AddComponent<UiAnim>();
		go.AddComponent<PopupMenu>();
		Sprite<tk2dSlicedSprite>("Background", go.transform, 0, 0, width, height);
		return go;
	}
}
