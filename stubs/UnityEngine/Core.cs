// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and
// transforms, with only the members the game's scripts call. The player loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if(IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null);
		}

		/// <summary>
		/// The rotation argument is ignored, so the clone keeps the original's local angles. Unity
		/// instead applies the given rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position);
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.Destroy(obj, t);
		}

		/// <summary>
		/// Only a GameObject is accepted, so passing a component fails the cast with an exception.
		/// Unity also accepts a component and keeps its game object across scenes.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).transform.root.gameObject.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Active objects of the scene in creation order, as an array of the asked type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so asking for typeof(GameObject) gives an empty array.
			// Unity returns the matching game objects in that case.
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.objects.ToArray())
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components)
					if(type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy;
		internal bool prefab;
		/// <summary>True while the engine holds this object as active (Awake/OnEnable done, OnDisable not).</summary>
		internal bool live;
		bool active = true;

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
			Engine.ActiveChanged(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			Engine.ActiveChanged(this);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
				if(c is T t && !c.destroyed) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Depth first from this object, skipping inactive objects, as Unity does.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.components)
				if(c is T t) list.Add(t);
			foreach(Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, list);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Engine.Attach(this, new T());
		}

		/// <summary>Calls the named method, public or not, on every behaviour of this object.</summary>
		public void SendMessage(string methodName)
		{
			if(!activeInHierarchy) return;
			bool received = false;
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour && Engine.Call(c, methodName)) received = true;
			if(!received) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		/// <summary>Runs the routine at once up to its first yield; the engine resumes it later.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartRoutine(this, routine);
		}

		/// <summary>Starts the routine that the named method returns; StopCoroutine stops it by that name.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		/// <summary>Stops only routines started by name, as Unity does.</summary>
		public void StopCoroutine(string methodName)
		{
			Engine.StopRoutines(this, methodName);
		}
	}

	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Keeps the world position, rotation and scale, as Unity does.
				Vector3 pos = position;
				float rot = WorldRotation;
				Vector3 scale = lossyScale;
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
				localEulerAngles.z = rot - (value == null ? 0 : value.WorldRotation);
				position = pos;
				Engine.ActiveChanged(gameObject);
			}
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		/// <summary>
		/// Rotation here is only about z. The x and y angles are stored but never turn positions,
		/// up, right or forward, whereas Unity rotates in all three axes.
		/// </summary>
		internal float WorldRotation
		{
			get { return localEulerAngles.z + (parentTransform == null ? 0 : parentTransform.WorldRotation); }
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set
			{
				if(parentTransform == null) { localPosition = value; return; }
				Vector3 d = Rotate(value - parentTransform.position, -parentTransform.WorldRotation);
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(localEulerAngles.x, localEulerAngles.y, WorldRotation); }
			set { localEulerAngles = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldRotation)); }
		}

		public Vector3 up { get { return Rotate(new Vector3(0, 1, 0), WorldRotation); } }

		public Vector3 right { get { return Rotate(new Vector3(1, 0, 0), WorldRotation); } }

		public Vector3 forward { get { return new Vector3(0, 0, 1); } }

		internal Vector3 TransformPoint(Vector3 local)
		{
			return position + Rotate(Vector3.Scale(lossyScale, local), WorldRotation);
		}

		static Vector3 Rotate(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		public bool IsChildOf(Transform t)
		{
			for(Transform tr = this; tr != null; tr = tr.parentTransform)
				if(tr == t) return true;
			return false;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		public bool allowSceneActivation = true;

		/// <summary>
		/// Progress jumps from 0 to 1 when the load is marked done. Unity reports partial values
		/// while a scene loads.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
