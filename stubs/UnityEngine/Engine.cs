// Stand-in for the Unity player loop: the host's hooks (Frame, Frames, Reset, OnFrame, SceneObjects) and the message lifecycle
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), called by name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static bool s_PendingSync;
		static int s_Dead;

		// True while Frame() runs.
		public static bool InFrame { get; private set; }

		// True from Reset until the first frame: the scene is loading, so activation waits for that frame. After it,
		// activation runs Awake/OnEnable at once, as when the host sends a button's message.
		static bool s_Loading = true;

		static bool Immediate
		{
			get { return InFrame || !s_Loading; }
		}

		// Set by Application.Quit; the host ends its loop.
		public static bool QuitRequested { get; internal set; }

		// Raised once per frame, after the fixed steps and before Update.
		public static event Action OnFrame;

		// Every live scene GameObject (no assets): roots in creation order, each followed by its children, depth first.
		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				foreach (GameObject go in s_Objects.ToArray())
				{
					if (go.m_Destroyed || go.transform.parent != null || go.m_Asset) continue;
					foreach (GameObject g in Walk(go)) yield return g;
				}
			}
		}

		static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.m_Children.ToArray())
			{
				if (c.gameObject.m_Destroyed || c.gameObject.m_Asset) continue;
				foreach (GameObject g in Walk(c.gameObject)) yield return g;
			}
		}

		// Advances one frame of 1/60 s.
		public static void Frame()
		{
			if (InFrame) throw new InvalidOperationException("Engine.Frame() called inside a frame.");
			InFrame = true;
			s_Loading = false;
			try
			{
				Time.BeginFrame();
				Input.BeginFrame();
				if (s_PendingSync)
				{
					s_PendingSync = false;
					foreach (MonoBehaviour mb in Behaviours()) Sync(mb, true);
				}
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						Message(mb, "Start", null, false);
					}
				}
				while (Time.TakeFixedStep())
				{
					s_FixedCount++;
					s_InFixedStep = true;
					Time.s_InFixed = true;
					Broadcast("FixedUpdate");
					Triggers.Pass();
					s_InFixedStep = false;
					Resume(Coroutine.Wait.Fixed);
					Time.s_InFixed = false;
				}
				if (OnFrame != null)
				{
					foreach (Action a in OnFrame.GetInvocationList())
					{
						try { a(); }
						catch (Exception ex) { Debug.LogException(ex); }
					}
				}
				Broadcast("Update");
				Resume(Coroutine.Wait.Frame);
				Resume(Coroutine.Wait.Seconds);
				Broadcast("LateUpdate");
				s_InEndOfFrame = true;
				Resume(Coroutine.Wait.EndOfFrame);
				s_InEndOfFrame = false;
				while (s_DestroyQueue.Count > 0)
				{
					Object[] queue = s_DestroyQueue.ToArray();
					s_DestroyQueue.Clear();
					foreach (Object o in queue) DestroyNow(o);
				}
				Compact();
			}
			finally
			{
				InFrame = false;
				s_InEndOfFrame = false;
				s_InFixedStep = false;
				Time.s_InFixed = false;
			}
		}

		// Runs frames of 1/60 s for that much game time.
		public static void Frames(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		// Drops every scene object and asset, the queues, coroutines, OnFrame handlers, time, input, the Resources registry and
		// the quit flag; re-seeds Random from GAME_SEED. Saved data stays on disk; PlayerPrefs reloads from GAME_DATA_DIR on next use.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects) go.m_Destroyed = true;
			foreach (Component c in s_Components) c.m_Destroyed = true;
			foreach (Coroutine co in s_Routines) co.m_Done = true;
			s_Objects.Clear();
			s_Components.Clear();
			s_Routines.Clear();
			s_DestroyQueue.Clear();
			s_PendingSync = false;
			s_Dead = 0;
			s_FixedCount = 0;
			InFrame = false;
			s_Loading = true;
			QuitRequested = false;
			OnFrame = null;
			Triggers.Reset();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Random.Reset();
			PlayerPrefs.Reset();
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static Component[] AllComponents() { return s_Components.ToArray(); }

		internal static void Register(Component c) { s_Components.Add(c); }

		static MonoBehaviour[] Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in s_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) list.Add(mb);
			}
			return list.ToArray();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.m_Live || !mb.m_Started || mb.m_Destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, false);
				if (m != null) Invoke(mb, m, null);
			}
		}

		// A component was added by AddComponent: Awake/OnEnable now, or at the first frame while the scene loads.
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (Immediate) Sync(mb, true);
			else s_PendingSync = true;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			Sync(mb, Immediate);
			if (!Immediate) s_PendingSync = true;
		}

		// The object's activeInHierarchy changed: OnDisable (and coroutines stopped) at once; Awake/OnEnable at once unless loading.
		internal static void ActivityChanged(GameObject go)
		{
			foreach (MonoBehaviour mb in HierarchyBehaviours(go)) Sync(mb, Immediate);
			if (!Immediate) s_PendingSync = true;
		}

		static List<MonoBehaviour> HierarchyBehaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			Collect(go, list);
			return list;
		}

		static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour && !c.m_Destroyed) list.Add((MonoBehaviour)c);
			foreach (Transform t in go.transform.m_Children.ToArray()) Collect(t.gameObject, list);
		}

		// Brings one behaviour's Awake / OnEnable / OnDisable state in line with its object's activity and its enabled flag.
		internal static void Sync(MonoBehaviour mb, bool allowActivate)
		{
			GameObject go = mb.m_GameObject;
			if (mb.m_Destroyed || go == null || go.IsAsset) return;
			bool active = go.activeInHierarchy;
			if (!active && mb.m_Coroutines != null && mb.m_Coroutines.Count > 0) StopCoroutines(mb);
			if (active && !mb.m_Awoken)
			{
				if (!allowActivate) return;
				mb.m_Awoken = true;
				Message(mb, "Awake", null, false);
				if (mb.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			bool want = active && mb.m_Enabled;
			if (want && !mb.m_Live && allowActivate)
			{
				mb.m_Live = true;
				Message(mb, "OnEnable", null, false);
			}
			else if (!want && mb.m_Live)
			{
				mb.m_Live = false;
				Message(mb, "OnDisable", null, false);
			}
		}

		internal static void RequestDestroy(Object obj)
		{
			if (!InFrame) { DestroyNow(obj); return; }
			if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		// OnDisable, OnDestroy, then the GameObject (with its children) or component converts to false.
		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (MonoBehaviour mb in HierarchyBehaviours(go)) Kill(mb);
				go.transform.Detach();
				MarkDestroyed(go);
				return;
			}
			Component c = (Component)obj;
			if (c is MonoBehaviour) Kill((MonoBehaviour)c);
			c.m_Destroyed = true;
			s_Dead++;
			c.m_GameObject.m_Components.Remove(c);
		}

		static void Kill(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			if (mb.m_Live)
			{
				mb.m_Live = false;
				Message(mb, "OnDisable", null, false);
			}
			StopCoroutines(mb);
			if (mb.m_Awoken) Message(mb, "OnDestroy", null, false);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			s_Dead++;
			foreach (Component c in go.m_Components) { c.m_Destroyed = true; s_Dead++; }
			foreach (Transform t in go.transform.m_Children) MarkDestroyed(t.gameObject);
		}

		static void Compact()
		{
			if (s_Dead < 64) return;
			s_Dead = 0;
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
		}

		// Live scene objects of a type (active only), for FindObjectOfType.
		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (c.m_Destroyed || !type.IsInstanceOfType(c) || c.m_GameObject == null) continue;
				if (c.m_GameObject.IsAsset || !c.m_GameObject.activeInHierarchy) continue;
				yield return c;
			}
		}

		// ---- messages by name ----

		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// The method of that name on the type or a base type (public or not); prefers one taking an argument when hasArg.
		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			var key = (type, name, hasArg);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			MethodInfo other = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > 1) continue;
					if ((n == 1) == hasArg) { found = m; break; }
					if (other == null) other = m;
				}
				if (found != null) break;
			}
			found = found ?? other;
			s_Methods[key] = found;
			return found;
		}

		// Calls a message on one behaviour; returns whether it has such a method.
		internal static bool Message(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
			if (m == null) return false;
			Invoke(mb, m, arg);
			return true;
		}

		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				object[] args = null;
				if (m.GetParameters().Length == 1) args = new object[] { arg };
				System.Collections.IEnumerator routine = m.Invoke(mb, args) as System.Collections.IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex);
			}
			catch (ArgumentException ex)
			{
				Debug.LogException(ex);
			}
		}
	}
}
