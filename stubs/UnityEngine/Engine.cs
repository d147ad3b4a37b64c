// Stand-in for the game engine's player loop (namespace UnityEngine): the host's Engine class (levels, prefabs, the
// frame loop that sends the scripts' messages and runs their coroutines), Time, Application, Resources, TextAsset,
// Debug and the coroutine yield types. A console host calls Engine.Step once a frame. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal interface IWaitable
	{
		bool IsDone { get; }
	}

	public static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Component> s_Components = new List<Component>();
		internal static List<Component> s_New = new List<Component>();
		internal static int s_Loading;
		internal static int s_BuildingAsset;
		internal static Dictionary<string, Action> s_Levels = new Dictionary<string, Action>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Object>> s_Doomed = new List<KeyValuePair<float, Object>>();
		static Queue<AsyncOperation> s_Loads = new Queue<AsyncOperation>();
		static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static int frameCount;
		public static bool quitRequested;

		// The host registers the levels that Application.LoadLevelAdditiveAsync can load: build makes the level's objects.
		public static void RegisterLevel(string name, Action build)
		{
			s_Levels[name] = build;
		}

		// The host registers prefabs for Resources.Load: build makes the prefab's hierarchy once, outside the scene.
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			Resources.s_Builders[path] = build;
		}

		// Builds a level's objects at once, as a loaded level: every object exists before any of them wakes.
		public static void LoadLevel(string name)
		{
			s_Loading++;
			try
			{
				s_Levels[name]();
			}
			finally
			{
				s_Loading--;
			}
			WakeNew();
		}

		// One frame: Start, FixedUpdate, physics, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys.
		public static void Step()
		{
			frameCount++;
			Time.Advance();
			Input.NewFrame();
			// At most one queued level loads per frame, and all of it within this call, whereas
			// Unity spreads an asynchronous load over several frames.
			if (s_Loads.Count > 0)
			{
				AsyncOperation op = s_Loads.Dequeue();
				LoadLevel(op.m_Level);
				op.isDone = true;
			}
			foreach (Component c in s_Components.ToArray())
			{
				if (!c.m_Started && c.m_Awoken && Live(c))
				{
					c.m_Started = true;
					Call(c, "Start");
				}
			}
			// FixedUpdate and the physics step run exactly once per frame here, while Unity runs
			// them zero or more times a frame on a fixed timestep.
			Pass("FixedUpdate");
			Physics.Simulate();
			Pass("Update");
			RunCoroutines(false);
			Pass("LateUpdate");
			RunCoroutines(true);
			foreach (KeyValuePair<float, Object> d in s_Doomed.ToArray())
			{
				if (d.Key <= Time.time)
				{
					s_Doomed.Remove(d);
					DestroyNow(d.Value);
				}
			}
		}

		// Sends OnApplicationPause(true) and OnApplicationQuit to every live script, as the engine does when the player quits.
		public static void Quit()
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (c.m_Awoken && c.gameObject.activeInHierarchy)
				{
					CallWith(c, "OnApplicationPause", true);
					Call(c, "OnApplicationQuit");
				}
			}
		}

		static void Pass(string message)
		{
			foreach (Component c in s_Components.ToArray())
				if (c.m_Started && Live(c))
					Call(c, message);
		}

		static bool Live(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.m_Destroyed && (b == null || b.m_Enabled) && c.gameObject.activeInHierarchy;
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			(Type, string, int) key = (type, name, args);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		internal static bool Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name, 0);
			if (m == null)
				return false;
			Invoke(c, m, null);
			return true;
		}

		static bool CallWith(Component c, string name, object value)
		{
			MethodInfo m = Method(c.GetType(), name, 1);
			if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				Invoke(c, m, new object[] { value });
				return true;
			}
			return Call(c, name);
		}

		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(c, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && c is MonoBehaviour)
					StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
		{
			if (!go.activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
					received |= hasValue ? CallWith(c, name, value) : Call(c, name);
			}
			if (!received && requireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Wakes the components made since the last call, unless a level or a copy is still being built.
		internal static void WakeNew()
		{
			if (s_Loading > 0 || s_New.Count == 0)
				return;
			Component[] made = s_New.ToArray();
			s_New.Clear();
			foreach (Component c in made)
				if (!c.m_Destroyed && c.gameObject.activeInHierarchy)
					Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(c, "Awake");
			}
			if (Live(c))
				Call(c, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (go.m_IsAsset || go.activeInHierarchy == was)
				return;
			List<Component> parts = new List<Component>();
			Collect(go, parts);
			foreach (Component c in parts)
			{
				if (c.m_Destroyed)
					continue;
				if (!was)
					Wake(c);
				else if (c.m_Awoken)
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.m_Enabled)
						Call(c, "OnDisable");
					StopCoroutines(c as MonoBehaviour);
				}
			}
		}

		static void Collect(GameObject go, List<Component> parts)
		{
			if (!go.m_Active)
				return;
			parts.AddRange(go.m_Components);
			foreach (Transform child in go.transform.m_Children.ToArray())
				Collect(child.gameObject, parts);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null)
				return;
			s_Doomed.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray())
					DestroyNow(c);
				go.transform.SetParentRaw(null);
				s_Objects.Remove(go);
			}
			else if (comp != null)
			{
				if (comp.m_Awoken && Live(comp))
					Call(comp, "OnDisable");
				if (comp.m_Awoken)
					Call(comp, "OnDestroy");
				StopCoroutines(comp as MonoBehaviour);
				if (!(comp is Transform))
					comp.gameObject.m_Components.Remove(comp);
				s_Components.Remove(comp);
			}
			obj.m_Destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			s_Coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (owner == null)
				return;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.owner == (object)owner)
				{
					co.done = true;
					s_Coroutines.Remove(co);
				}
			}
		}

		static void Resume(Coroutine co)
		{
			co.steppedFrame = frameCount;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				s_Coroutines.Remove(co);
				return;
			}
			co.waitingFor = co.routine.Current;
			WaitForSeconds w = co.waitingFor as WaitForSeconds;
			if (w != null)
				co.resumeAt = Time.time + w.m_Seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.done || (co.waitingFor is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (co.owner.m_Destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					s_Coroutines.Remove(co);
					continue;
				}
				object w = co.waitingFor;
				bool ready;
				if (w is WaitForSeconds)
					ready = Time.time >= co.resumeAt;
				else if (w is Coroutine)
					ready = ((Coroutine)w).done;
				else if (w is AsyncOperation)
					ready = ((AsyncOperation)w).isDone;
				else if (w is IWaitable)
					ready = ((IWaitable)w).IsDone;
				else
					ready = co.steppedFrame < frameCount || endOfFrame;
				if (ready)
					Resume(co);
			}
		}

		internal static void QueueLoad(AsyncOperation op)
		{
			s_Loads.Enqueue(op);
		}
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time;
		public static float smoothDeltaTime = 1f / 60f;
		public static float fixedTime;
		public static float realtimeSinceStartup;
		public static int frameCount;

		/// <summary>
		/// Game time moves by the fixed deltaTime each frame. realtimeSinceStartup copies it
		/// instead of reading the wall clock as Unity does, and fixedTime equals time rather than
		/// the time of the last fixed step.
		/// </summary>
		internal static void Advance()
		{
			time += deltaTime;
			fixedTime = time;
			realtimeSinceStartup = time;
			smoothDeltaTime = deltaTime;
			frameCount = Engine.frameCount;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string m_Level;
		public bool isDone;
	}

	public static class Application
	{
		/// <summary>
		/// This is the host's base directory, not the player's data folder that Unity reports.
		/// </summary>
		public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>
		/// This value is fixed, whereas Unity reports the platform the player runs on.
		/// internetReachability likewise stays as set until SetReachability changes it, rather than
		/// following the network.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static NetworkReachability internetReachability { get { return s_Reachability; } }

		internal static void SetReachability(NetworkReachability r)
		{
			s_Reachability = r;
		}

		/// <summary>
		/// This only prints the address, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] open " + url);
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			if (!Engine.s_Levels.ContainsKey(levelName))
			{
				Debug.LogError("Level '" + levelName + "' is not registered");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			op.m_Level = levelName;
			Engine.QueueLoad(op);
			return op;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		internal static Dictionary<string, Func<GameObject>> s_Builders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		// A registered prefab, else a text file of Resources/ (any extension), else a blank placeholder of the
		// asked type (none when no type, or a text, is asked).
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!s_Loaded.TryGetValue(path, out asset))
			{
				asset = Find(path, systemTypeInstance);
				if (asset == null)
					return null;
				asset.name = Path.GetFileName(path);
				s_Loaded[path] = asset;
			}
			GameObject go = asset as GameObject;
			if (go != null && systemTypeInstance != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return go.GetComponent(systemTypeInstance);
			return asset;
		}

		static Object Find(string path, Type type)
		{
			Func<GameObject> build;
			if (s_Builders.TryGetValue(path, out build))
				return BuildAsset(build);
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			if (Directory.Exists(dir) && (type == null || type == typeof(TextAsset)))
			{
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				{
					TextAsset t = new TextAsset();
					t.text = File.ReadAllText(file);
					return t;
				}
			}
			if (type == typeof(TextAsset))
				return null;
			if (type == null)
			{
				Debug.LogWarning("Resources.Load: nothing at " + path);
				return null;
			}
			// Unity returns null when nothing is at the path, whereas this stub builds a blank
			// object of the asked type.
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				return BuildAsset(delegate
				{
					GameObject blank = new GameObject(path);
					if (type != typeof(GameObject))
						blank.AddComponent(type);
					return blank;
				});
			}
			return (Object)Activator.CreateInstance(type, true);
		}

		static GameObject BuildAsset(Func<GameObject> build)
		{
			Engine.s_BuildingAsset++;
			try
			{
				return build();
			}
			finally
			{
				Engine.s_BuildingAsset--;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			Console.WriteLine("Exception: " + e);
		}

		/// <summary>
		/// These draw nothing here, while Unity draws the lines in the editor's scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
