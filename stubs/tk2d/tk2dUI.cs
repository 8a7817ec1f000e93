// Stand-in for 2D Toolkit (tk2d) UI: items that send their down, up and click messages, the per-scene UI
// manager that picks the item under the pointer, toggle buttons, scrollbars, progress bars and click
// sounds, with only the members the game's scripts call.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	void Send(string methodName)
	{
		if(sendMessageTarget != null && methodName.Length > 0) sendMessageTarget.SendMessage(methodName);
	}

	internal void Press()
	{
		Send(SendMessageOnDownMethodName);
	}

	internal void Release()
	{
		Send(SendMessageOnUpMethodName);
	}

	internal void Click()
	{
		tk2dUISoundItem sound = GetComponent<tk2dUISoundItem>();
		if(sound != null) sound.Clicked();
		tk2dUIToggleButton toggle = GetComponent<tk2dUIToggleButton>();
		if(toggle != null) toggle.Toggle();
		Send(SendMessageOnClickMethodName);
	}
}

/// <summary>Picks the nearest item under the pointer: a press sends its down message, a release its up
/// message, and its click message if the pointer is still over it; a held scrollbar follows the pointer.</summary>
public class tk2dUIManager : MonoBehaviour
{
	tk2dUIItem pressed;
	bool wasDown;

	/// <summary>The nearest item under the point; of two at the same depth, the newer.</summary>
	public static tk2dUIItem ItemAt(Vector3 screenPosition)
	{
		Camera cam = Camera.main;
		Vector3 origin = cam.ScreenToWorldPoint(screenPosition);
		tk2dUIItem found = null;
		float nearest = float.MaxValue;
		foreach(RaycastHit hit in Physics.RaycastAll(origin, cam.transform.forward, 1000f))
		{
			tk2dUIItem item = hit.collider.GetComponent<tk2dUIItem>();
			if(item == null || hit.distance > nearest + 1e-4f) continue;
			found = item;
			nearest = hit.distance;
		}
		return found;
	}

	void Update()
	{
		bool down = Input.GetMouseButton(0);
		if(down && !wasDown)
		{
			pressed = ItemAt(Input.mousePosition);
			if(pressed != null) pressed.Press();
		}
		if(down && pressed != null && pressed.GetComponent<tk2dUIScrollbar>() != null)
		{
			pressed.GetComponent<tk2dUIScrollbar>().DragTo(Camera.main.ScreenToWorldPoint(Input.mousePosition).x);
		}
		if(!down && wasDown && pressed != null)
		{
			tk2dUIItem item = pressed;
			pressed = null;
			item.Release();
			if(ItemAt(Input.mousePosition) == item) item.Click();
		}
		wasDown = down;
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool isOn;
	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = "";

	public bool IsOn
	{
		get { return isOn; }
		set { isOn = value; }
	}

	internal void Toggle()
	{
		isOn = !isOn;
		if(sendMessageTarget != null && SendMessageOnToggleMethodName.Length > 0) sendMessageTarget.SendMessage(SendMessageOnToggleMethodName);
	}
}

/// <summary>Value 0..1 along the item's box, set by dragging; a change by dragging sends its message.</summary>
public class tk2dUIScrollbar : MonoBehaviour
{
	public float value;
	public GameObject sendMessageTarget;
	public string SendMessageOnScrollMethodName = "";

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, 0f, 1f); }
	}

	internal void DragTo(float worldX)
	{
		Bounds box = GetComponent<BoxCollider>().bounds;
		float newValue = Mathf.Clamp((worldX - box.min.x) / box.size.x, 0f, 1f);
		if(newValue == value) return;
		value = newValue;
		if(sendMessageTarget != null && SendMessageOnScrollMethodName.Length > 0) sendMessageTarget.SendMessage(SendMessageOnScrollMethodName);
	}
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}

/// <summary>Plays the item's click sound, only while sound is enabled.</summary>
public class tk2dUISoundItem : MonoBehaviour
{
	public static bool bSoundEnabled = true;
	public AudioClip clickButtonSound;

	internal void Clicked()
	{
		if(bSoundEnabled && clickButtonSound != null && audio != null) audio.PlayOneShot(clickButtonSound);
	}
}
