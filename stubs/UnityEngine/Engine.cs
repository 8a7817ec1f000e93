// Stand-in for the Unity player loop (no such class in UnityEngine): the live objects, their lifecycle
// messages, coroutines, trigger contacts, Destroy, cloning and scene loading. The host registers the
// scene builder and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public int readyFrame;
			public float readyTime;
			public bool endOfFrame;
			public AsyncOperation operation;
		}

		/// <summary>Live objects, in creation order.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int pendingLevel = -1;
		static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
		static int frame;
		static bool building;
		static bool buildingPrefab;
		static bool cloning;

		/// <summary>Builds scene i (the build order is eMenuId); set by the host.</summary>
		public static Action<int> sceneBuilder;
		public static bool quitRequested;

		internal static void Register(GameObject go)
		{
			if(buildingPrefab) go.prefab = true;
			else objects.Add(go);
		}

		/// <summary>Calls the named method, public or not, if the component has one; true if it had.</summary>
		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m;
			Type type = c.GetType();
			if(!methods.TryGetValue((type, name), out m))
			{
				for(Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach(MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(candidate.Name == name && candidate.GetParameters().Length == args.Length) m = candidate;
				}
				methods[(type, name)] = m;
			}
			if(m == null) return false;
			try
			{
				m.Invoke(c, args);
			}
			catch(TargetInvocationException e)
			{
				// As in Unity, an exception is logged and the frame goes on.
				Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + type.Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.components.Add(c);
			if(go.live) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb == null || mb.destroyed || !mb.gameObject.live) return;
			if(!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if(mb.enabled && !mb.onEnabled && mb.gameObject.live)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		/// <summary>Runs Awake/OnEnable or OnDisable for the objects whose active state in the hierarchy changed.</summary>
		internal static void ActiveChanged(GameObject go)
		{
			if(building || cloning || go.prefab || go.destroyed) return;
			if(go.activeInHierarchy && !go.live) Activate(go);
			else if(!go.activeInHierarchy && go.live) Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			go.live = true;
			foreach(Component c in go.components.ToArray()) Wake(c);
			foreach(Transform child in go.transform.children.ToArray())
				if(child.gameObject.activeInHierarchy && !child.gameObject.live) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			go.live = false;
			foreach(Transform child in go.transform.children.ToArray())
				if(child.gameObject.live) Deactivate(child.gameObject);
			routines.RemoveAll(r => r.owner.gameObject == go);
			foreach(Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable");
				}
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name = null)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			// On an object that is not live, the routine is dropped silently and never runs. Unity
			// logs an error that the coroutine couldn't be started because the game object is
			// inactive.
			if(owner.gameObject.live) Advance(r);
			return new Coroutine();
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			routines.RemoveAll(r => r.owner == owner && r.name == name);
		}

		static void Advance(Routine r)
		{
			routines.Remove(r);
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e.GetType().Name + " in coroutine of " + r.owner.GetType().Name + ": " + e.Message);
				return;
			}
			if(!more) return;
			// Other yielded values resume on the next frame; this includes a Coroutine returned by
			// StartCoroutine. Unity instead holds the outer routine until a yielded Coroutine has
			// finished.
			object wait = r.body.Current;
			r.readyFrame = frame + 1;
			r.readyTime = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds - 0.0001f : 0f;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.operation = wait as AsyncOperation;
			routines.Add(r);
		}

		/// <summary>Clones a game object (the scripts clone prefabs) with its hierarchy, as Instantiate does.</summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			cloning = true;
			GameObject copy;
			try
			{
				copy = CopyHierarchy(source, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = position ?? source.transform.position;
				foreach(KeyValuePair<Object, Object> pair in map)
					if(pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally
			{
				cloning = false;
			}
			if(!building && copy.activeSelf) Activate(copy);
			return copy;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			Transform s = source.transform, t = copy.transform;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localEulerAngles = s.localEulerAngles;
			t.localScale = s.localScale;
			if(!source.activeSelf) copy.SetActive(false);
			foreach(Component c in source.components)
			{
				if(c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach(Transform child in s.children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObject, map);
				childCopy.transform.parent = t;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localEulerAngles = child.localEulerAngles;
				childCopy.transform.localScale = child.localScale;
			}
			return copy;
		}

		/// <summary>Public fields are copied; references into the cloned hierarchy point at the clone.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if(from is Transform) return;
			for(Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// Private fields, even ones Unity would serialize, keep their defaults in the
				// copy. Fields holding plain class instances share the same instance with the
				// original. Unity's Instantiate copies serialized private fields and deep-copies
				// serializable class fields.
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if(f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if(!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
			if(value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for(int i = 0; i < source.Length; i++) copy.SetValue(Remap(source.GetValue(i), map), i);
				return copy;
			}
			if(value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in (IList)value) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		internal static GameObject BuildPrefab(Func<GameObject> build)
		{
			bool outer = buildingPrefab;
			buildingPrefab = true;
			try
			{
				return build();
			}
			finally
			{
				buildingPrefab = outer;
			}
		}

		/// <summary>Queues a game object (the scripts destroy no single components) for the end of a frame.</summary>
		internal static void Destroy(Object obj, float delay)
		{
			if(!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay - 0.0001f));
		}

		/// <summary>
		/// Destroying an object here sends only OnDisable to its enabled behaviours, and no
		/// OnDestroy at all. Unity also calls OnDestroy on behaviours that had been awoken.
		/// </summary>
		static void DestroyNow(GameObject go)
		{
			if(go.destroyed) return;
			if(go.live) Deactivate(go);
			foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			if(go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			foreach(Component c in go.components) c.destroyed = true;
			objects.Remove(go);
		}

		internal static void RequestLevel(int index, AsyncOperation operation)
		{
			pendingLevel = index;
			if(operation != null) pendingOperations.Add(operation);
		}

		/// <summary>Destroys every object not kept across scenes and builds scene i, then wakes it.</summary>
		public static void LoadScene(int index)
		{
			foreach(GameObject go in objects.ToArray())
				if(go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			building = true;
			int first = objects.Count;
			try
			{
				sceneBuilder(index);
			}
			finally
			{
				building = false;
			}
			foreach(GameObject go in objects.GetRange(first, objects.Count - first).ToArray())
				if(go.transform.parent == null && go.activeSelf && !go.live) Activate(go);
		}

		internal static List<BoxCollider> ActiveColliders()
		{
			List<BoxCollider> list = new List<BoxCollider>();
			foreach(GameObject go in objects)
			{
				if(!go.live) continue;
				foreach(Component c in go.components)
					if(c is BoxCollider && ((BoxCollider)c).enabled) list.Add((BoxCollider)c);
			}
			return list;
		}

		/// <summary>Pairs that start or stop overlapping, where one is a trigger, tell both objects.</summary>
		static void StepTriggers()
		{
			List<BoxCollider> boxes = ActiveColliders();
			Bounds[] world = boxes.ConvertAll(box => box.bounds).ToArray();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			// A pair reports here with no Rigidbody on either side, unlike Unity, where one of the
			// two must carry one. Only enabled BoxColliders on live objects take part, and boxes
			// that merely touch at a face do not count as overlapping.
			for(int i = 0; i < boxes.Count; i++)
				for(int j = i + 1; j < boxes.Count; j++)
					if((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && Overlap(world[i], world[j]))
						now.Add((boxes[i], boxes[j]));
			HashSet<BoxCollider> alive = new HashSet<BoxCollider>(boxes);
			foreach((BoxCollider a, BoxCollider b) in now)
				if(!contacts.Contains((a, b))) Contact("OnTriggerEnter", a, b);
			foreach((BoxCollider a, BoxCollider b) in contacts)
				if(!now.Contains((a, b)) && alive.Contains(a) && alive.Contains(b)) Contact("OnTriggerExit", a, b);
			contacts = now;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}

		static void Contact(string message, BoxCollider a, BoxCollider b)
		{
			foreach(Component c in a.gameObject.components.ToArray())
				if(c is MonoBehaviour && a.gameObject.live) Call(c, message, b);
			foreach(Component c in b.gameObject.components.ToArray())
				if(c is MonoBehaviour && b.gameObject.live) Call(c, message, a);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject go in objects)
				foreach(Component c in go.components)
					if(c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Running(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.gameObject.live && mb.enabled;
		}

		/// <summary>One frame: Start, triggers, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			for(bool again = true; again; )
			{
				again = false;
				foreach(MonoBehaviour mb in Behaviours())
				{
					if(mb.started || !Running(mb)) continue;
					mb.started = again = true;
					Call(mb, "Start");
				}
			}
			StepTriggers();
			foreach(MonoBehaviour mb in Behaviours())
				if(mb.started && Running(mb)) Call(mb, "Update");
			foreach(Routine r in routines.ToArray())
				if(!r.endOfFrame && r.readyFrame <= frame && Time.time >= r.readyTime && (r.operation == null || r.operation.isDone) && routines.Contains(r))
					Advance(r);
			foreach(MonoBehaviour mb in Behaviours())
				if(mb.started && Running(mb)) Call(mb, "LateUpdate");
			foreach(Routine r in routines.ToArray())
				if(r.endOfFrame && routines.Contains(r)) Advance(r);
			foreach(KeyValuePair<Object, float> entry in destroyQueue.ToArray())
			{
				if(entry.Value > Time.time) continue;
				destroyQueue.Remove(entry);
				// A component passed to Destroy fails this cast with an exception. Unity instead
				// removes just that component from its object.
				DestroyNow((GameObject)entry.Key);
			}
			if(pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
				foreach(AsyncOperation op in pendingOperations) op.isDone = true;
				pendingOperations.Clear();
			}
		}
	}
}
