// Stand-in for the Unity engine (UnityEngine): time, screen, input, log, application, player prefs,
// resources and system info, with only the members the game's scripts call, plus the few the host
// uses to feed the pointer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Fixed frame time of 1/30 s.</summary>
	public static class Time
	{
		public const float frameTime = 1f / 30f;

		public static float deltaTime { get { return frameTime; } }

		public static float time { get; internal set; }
	}

	/// <summary>Fixed screen of 1136x640 pixels.</summary>
	public static class Screen
	{
		public static int width { get { return 1136; } }

		public static int height { get { return 640; } }

		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The pointer as the host sets it; there are no touches and no keys.</summary>
	public static class Input
	{
		static bool button;

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount { get { return 0; } }

		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetMouseButton(int index)
		{
			return index == 0 && button;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static void SetPointer(Vector2 screenPosition, bool pressed)
		{
			mousePosition = screenPosition;
			button = pressed;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		IPhonePlayer,
		LinuxPlayer,
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(int index)
		{
			Engine.RequestLevel(index, null);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLevel(index, op);
			return op;
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	/// <summary>A plain key=value file, at $PLAYERPREFS or playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if(values == null)
				{
					values = new Dictionary<string, string>();
					if(File.Exists(FilePath))
					{
						foreach(string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if(eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			string s;
			int value;
			return Values.TryGetValue(key, out s) && int.TryParse(s, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static string GetString(string key)
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : "";
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	/// <summary>Prefabs the host registers by name, each built once and never live.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static void Register(string name, Func<GameObject> build)
		{
			builders[name] = build;
		}

		public static Object Load(string path)
		{
			GameObject prefab;
			if(!prefabs.TryGetValue(path, out prefab) && builders.ContainsKey(path))
			{
				prefab = Engine.BuildPrefab(builders[path]);
				prefabs[path] = prefab;
			}
			return prefab;
		}
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
	}
}
