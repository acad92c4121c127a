// Stand-in for the Unity engine's player loop: scenes, prefabs, messages, coroutines, trigger physics.
// Host is the stand-in's own API (not Unity's) for the program that starts the game and for its tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool building;
		internal static string pendingLevel;
		internal static string loadedLevel = string.Empty;
		static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
		static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Gives the builder of a scene by name, or null for a name that is not a scene.
		public static Func<string, Action> SceneLoader;

		// The camera sees this far to each side and up and down.
		public const float ViewWidth = 12f, ViewHeight = 7f;

		public static IEnumerable<GameObject> Objects { get { return sceneObjects.ToArray(); } }

		public static void Seed(int seed) { Random.Seed(seed); }

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		// Makes the object and its children an asset: out of the scene, never updated, never found.
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject part in Hierarchy(go))
			{
				part.isAsset = true;
				sceneObjects.Remove(part);
			}
			return go;
		}

		// Clears the engine as a restart does: every object, even those kept between scenes, the clock, the inputs and unsaved PlayerPrefs.
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (ReferenceEquals(go.transform.parent, null))
					Kill(go);
			}
			coroutines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			visible.Clear();
			pendingLevel = null;
			loadedLevel = string.Empty;
			Time.Reset();
			PlayerPrefs.Reset();
			CFInput.Reset();
			Facebook.FB.Reset();
			Parse.ParsePush.Reset();
			Supersonic.Reset();
		}

		public static void LoadScene(string name)
		{
			Action build = SceneLoader == null ? null : SceneLoader(name);
			if (build == null)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not a scene of the game.");
				return;
			}
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (ReferenceEquals(go.transform.parent, null) && !go.persistent)
					Kill(go);
			}
			loadedLevel = name;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			// As a Unity scene sets every field before Awake and OnEnable.
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
					Wake(c);
			}
		}

		// Runs frames of the given length until that much unscaled time has passed.
		public static void Run(float seconds, float frame = 0.02f)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / frame));
			for (int i = 0; i < frames; i++)
				Step(frame);
		}

		public static void Step(float frame)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += frame;
			Time.deltaTime = frame * Time.timeScale;
			Time.time += Time.deltaTime;

			// FixedUpdate and the trigger checks run once per frame, using that frame's length,
			// and are skipped while timeScale is 0. Unity runs them on its own fixed timestep,
			// zero or more times a frame.
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Physics();
			}
			Each("Update");
			RunCoroutines();
			Each("LateUpdate");
			CheckVisibility();
			EndOfFrame();
		}

		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject part in Hierarchy(child.gameObject))
					yield return part;
			}
		}

		static bool Live(MonoBehaviour script)
		{
			return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
		}

		static void Each(string message)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script == null || !Live(script))
						continue;
					if (!script.started)
					{
						script.started = true;
						Invoke(script, "Start");
						if (!Live(script))
							continue;
					}
					Invoke(script, message);
				}
			}
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour script = c as MonoBehaviour;
			if (script == null || script.awoken)
				return;
			script.awoken = true;
			Invoke(script, "Awake");
			if (script.enabled && script.gameObject.activeInHierarchy)
				Invoke(script, "OnEnable");
		}

		static IEnumerable<GameObject> ActiveParts(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (!child.gameObject.activeSelf)
					continue;
				foreach (GameObject part in ActiveParts(child.gameObject))
					yield return part;
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (GameObject part in ActiveParts(go))
			{
				foreach (Component c in part.components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script == null)
						continue;
					if (nowActive)
					{
						if (building)
							continue;
						if (!script.awoken)
							Wake(script);
						else if (script.enabled)
							Invoke(script, "OnEnable");
					}
					else
					{
						// Going inactive only ends the scripts' coroutines; Unity would also call
						// OnDisable.
						foreach (Coroutine co in coroutines)
						{
							if (co.owner == script)
								co.done = true;
						}
					}
				}
			}
		}

		static MethodInfo Find(Type type, string name, Type argument)
		{
			string key = type.FullName + "." + name + (argument == null ? "" : "1");
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			Type[] parameters = argument == null ? Type.EmptyTypes : new[] { argument };
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
			methods[key] = found;
			return found;
		}

		internal static object Invoke(MonoBehaviour script, string name)
		{
			MethodInfo method = Find(script.GetType(), name, null);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(script, null);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		static void SendTrigger(Collider to, string name, Collider other)
		{
			foreach (Component c in to.gameObject.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script == null || script.destroyed)
					continue;
				MethodInfo method = Find(script.GetType(), name, typeof(Collider));
				if (method == null)
					continue;
				try
				{
					method.Invoke(script, new object[] { other });
				}
				catch (TargetInvocationException e)
				{
					Console.Error.WriteLine(e.InnerException);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.methodName = methodName;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine to its next wait: null or a number waits a frame, WaitForSeconds waits
		// scaled time, an IEnumerator runs inside it, a Coroutine is waited for.
		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			co.resumeTime = -1f;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
					co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
				else if (current is Coroutine)
					co.waitFor = (Coroutine)current;
				else
					co.resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				bool ready;
				if (co.waitFor != null)
					ready = co.waitFor.done;
				else if (co.resumeTime >= 0f)
					ready = Time.time >= co.resumeTime;
				else
					ready = Time.frameCount >= co.resumeFrame;
				if (ready)
					Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		static Rect2 Box(BoxCollider box)
		{
			Vector3 p = box.transform.position + box.center;
			Vector3 s = box.transform.lossyScale;
			return new Rect2(p.x, p.y, Math.Abs(box.size.x * s.x) / 2f, Math.Abs(box.size.y * s.y) / 2f);
		}

		struct Rect2
		{
			public float x, y, halfWidth, halfHeight;

			public Rect2(float x, float y, float halfWidth, float halfHeight)
			{
				this.x = x; this.y = y; this.halfWidth = halfWidth; this.halfHeight = halfHeight;
			}

			public bool Overlaps(Rect2 o)
			{
				return Math.Abs(x - o.x) < halfWidth + o.halfWidth && Math.Abs(y - o.y) < halfHeight + o.halfHeight;
			}
		}

		static bool Active(Collider c)
		{
			return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
		}

		// The game is drawn in 2D, so boxes meet on x and y; z only orders the drawing.
		static void Physics()
		{
			// Every enabled BoxCollider takes part and every overlap sends trigger messages. Unity
			// sends them only when one of the pair is a trigger and one has a Rigidbody, and it
			// also tests other collider shapes.
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in sceneObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if (box != null && box.enabled)
						boxes.Add(box);
				}
			}
			List<Rect2> rects = boxes.ConvertAll(Box);
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					if (boxes[i].transform.Root() == boxes[j].transform.Root())
						continue;
					if (rects[i].Overlaps(rects[j]))
						now.Add(new KeyValuePair<Collider, Collider>(boxes[i], boxes[j]));
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> before = new HashSet<KeyValuePair<Collider, Collider>>(touching);
			HashSet<KeyValuePair<Collider, Collider>> after = new HashSet<KeyValuePair<Collider, Collider>>(now);
			foreach (KeyValuePair<Collider, Collider> pair in now)
				Touch(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching)
			{
				if (!after.Contains(pair) && Active(pair.Key) && Active(pair.Value))
					Touch(pair, "OnTriggerExit");
			}
			touching = now;
		}

		static void Touch(KeyValuePair<Collider, Collider> pair, string message)
		{
			if (!Active(pair.Key) || !Active(pair.Value))
				return;
			SendTrigger(pair.Key, message, pair.Value);
			if (Active(pair.Key) && Active(pair.Value))
				SendTrigger(pair.Value, message, pair.Key);
		}

		// A renderer that leaves the main camera's view gets OnBecameInvisible once.
		static void CheckVisibility()
		{
			Camera camera = Camera.main;
			if (camera == null)
				return;
			Vector3 eye = camera.transform.position;
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				Renderer renderer = go.GetComponent<Renderer>();
				if (renderer == null || !renderer.enabled)
					continue;
				Vector3 p = go.transform.position;
				// The view is a fixed box reaching ViewWidth and ViewHeight each way from the
				// camera's position, tested against the object's position only. Unity tests the
				// renderer's bounds against the real view and also sends OnBecameVisible, which
				// never comes here.
				bool inView = Math.Abs(p.x - eye.x) <= ViewWidth && Math.Abs(p.y - eye.y) <= ViewHeight;
				bool was;
				if (visible.TryGetValue(renderer, out was) && was && !inView)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c is MonoBehaviour)
							Invoke((MonoBehaviour)c, "OnBecameInvisible");
					}
				}
				visible[renderer] = inView;
			}
		}

		static void EndOfFrame()
		{
			Object[] doomed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in doomed)
			{
				if (obj.destroyed)
					continue;
				if (obj is GameObject)
				{
					Kill((GameObject)obj);
				}
				else if (obj is Component && !(obj is Transform))
				{
					Component c = (Component)obj;
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		static void Kill(GameObject go)
		{
			Transform parent = go.transform.parent;
			if (!ReferenceEquals(parent, null))
				parent.children.Remove(go.transform);
			foreach (GameObject part in Hierarchy(go))
			{
				// No OnDisable or OnDestroy reaches the killed scripts, whereas Unity calls them.
				part.destroyed = true;
				sceneObjects.Remove(part);
				foreach (Component c in part.components)
				{
					c.destroyed = true;
					Renderer renderer = c as Renderer;
					if (renderer != null)
						visible.Remove(renderer);
				}
			}
			foreach (Coroutine co in coroutines)
			{
				if (co.owner.destroyed)
					co.done = true;
			}
		}

		// Copies the object with its children and components; a copied field that pointed at a part of
		// the original points at the same part of the copy.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = Copy(source, null, map, copies);
			foreach (Component copy in copies)
				Repoint(copy, map);
			if (position.HasValue)
				root.transform.position = position.Value;
			if (rotation.HasValue)
				root.transform.localRotation = rotation.Value;
			if (!building && root.activeInHierarchy)
				ActiveChanged(root, true);
			return map[original];
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject go = new GameObject(source.name, true);
			go.tag = source.tag;
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			for (int i = 1; i < source.components.Count; i++)
			{
				Component original = source.components[i];
				// Every field is copied as it stands, private ones too, and any plain object a
				// field points at is shared. Unity's Instantiate copies only serialized fields and
				// deep-copies serializable ones, so there unserialized fields start at their
				// defaults.
				Component copy = (Component)memberwiseClone.Invoke(original, null);
				copy.id = Object.NewId();
				copy.owner = go;
				MonoBehaviour script = copy as MonoBehaviour;
				if (script != null)
				{
					script.awoken = false;
					script.started = false;
				}
				go.components.Add(copy);
				map[original] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, go.transform, map, copies);
			return go;
		}

		static void Repoint(Component copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Behaviour))
					continue;
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					Object target = value as Object;
					if (target != null && map.ContainsKey(target))
					{
						field.SetValue(copy, map[target]);
					}
					else if (value is Array)
					{
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
						{
							Object item = array.GetValue(i) as Object;
							if (item != null && map.ContainsKey(item))
								array.SetValue(map[item], i);
						}
						field.SetValue(copy, array);
					}
					else if (value is IList && value.GetType().IsGenericType)
					{
						IList list = (IList)Activator.CreateInstance(value.GetType());
						foreach (object entry in (IList)value)
						{
							Object item = entry as Object;
							list.Add(item != null && map.ContainsKey(item) ? map[item] : entry);
						}
						field.SetValue(copy, list);
					}
				}
			}
		}
	}
}
