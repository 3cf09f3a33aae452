// Stand-in of the Unity engine (not Unity's code): the frame loop, messages found by name, coroutines,
// Invoke, Destroy, scene loading, Time, Application, Screen and Debug. The class Engine is the host's
// side: the example and the tests build scenes and drive frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> toDestroy = new List<Object>();
		private static readonly List<Action> nextFrame = new List<Action>();
		private static readonly List<Component> toAwake = new List<Component>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		private static int building;
		internal static bool makingPrefab;
		internal static string pendingLevel;
		internal static int frameCount;

		/// <summary>The scene names in build order, for Application.LoadLevel(int).</summary>
		public static readonly List<string> buildOrder = new List<string>();

		/// <summary>What Application.OpenURL and Application.Quit were asked for, in order.</summary>
		public static readonly List<string> opened = new List<string>();
		public static int quitCount;

		internal class Invocation
		{
			internal readonly MonoBehaviour target;
			internal readonly string method;
			internal float due;
			internal readonly float repeat;

			internal Invocation(MonoBehaviour target, string method, float due, float repeat)
			{
				this.target = target;
				this.method = method;
				this.due = due;
				this.repeat = repeat;
			}
		}

		/// <summary>Forgets every object, scene, resource, input and time: a fresh engine.</summary>
		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			nextFrame.Clear();
			toAwake.Clear();
			scenes.Clear();
			resources.Clear();
			buildOrder.Clear();
			opened.Clear();
			quitCount = 0;
			building = 0;
			makingPrefab = false;
			pendingLevel = null;
			frameCount = 0;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.loadedLevelName = "";
			Network.Reset();
		}

		/// <summary>Registers the builder of a scene: it makes the scene's objects, as the scene file did.</summary>
		public static void Scene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Loads a scene at once (the host's start), as a level load at the end of a frame does.</summary>
		public static void LoadNow(string name)
		{
			pendingLevel = name;
			LoadPending();
		}

		/// <summary>Runs make with Awake held back until it has returned, as a scene's objects all exist before Awake.</summary>
		public static void Build(Action make)
		{
			building++;
			try { make(); }
			finally { building--; }
			if (building == 0)
			{
				Component[] list = toAwake.ToArray();
				toAwake.Clear();
				foreach (Component c in list) Awake(c);
			}
		}

		/// <summary>Makes a prefab: objects that are outside the scene, never run, and are cloned by Instantiate.</summary>
		public static GameObject Prefab(Func<GameObject> make)
		{
			bool was = makingPrefab;
			makingPrefab = true;
			try { return make(); }
			finally { makingPrefab = was; }
		}

		/// <summary>Registers an object for Resources.Load(path).</summary>
		public static void Register(string path, Object obj) { resources[path] = obj; }

		/// <summary>Runs the frames that fill the given seconds of real time.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0; t < seconds - 1E-04f; t += dt) Frame(dt);
		}

		/// <summary>One frame of dt seconds of real time.</summary>
		public static void Frame(float dt = 0.02f)
		{
			frameCount++;
			Time.BeginFrame(dt);
			Action[] due = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in due) a();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.awoken && Runs(b))
				{
					b.started = true;
					Send(b, "Start", null, false);
				}
			float frameDelta = Time.m_deltaTime;
			while (Time.m_fixedTime + Time.m_fixedDeltaTime <= Time.m_time + 1E-05f && Time.m_fixedDeltaTime > 0)
			{
				Time.m_fixedTime += Time.m_fixedDeltaTime;
				Time.m_deltaTime = Time.m_fixedDeltaTime;
				Call("FixedUpdate");
				foreach (GameObject go in objects.ToArray())
				{
					Rigidbody rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
					if (rb != null) rb.Step(Time.m_fixedDeltaTime);
				}
			}
			Time.m_deltaTime = frameDelta;
			Input.MouseMessages();
			Call("Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.due > Time.m_time + 1E-05f) continue;
				if (!i.target)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.repeat >= 0) i.due += Math.Max(i.repeat, 1E-04f);
				else invokes.Remove(i);
				if (Runs(i.target)) Send(i.target, i.method, null, false);
			}
			StepCoroutines();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Animation) ((Animation)c).Advance(Time.m_deltaTime);
			Call("LateUpdate");
			Network.Serialize();
			GUI.BeginPass();
			// OnGUI runs once per frame here. Unity calls it once per GUI event, which can be
			// several times in a frame.
			Call("OnGUI");
			Input.EndFrame();
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			if (pendingLevel != null) LoadPending();
		}

		private static void LoadPending()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = level;
			Time.m_levelLoadTime = Time.m_time;
			Action builder;
			if (scenes.TryGetValue(level, out builder)) Build(builder);
			else Debug.Log("Level '" + level + "' has no scene builder: it loads empty.");
			foreach (GameObject go in objects.ToArray())
				if (go.keep) go.SendMessage("OnLevelWasLoaded", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Sends a message to every object at the start of the next frame, as a network reply arrives later.</summary>
		internal static void BroadcastLater(string message, object value = null) { nextFrame.Add(() => Broadcast(message, value)); }

		/// <summary>Sends a message to every behaviour of every active object, as the engine's events do.</summary>
		public static void Broadcast(string message, object value = null)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.gameObject.activeInHierarchy) Send(b, message, value, value != null);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		private static bool Runs(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		private static void Call(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Runs(b)) Send(b, message, null, false);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0))
						found = m;
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on one behaviour; false when it has none of that name.</summary>
		internal static bool Send(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			Invoke(b, m, ps.Length == 0 ? new object[0] : new object[] { hasValue || !ps[0].ParameterType.IsValueType ? value : Activator.CreateInstance(ps[0].ParameterType) });
			return true;
		}

		/// <summary>Calls a script's method (a message or an RPC): its own exception surfaces, and one that returns IEnumerator runs as a coroutine.</summary>
		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				// A script's exception leaves the frame in this stub and stops the rest of it.
				// Unity logs the exception and goes on with the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		private static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || c.done) { coroutines.Remove(c); continue; }
				// A coroutine whose object is inactive is only paused here and resumes when the
				// object is active again. Unity stops the coroutines of a deactivated object for
				// good.
				if (!c.owner.gameObject.activeInHierarchy || c.steppedFrame == frameCount) continue;
				if (c.waitFor is WWW && !((WWW)c.waitFor).isDone) continue;
				if (c.waitFor is Coroutine && !((Coroutine)c.waitFor).done) continue;
				if (c.resumeAt > Time.m_time + 1E-05f) continue;
				Step(c);
			}
		}

		private static void Step(Coroutine c)
		{
			c.steppedFrame = frameCount;
			c.waitFor = null;
			c.resumeAt = 0;
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				if (!e.MoveNext())
				{
					c.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator)
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) c.resumeAt = Time.m_time + ((WaitForSeconds)y).seconds;
				else c.waitFor = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || c.gameObject.prefab) return;
			if (building > 0)
			{
				if (!toAwake.Contains(c)) toAwake.Add(c);
				return;
			}
			if (!c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			if (c is MonoBehaviour) Send((MonoBehaviour)c, "Awake", null, false);
		}

		internal static void AwakeTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static GameObject CloneGameObject(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject go;
			bool was = makingPrefab;
			makingPrefab = false;
			try { go = original.CloneTree(parent, map); }
			finally { makingPrefab = was; }
			go.name = original.name + "(Clone)";
			// References inside the cloned hierarchy point at the clones, as in the engine.
			foreach (Object o in map.Values)
			{
				if (!(o is Component) || o is Transform) continue;
				for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						Object v = f.GetValue(o) as Object;
						Object mapped;
						if (f.Name != "m_gameObject" && !ReferenceEquals(v, null) && map.TryGetValue(v, out mapped)) f.SetValue(o, mapped);
					}
			}
			AwakeTree(go);
			return go;
		}

		internal static void DestroyLater(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && c.awoken) Send((MonoBehaviour)c, "OnDestroy", null, false);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				go.transform.SetParentLocal(null);
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform))
			{
				if (comp is MonoBehaviour && comp.awoken) Send((MonoBehaviour)comp, "OnDestroy", null, false);
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		internal static GameObject Find(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject go in objects.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (rooted && go.transform.parent != null)) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			if (!rooted && parts.Length > 1)
				foreach (GameObject go in objects.ToArray())
				{
					Transform t = go.transform.Find(path);
					if (t != null && go.activeInHierarchy && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}

		internal static Object[] FindObjects(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}

		internal static Type FindType(string name)
		{
			Type t = typeof(Engine).Assembly.GetType("UnityEngine." + name);
			if (t != null) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>The objects now in the scene (the host reads the state through them).</summary>
		public static GameObject[] Objects { get { return objects.ToArray(); } }
	}

	public static class Time
	{
		internal static float m_time, m_deltaTime, m_fixedTime, m_realtime, m_levelLoadTime;
		internal static float m_fixedDeltaTime = 0.02f;
		private static float m_timeScale = 1;

		internal static void Reset()
		{
			m_time = m_deltaTime = m_fixedTime = m_realtime = m_levelLoadTime = 0;
			m_fixedDeltaTime = 0.02f;
			m_timeScale = 1;
		}

		internal static void BeginFrame(float dt)
		{
			m_realtime += dt;
			m_deltaTime = dt * m_timeScale;
			m_time += m_deltaTime;
		}

		public static float time { get { return m_time; } }
		public static float deltaTime { get { return m_deltaTime; } }
		public static float fixedTime { get { return m_fixedTime; } }
		public static float realtimeSinceStartup { get { return m_realtime; } }
		public static float timeSinceLevelLoad { get { return m_time - m_levelLoadTime; } }
		public static float fixedDeltaTime { get { return m_fixedDeltaTime; } set { m_fixedDeltaTime = value; } }
		public static float timeScale { get { return m_timeScale; } set { m_timeScale = value; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public class Application
	{
		private static string m_persistentDataPath, m_dataPath;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>A host setting; by default a folder under the system's temporary folder.</summary>
		public static string persistentDataPath
		{
			get { return m_persistentDataPath ?? (m_persistentDataPath = Path.Combine(Path.GetTempPath(), "ball3d-data")); }
			set { m_persistentDataPath = value; }
		}

		/// <summary>A host setting; by default the program's folder.</summary>
		public static string dataPath
		{
			get { return m_dataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
			set { m_dataPath = value; }
		}

		public static void LoadLevel(int index) { LoadLevel(Engine.buildOrder[index]); }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url)
		{
			// Nothing is opened in this stub: the address is recorded and printed. Unity hands it
			// to the system's browser.
			Engine.opened.Add(url);
			Console.WriteLine("[Application.OpenURL] " + url);
		}

		public static void Quit()
		{
			// The application keeps running in this stub, and the call is only counted. Unity
			// quits the player.
			Engine.quitCount++;
			Console.WriteLine("[Application.Quit]");
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		/// <summary>
		/// Setting sleepTimeout or showCursor has no effect in this stub. Unity applies them to the
		/// device's screen sleep and to the cursor.
		/// </summary>
		public static int sleepTimeout { set { } }
		public static bool showCursor { set { } }

		public static Resolution[] resolutions
		{
			get { Resolution r = new Resolution(); r.width = width; r.height = height; return new Resolution[] { r }; }
		}
	}

	public enum QualityLevel { Fast = 1 }

	public class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; }
	}

	public class Debug
	{
		/// <summary>Everything logged, for the host to read.</summary>
		public static readonly List<string> logged = new List<string>();

		public static void Log(object message)
		{
			string text = message == null ? "Null" : message.ToString();
			logged.Add(text);
			Console.WriteLine(text);
		}

		public static void LogException(Exception exception) { Log(exception); }

		public static void DrawLine(Vector3 start, Vector3 end) { }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
