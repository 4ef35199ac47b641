// Unity engine stand-in: the frame loop, messages, coroutines, deferred Destroy and scene loading.
// Host and tests: Engine.Step() runs one frame; Engine.AddScene(name, builder) registers a scene (index = order);
// Engine.LoadScene(name) loads now; Engine.Reset() clears the engine; Engine.DataPath is where PlayerPrefs are saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step60 = 1f / 60f;
		static string s_DataPath = Path.Combine(Path.GetTempPath(), "evnedor-data");
		public static string DataPath { get { return s_DataPath; } set { PlayerPrefs.Flush(); s_DataPath = value; PlayerPrefs.Reload(); } }
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Component> s_Live = new List<Component>();
		// Sublists of s_Live in its order: scripts not yet started, scripts with Update, with LateUpdate, animators, colliders.
		static List<MonoBehaviour> s_Starts = new List<MonoBehaviour>(), s_Updates = new List<MonoBehaviour>(), s_LateUpdates = new List<MonoBehaviour>();
		static List<Animator> s_Animators = new List<Animator>();
		internal static List<Collider> s_Colliders = new List<Collider>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static bool s_BuildingAsset, s_Loading;
		static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static List<object[]> s_Loads = new List<object[]>();
		static Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static HashSet<long> s_Pairs = new HashSet<long>();

		// XmlSerializer reads by reflection as on Unity's Mono; .NET would emit and JIT a new assembly per serializer made.
		static Engine() { PropertyInfo p = typeof(System.Xml.Serialization.XmlSerializer).GetProperty("Mode", BindingFlags.NonPublic | BindingFlags.Static); p?.SetValue(null, Enum.Parse(p.PropertyType, "ReflectionOnly")); }

		public static void AddScene(string name, Action build) { s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int SceneIndex(string name) { return s_Scenes.FindIndex(s => s.Key == name); }

		public static void Later(Action a) { LaterRunner.Add(a); }

		public static void Reset()
		{
			foreach (GameObject g in s_Objects) { g.m_Destroyed = true; foreach (Component c in g.m_Components) c.m_Destroyed = true; }
			s_Objects.Clear(); s_Live.Clear(); s_Starts.Clear(); s_Updates.Clear(); s_LateUpdates.Clear(); s_Animators.Clear(); s_Colliders.Clear(); s_Coroutines.Clear(); s_Destroys.Clear(); s_Scenes.Clear(); s_Loads.Clear(); s_Pairs.Clear();
			s_Loading = s_BuildingAsset = QuitRequested = false;
			Time.Reset(); Input.Clear(); Input.ClearHeld(); Resources.Clear(); PlayerPrefs.Reload(); Placeholders.LeaveNull.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		// One frame: Start, Update, coroutines, animators, LateUpdate, triggers, end of frame, destroys, scene loads.
		public static void Step()
		{
			Time.Advance();
			RunStarts();
			RunLoop(s_Updates, "Update");
			RunCoroutines(false);
			for (int i = 0, n = s_Animators.Count; i < n; i++) if (s_Animators[i].isActiveAndEnabled) s_Animators[i].Advance(Time.deltaTime);
			RunLoop(s_LateUpdates, "LateUpdate");
			Physics.CheckTriggers(s_Pairs);
			RunCoroutines(true);
			RunDestroys();
			RunLoads();
			Input.Clear();
			PlayerPrefs.Flush();
		}

		// Update or LateUpdate of the scripts there were when the phase began.
		static void RunLoop(List<MonoBehaviour> l, string name)
		{
			for (int i = 0, n = l.Count; i < n && i < l.Count; i++)
				if (l[i].m_Started && !l[i].m_Destroyed && l[i].isActiveAndEnabled) Call(l[i], name, null, false);
		}

		static void RunStarts()
		{
			for (int n = 0; n < 10; n++)
			{
				bool any = false;
				for (int i = 0, count = s_Starts.Count; i < count; i++)
				{
					MonoBehaviour m = s_Starts[i];
					if (m.m_Started || !m.m_Awoken || m.m_Destroyed || !m.isActiveAndEnabled) continue;
					m.m_Started = any = true;
					Call(m, "Start", null, false);
				}
				s_Starts.RemoveAll(m => m.m_Started || m.m_Destroyed);
				if (!any) return;
			}
		}

		// ---- objects ----
		internal static void Register(GameObject g) { if (!g.m_Asset) s_Objects.Add(g); }
		internal static void Attach(GameObject g, Component c)
		{
			c.m_GameObject = g;
			g.m_Components.Add(c);
			if (g.m_Asset) return;
			s_Live.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) s_Starts.Add(m);
			if (m != null && Find(m.GetType(), "Update", false) != null) s_Updates.Add(m);
			if (m != null && Find(m.GetType(), "LateUpdate", false) != null) s_LateUpdates.Add(m);
			if (c is Animator) s_Animators.Add((Animator)c);
			if (c is Collider) s_Colliders.Add((Collider)c);
		}

		internal static Component AddComponent(GameObject g, Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (g.GetComponent(r.m_Type0) == null) AddComponent(g, r.m_Type0 == typeof(Collider) ? typeof(BoxCollider) : r.m_Type0 == typeof(Renderer) ? typeof(SpriteRenderer) : r.m_Type0);
			Component c = (Component)Activator.CreateInstance(t);
			Attach(g, c);
			if (c is MonoBehaviour) Activate(g, (MonoBehaviour)c);
			return c;
		}

		internal static void Activate(GameObject g, MonoBehaviour only = null, bool children = true)
		{
			if (g.m_Asset || s_Loading || !g.activeInHierarchy) return;
			foreach (Component c in g.m_Components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || (only != null && m != only) || m.m_Destroyed) continue;
				if (!m.m_Awoken) { m.m_Awoken = true; Call(m, "Awake", null, false); }
				if (m.enabled && !m.m_OnEnabled && !m.m_Destroyed && g.activeInHierarchy) { m.m_OnEnabled = true; Call(m, "OnEnable", null, false); }
			}
			if (only == null && children) foreach (Transform ch in g.transform.m_Children.ToArray()) Activate(ch.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			foreach (Transform ch in g.transform.m_Children.ToArray()) Deactivate(ch.gameObject);
			foreach (Component c in g.m_Components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null) continue;
				s_Coroutines.ForEach(co => { if (co.m_Owner == m) co.m_Done = true; });
				if (m.m_OnEnabled) { m.m_OnEnabled = false; Call(m, "OnDisable", null, false); }
			}
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (g.m_Asset) return;
			bool now = g.activeInHierarchy;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || b.m_GameObject == null || b.m_GameObject.m_Asset || !m.m_Awoken || !b.m_GameObject.activeInHierarchy) return;
			if (b.enabled && !m.m_OnEnabled) { m.m_OnEnabled = true; Call(m, "OnEnable", null, false); }
			else if (!b.enabled && m.m_OnEnabled) { m.m_OnEnabled = false; Call(m, "OnDisable", null, false); }
		}

		internal static IEnumerable<Component> Live(Type t, bool inactive)
		{
			for (int i = 0, n = s_Live.Count; i < n && i < s_Live.Count; i++)
				if (!s_Live[i].m_Destroyed && t.IsInstanceOfType(s_Live[i]) && (inactive || s_Live[i].m_GameObject.activeInHierarchy)) yield return s_Live[i];
		}

		internal static void QueueDestroy(Object o, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		static void RunDestroys()
		{
			if (s_Destroys.Count == 0) return;
			List<KeyValuePair<Object, float>> l = s_Destroys.FindAll(p => p.Value <= Time.time);
			s_Destroys.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in l) if (p.Key) DestroyNow(p.Key);
			Sweep();
		}

		static void Sweep()
		{
			s_Live.RemoveAll(c => c.m_Destroyed); s_Starts.RemoveAll(c => c.m_Destroyed); s_Updates.RemoveAll(c => c.m_Destroyed); s_LateUpdates.RemoveAll(c => c.m_Destroyed);
			s_Animators.RemoveAll(c => c.m_Destroyed); s_Colliders.RemoveAll(c => c.m_Destroyed);
			s_Objects.RemoveAll(g => g.m_Destroyed);
		}

		/// <summary>
		/// Destroying a Transform is silently ignored here, whereas Unity refuses it and logs an
		/// error.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.transform.parent != null) g.transform.parent.m_Children.Remove(g.transform);
				Kill(g);
			}
			else if (o is Component && !(o is Transform))
			{
				Component c = (Component)o;
				if (c is MonoBehaviour) Ends((MonoBehaviour)c);
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else if (!(o is Transform)) o.m_Destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray()) if (c is MonoBehaviour) Ends((MonoBehaviour)c);
			foreach (Transform ch in g.transform.m_Children.ToArray()) Kill(ch.gameObject);
			foreach (Component c in g.m_Components) c.m_Destroyed = true;
			g.m_Destroyed = true;
		}

		static void Ends(MonoBehaviour m)
		{
			if (m.m_Destroyed) return;
			s_Coroutines.ForEach(co => { if (co.m_Owner == m) co.m_Done = true; });
			if (m.m_OnEnabled) { m.m_OnEnabled = false; Call(m, "OnDisable", null, false); }
			if (m.m_Awoken) Call(m, "OnDestroy", null, false);
		}

		// ---- messages ----
		static MethodInfo Find(Type t, string name, bool arg)
		{
			var key = (t, name, arg);
			MethodInfo mi;
			if (s_Methods.TryGetValue(key, out mi)) return mi;
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && mi == null; b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && (mi == null || (m.GetParameters().Length == 1) == arg)) mi = m;
			return s_Methods[key] = mi;
		}

		// Calls a message by name (private too) and logs its exceptions as Unity does; an IEnumerator result runs as a coroutine.
		public static object Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo mi = Find(c.GetType(), name, hasArg);
			if (mi == null) return null;
			object r = null;
			try
			{
				ParameterInfo[] ps = mi.GetParameters();
				r = mi.Invoke(c, ps.Length == 0 ? null : new object[] { hasArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			// Only a Start or OnLevelWasLoaded that returns an IEnumerator is run as a coroutine
			// here. Unity also runs collision and trigger messages that return one as coroutines.
			if (r is IEnumerator && !hasArg && (name == "Start" || name == "OnLevelWasLoaded")) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			return r;
		}

		internal static void SendMessage(GameObject g, string name, object arg, bool inactive)
		{
			if (g == null || (!inactive && !g.activeInHierarchy)) return;
			foreach (Component c in g.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) Call(c, name, arg, arg != null);
		}

		// Sends a message to every script on active objects (e.g. OnApplicationQuit, OnApplicationPause).
		public static void Broadcast(string name, object arg = null)
		{
			foreach (Component c in s_Live.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) Call(c, name, arg, arg != null);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e)
		{
			if (e == null) return null;
			if (!m.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!"); return null; }
			Coroutine co = new Coroutine { m_Owner = m };
			co.m_Stack.Push(e);
			s_Coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour m, Predicate<Coroutine> p) { foreach (Coroutine c in s_Coroutines) if (c.m_Owner == m && p(c)) c.m_Done = true; }


		static void Resume(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved = false;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) co.m_Done = true;
					continue;
				}
				object w = top.Current;
				if (w is IEnumerator) { co.m_Stack.Push((IEnumerator)w); continue; }
				co.m_Wait = w;
				co.m_Frame = Time.frameCount;
				co.m_Until = w is WaitForSeconds ? Time.time + ((WaitForSeconds)w).m_Seconds : 0;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || !co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
				object w = co.m_Wait;
				if ((w is WaitForEndOfFrame) != endOfFrame) continue;
				if (w is WaitForEndOfFrame ? false : co.m_Frame >= Time.frameCount) continue;
				if (w is WaitForSeconds && Time.time < co.m_Until) continue;
				if (w is Coroutine && !((Coroutine)w).m_Done) continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
				Resume(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- scenes ----
		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			s_Loads.Add(new object[] { name, additive, op });
			return op;
		}

		static void RunLoads()
		{
			while (s_Loads.Count > 0)
			{
				object[] l = s_Loads[0];
				s_Loads.RemoveAt(0);
				LoadScene((string)l[0], (bool)l[1]);
				((AsyncOperation)l[2]).Finish();
				// A coroutine waiting on the load goes on in that frame, before the new scene's Start.
				foreach (Coroutine co in s_Coroutines.ToArray())
					if (co.m_Wait == l[2] && !co.m_Done && co.m_Owner && co.m_Owner.gameObject.activeInHierarchy) Resume(co);
			}
		}

		// Loads a registered scene now. Objects the builder makes get their placeholders, then Awake/OnEnable in the order
		// they were made (placeholders last), then every script gets OnLevelWasLoaded(index) (not for additive loads).
		public static void LoadScene(string name, bool additive = false)
		{
			int idx = SceneIndex(name);
			if (idx < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			if (!additive)
			{
				foreach (GameObject g in s_Objects.ToArray())
					if (!g.m_Destroyed && g.transform.parent == null && !g.m_DontDestroy) DestroyNow(g);
				Sweep();
			}
			int first = s_Objects.Count;
			s_Loading = true;
			try { s_Scenes[idx].Value(); }
			finally { s_Loading = false; }
			List<GameObject> made = s_Objects.GetRange(first, s_Objects.Count - first);
			s_Loading = true;
			try { Placeholders.Fill(made); }
			finally { s_Loading = false; }
			foreach (GameObject g in s_Objects.GetRange(first, s_Objects.Count - first)) Activate(g, null, false);
			if (additive) return;
			foreach (Component c in s_Live.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed && ((MonoBehaviour)c).isActiveAndEnabled) Call(c, "OnLevelWasLoaded", idx, true);
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal bool m_Done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float s) { m_Seconds = s; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Only isDone exists here, and it turns true once the queued load has run. Unity's
	/// AsyncOperation also has progress, priority and allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		internal void Finish() { isDone = true; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Returns the frame time here, whereas Unity's fixedTime moves in fixedDeltaTime steps.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Nothing is measured here: every frame adds exactly 1/60 s, scaled by timeScale for
		/// deltaTime and time. So realtimeSinceStartup and unscaledDeltaTime only count frames,
		/// unlike Unity, which reads the real clock.
		/// </summary>
		internal static void Advance()
		{
			unscaledDeltaTime = Engine.Step60;
			deltaTime = Engine.Step60 * timeScale;
			time += deltaTime; realtimeSinceStartup += Engine.Step60;
			frameCount++;
		}
		internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
	}

	// Runs the actions handed to Engine.Later from a hidden object's Update: stand-ins that answer after the caller's
	// call has returned, as the plugin would.
	class LaterRunner : MonoBehaviour
	{
		static LaterRunner s_Runner;
		readonly Queue<Action> m_Queue = new Queue<Action>();

		internal static void Add(Action lAction)
		{
			if (s_Runner == null)
			{
				s_Runner = new GameObject("Later").AddComponent<LaterRunner>();
				DontDestroyOnLoad(s_Runner.gameObject);
			}
			s_Runner.m_Queue.Enqueue(lAction);
		}

		void Update()
		{
			for (int i = m_Queue.Count; i > 0; i--)
				m_Queue.Dequeue()();
		}
	}
}
