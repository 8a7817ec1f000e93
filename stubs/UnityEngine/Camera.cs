// Stand-in for the Unity engine (UnityEngine): the orthographic camera, the GUI layer and audio. Audio is a
// device here: a source prints one line when it starts a clip or a one-shot and falls silent by itself
// when the clip's length has passed.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor;

		/// <summary>The first active camera.</summary>
		public static Camera main { get { return FindObjectOfType(typeof(Camera)) as Camera; } }

		public bool isOrthoGraphic { get { return orthographic; } }

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
				cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f,
				(position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
		}
	}

	/// <summary>Hit tests legacy GUI elements; the game has none, so nothing is ever hit.</summary>
	public class GUILayer : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			return false;
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			if(clip == null) return;
			playing = true;
			startTime = Time.time;
			Print(clip);
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Print(oneShot);
		}

		void Print(AudioClip c)
		{
			Console.WriteLine("sound: " + c.name + " volume " + volume.ToString("0.00"));
		}
	}
}
