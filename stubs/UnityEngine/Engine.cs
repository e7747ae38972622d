// Stand-in for the Unity player loop (not Unity's API: the host side that the start and the tests drive).
// It keeps every object, sends Unity's messages by name, runs frames at a fixed step of game time, runs
// coroutines, Invoke calls and scene loads, and turns typed commands into input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;
	}

	public static class Engine
	{
		/// <summary>One frame is 1/32 s of game time, an exact binary fraction, so runs repeat exactly.</summary>
		public const float FrameStep = 1f / 32f;
		internal const string DontDestroyScene = "DontDestroyOnLoad";

		public static TextWriter Out = Console.Out;
		public static bool HasQuit { get; private set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static bool building;
		static string activeScene = "";
		static AsyncOperation pendingLoad;

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		public static void Print(string line) { Out.WriteLine(line); }

		public static void Schedule(float seconds, Action action)
		{
			scheduled.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
		}

		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

		/// <summary>A new run: clears the world, applies the settings and loads the first scene.</summary>
		public static void Start(string firstScene, RuntimePlatform platform, string dataPath)
		{
			foreach (GameObject go in Roots().ToList()) Destroy(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			scheduled.Clear();
			invokes.Clear();
			pendingLoad = null;
			HasQuit = false;
			Time.Reset();
			Random.InitState(0);
			Input.Reset();
			Application.platform = platform;
			Application.persistentDataPath = Path.GetFullPath(dataPath);
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load();
			SdkConsole.Reset();
			LoadScene(firstScene);
		}

		// ---------------------------------------------------------------- objects and messages

		internal static void Register(GameObject go)
		{
			go.sceneName = activeScene;
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null); }

		internal static IEnumerable<GameObject> HierarchyOrder()
		{
			foreach (GameObject root in Roots().ToList())
				foreach (GameObject go in Subtree(root)) yield return go;
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!methodCache.TryGetValue(type, out methods)) methodCache[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (methods.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[name] = found;
		}

		/// <summary>Calls the named message on a behaviour; exceptions are logged as Unity logs them.</summary>
		internal static bool Send(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null || b.destroyed) return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				// The trace ends at the message, as Unity calls it natively: the reflection frames below it differ
				// between the first calls and later ones, and a repeated error must keep the same trace.
				StackFrame[] frames = new StackTrace(e.InnerException, true).GetFrames();
				int message = Array.FindIndex(frames, f => f.GetMethod() == m);
				Debug.LogException(e.InnerException, new StackTrace(frames.Take(message + 1)).ToString().TrimEnd());
			}
			return true;
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour) Send((MonoBehaviour)b, "Awake");
			}
			if (b.isEnabled && !b.live && !b.destroyed && b.owner.activeInHierarchy)
			{
				b.live = true;
				if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnEnable");
			}
		}

		static void Sleep(Behaviour b)
		{
			if (!b.live) return;
			b.live = false;
			if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnDisable");
		}

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (!building && c.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building) return;
			foreach (GameObject g in Subtree(go).ToList())
			{
				if (nowActive != g.activeInHierarchy) continue;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				{
					if (nowActive) Wake(b);
					else
					{
						Sleep(b);
						StopCoroutines(b as MonoBehaviour);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building || !b.owner.activeInHierarchy) return;
			if (b.isEnabled) Wake(b);
			else Sleep(b);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				// Teardown happens within this call: OnDisable and OnDestroy are sent and the
				// objects are marked destroyed at once. Unity's Object.Destroy instead waits until
				// the end of the current frame.
				if (go.activeInHierarchy) { go.SetActive(false); }
				foreach (GameObject g in Subtree(go).ToList())
				{
					foreach (Component comp in g.components.ToList()) DestroyComponent(comp);
					g.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (c != null && !(c is Transform)) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Sleep(b);
				StopCoroutines(b as MonoBehaviour);
				CancelInvoke(b as MonoBehaviour, null);
				if (b.awoken && b is MonoBehaviour) Send((MonoBehaviour)b, "OnDestroy");
				behaviours.Remove(b);
			}
			if (!(c is Transform)) c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		// ---------------------------------------------------------------- copies (Instantiate)

		internal static GameObject Clone(GameObject source, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(source, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
			building = wasBuilding;
			if (!building && copy.activeInHierarchy) ActiveChanged(copy, true);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name) { active = source.active, tag = source.tag, layer = source.layer };
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component dst = c is Transform && c.GetType() == typeof(Transform) ? copy.transform : copy.AddOnly(c.GetType());
				map[c] = dst;
				pairs.Add(new KeyValuePair<Component, Component>(c, dst));
			}
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Transform child in source.transform.children.ToList())
				CloneTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool standIn = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly) continue;
					if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			if (value is UnityEvent) return ((UnityEvent)value).Copy();
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// Any other reference value is shared between the original and the copy, a Dictionary
			// or a plain class included. Unity's Instantiate gives the copy its own instance of a
			// serializable class.
			return value;
		}

		// ---------------------------------------------------------------- scenes

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			pendingLoad = new AsyncOperation { sceneName = name };
			return pendingLoad;
		}

		static void LoadScene(string name)
		{
			Action build;
			if (!sceneBuilders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in Roots().Where(g => g.sceneName != DontDestroyScene).ToList()) Destroy(go);
			activeScene = name;
			Print("[Scene] " + name + " loaded");
			int first = objects.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
				ActiveChanged(go, true);
		}

		// ---------------------------------------------------------------- frames

		public static void Step()
		{
			if (HasQuit) return;
			objects.RemoveAll(g => g.destroyed);
			Time.Advance();
			RunStarts();
			// No FixedUpdate is sent and no physics runs in this loop, unlike Unity, which calls
			// FixedUpdate at its fixed timestep. Collision and trigger messages come only from the
			// collide, enter and exit commands.
			ForEachLive("Update");
			RunCoroutines();
			RunInvokes();
			ForEachLive("LateUpdate");
			GUI.BeginFrame();
			ForEachLive("OnGUI");
			// The requested scene is built at the end of the same frame and the operation is
			// marked done. A coroutine waiting on it therefore resumes on the next frame, whereas
			// in Unity an async load can take several frames.
			if (pendingLoad != null)
			{
				AsyncOperation load = pendingLoad;
				pendingLoad = null;
				LoadScene(load.sceneName);
				load.isDone = true;
			}
			foreach (KeyValuePair<float, Action> job in scheduled.Where(j => j.Key <= Time.time).ToList())
			{
				scheduled.Remove(job);
				job.Value();
			}
			Input.EndFrame();
			GUI.EndFrame();
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameStep);
			for (int i = 0; i < frames && !HasQuit; i++) Step();
		}

		static void RunStarts()
		{
			List<Behaviour> pending;
			while ((pending = behaviours.Where(b => b.live && !b.started).ToList()).Count > 0)
			{
				foreach (Behaviour b in pending)
				{
					if (!b.live || b.started) continue;
					b.started = true;
					if (b is MonoBehaviour) Send((MonoBehaviour)b, "Start");
				}
			}
		}

		static void ForEachLive(string message)
		{
			foreach (Behaviour b in behaviours.ToList())
				if (b.live && b.started && b is MonoBehaviour) Send((MonoBehaviour)b, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				co.done = true;
				Debug.LogException(e);
				return;
			}
			co.wait = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			WaitForSeconds seconds = co.wait as WaitForSeconds;
			if (seconds != null) co.resumeTime = Time.time + seconds.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.yieldFrame >= Time.frameCount) return false;
			if (co.wait is WaitForSeconds) return Time.time >= co.resumeTime;
			if (co.wait is AsyncOperation) return ((AsyncOperation)co.wait).isDone;
			if (co.wait is WWW) return ((WWW)co.wait).isDone;
			// Any other yielded value resumes on the next frame, including a yielded Coroutine,
			// WaitForEndOfFrame and WaitForFixedUpdate. Unity instead waits for a yielded
			// Coroutine to finish and resumes WaitForEndOfFrame later in the same frame.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && !co.owner.destroyed && Ready(co)) Advance(co);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (owner == null) return;
			foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner))) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in invokes.ToList())
			{
				if (!invokes.Contains(call) || call.due > Time.time) continue;
				if (call.rate > 0) call.due += call.rate;
				else invokes.Remove(call);
				Send(call.owner, call.method);
			}
		}

		/// <summary>OnApplicationPause(paused) to every active behaviour, as the device sends it.</summary>
		public static void Pause(bool paused)
		{
			foreach (Behaviour b in behaviours.ToList())
				if (b.live && b is MonoBehaviour) Send((MonoBehaviour)b, "OnApplicationPause", paused);
		}

		internal static void Quit()
		{
			if (HasQuit) return;
			foreach (Behaviour b in behaviours.ToList())
				if (b.live && b is MonoBehaviour) Send((MonoBehaviour)b, "OnApplicationQuit");
			foreach (GameObject go in Roots().ToList()) Destroy(go);
			PlayerPrefs.Save();
			HasQuit = true;
		}

		// ---------------------------------------------------------------- typed commands

		/// <summary>Runs one typed command (see the README); input commands are followed by one frame.</summary>
		public static bool Execute(string line)
		{
			// "#" starts a comment, at the start of a line or after a space.
			int comment = line.TrimStart().StartsWith("#") ? 0 : line.IndexOf(" #", StringComparison.Ordinal);
			if (comment >= 0) line = line.Substring(0, comment);
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string rest = line.Trim().Substring(words[0].Length).Trim();
			try
			{
				switch (words[0].ToLowerInvariant())
				{
					case "wait": RunSeconds(Number(words[1])); return true;
					case "click":
						GameObject clicked = Named(rest);
						PointerEventData pointer = new PointerEventData { position = new Vector2(0, 0) };
						Pointer<IPointerDownHandler>(clicked, h => h.OnPointerDown(pointer));
						Pointer<IPointerUpHandler>(clicked, h => h.OnPointerUp(pointer));
						Pointer<IPointerClickHandler>(clicked, h => h.OnPointerClick(pointer));
						break;
					case "press": Pointer<IPointerDownHandler>(Named(rest), h => h.OnPointerDown(new PointerEventData())); break;
					case "release": Pointer<IPointerUpHandler>(Named(rest), h => h.OnPointerUp(new PointerEventData())); break;
					case "drag":
						GameObject dragged = Named(words[1]);
						Vector2 from = new Vector2(Number(words[2]), Number(words[3])), to = new Vector2(Number(words[4]), Number(words[5]));
						Pointer<IBeginDragHandler>(dragged, h => h.OnBeginDrag(new PointerEventData { position = from }));
						Step();
						Pointer<IDragHandler>(dragged, h => h.OnDrag(new PointerEventData { position = to, delta = to - from }));
						Step();
						Pointer<IEndDragHandler>(dragged, h => h.OnEndDrag(new PointerEventData { position = to }));
						break;
					case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
					case "gui": GUI.Click(rest); break;
					case "move":
						Transform moved = Named(words[1]).transform;
						moved.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
						if (words.Length > 5) moved.eulerAngles = new Vector3(moved.eulerAngles.x, Number(words[5]), moved.eulerAngles.z);
						break;
					case "collide":
						GameObject hit = Named(words[1]), other = Named(words[2]);
						Collision collision = new Collision
						{
							gameObject = other,
							collider = other.GetComponent<Collider>(),
							relativeVelocity = new Vector3(0, 0, Number(words[3])),
							contacts = new[] { new ContactPoint { thisCollider = hit.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>(), point = hit.transform.position } }
						};
						Physics(hit, "OnCollisionEnter", collision);
						break;
					case "enter": Physics(Named(words[1]), "OnTriggerEnter", Named(words[2]).GetComponent<Collider>()); break;
					case "exit": Physics(Named(words[1]), "OnTriggerExit", Named(words[2]).GetComponent<Collider>()); break;
					case "answer":
						if (!SdkConsole.Answer(rest)) Print(SdkConsole.OpenDialog == null ? "no dialog is open" : "'" + rest + "' is not an answer of the open dialog");
						break;
					case "push":
						if (!SdkConsole.Push(rest)) Print("push notifications are not set up");
						break;
					case "show": Show(); return true;
					case "dump": Dump(Named(rest, false)); return true;
					case "quit": Application.Quit(); return true;
					default:
						Print("unknown command: " + words[0]);
						return false;
				}
			}
			catch (CommandException e)
			{
				Print(e.Message);
				return false;
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				Print("bad command: " + line.Trim() + " (" + e.Message + ")");
				return false;
			}
			Step();
			return true;
		}

		class CommandException : Exception
		{
			public CommandException(string message) : base(message) { }
		}

		static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		/// <summary>The active object of that name, first in hierarchy order (any object when activeOnly is false).</summary>
		public static GameObject Named(string name, bool activeOnly = true)
		{
			GameObject go = HierarchyOrder().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
			if (go == null && !activeOnly) go = HierarchyOrder().FirstOrDefault(g => g.name == name);
			if (go == null) throw new CommandException("no " + (activeOnly ? "active " : "") + "object named '" + name + "'");
			return go;
		}

		/// <summary>Like the event system: the first object up the hierarchy with an enabled handler gets the event.</summary>
		static void Pointer<T>(GameObject target, Action<T> call) where T : class
		{
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				List<T> handlers = t.gameObject.components.Where(c => c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).Cast<T>().ToList();
				if (handlers.Count == 0) continue;
				// Every enabled handler on that one object gets the event. An exception in one
				// handler is logged, and the handlers after it still run.
				foreach (T h in handlers)
				{
					try { call(h); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return;
			}
		}

		/// <summary>Physics messages reach every behaviour of the object and of its rigidbody's object, disabled ones too.</summary>
		static void Physics(GameObject target, string message, object arg)
		{
			Transform body = target.transform;
			while (body.parent != null && body.GetComponent<Rigidbody>() == null) body = body.parent;
			foreach (GameObject go in new[] { target, body.gameObject }.Distinct())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					Send(b, message, arg);
		}

		static void Show()
		{
			foreach (GameObject go in HierarchyOrder().Where(g => g.activeInHierarchy))
			{
				foreach (Text text in go.components.OfType<Text>().Where(t => t.isEnabled))
					Print("  text   " + go.name + ": " + text.text);
				if (go.components.OfType<Button>().Any(b => b.isEnabled))
					Print("  button " + go.name);
			}
			foreach (string label in GUI.drawn) Print("  gui    " + label);
			if (SdkConsole.OpenDialog != null) Print("  dialog " + SdkConsole.OpenDialog);
		}

		static void Dump(GameObject go)
		{
			Print(go.name + " active=" + go.activeInHierarchy + " activeSelf=" + go.activeSelf + " scene=" + go.scene.name
				+ " position=" + go.transform.position + " rotation=" + go.transform.eulerAngles);
			foreach (Component c in go.components.Where(c => !(c is Transform)))
			{
				List<string> fields = new List<string>();
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if ((f.IsPublic || f.IsAssembly) && !f.Name.Contains("<"))
							fields.Add(f.Name + "=" + Describe(f.GetValue(c)));
				Behaviour b = c as Behaviour;
				Print("  " + c.GetType().FullName + (b != null && !b.isEnabled ? " (disabled)" : "") + ": " + string.Join(", ", fields));
			}
		}

		static string Describe(object value)
		{
			if (value is Object) return (Object)value ? ((Object)value).name : "null";
			if (value is string || value == null) return value == null ? "null" : "\"" + value + "\"";
			if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Describe)) + "]";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
