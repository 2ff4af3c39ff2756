// Stand-in-only player loop: only the host and tests call the public members (Reset, Step, Run, RunUntil).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static float frameTime = 1f / 30f;
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<Object> s_Pending = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_Timed = new List<KeyValuePair<Object, float>>();
		static readonly List<Func<bool>> s_FrameCallbacks = new List<Func<bool>>();
		internal static GameObject s_Constructing;
		internal static event Action ResetHooks;

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float time, rate; public int frame; }

		static Engine() { Reset(); }

		public static void Reset()
		{
			foreach (var go in s_Objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
			foreach (var co in s_Coroutines) co.m_Done = true;
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Pending.Clear(); s_Timed.Clear();
			s_FrameCallbacks.Clear(); s_Deferred = null; s_Building.Clear(); exceptions.Clear();
			Object.s_NextId = 0;
			Time.frameCount = 0; Time.time = 0f; Time.unscaledTime = 0f; Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.deltaTime = frameTime; Time.unscaledDeltaTime = frameTime;
			// Random is seeded with 0 on every Reset, whereas Unity seeds it differently each
			// launch.
			Random.InitState(0);
			ResetHooks?.Invoke();
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Step(); }
			return cond();
		}

		public static void Step()
		{
			Time.frameCount++;
			// Every frame lasts exactly frameTime, and realtimeSinceStartup advances by it too
			// instead of by wall-clock time as in Unity, so runs repeat exactly.
			Time.unscaledDeltaTime = frameTime; Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime; Time.unscaledTime += frameTime; Time.realtimeSinceStartup += frameTime;
			foreach (var b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.m_EnabledState || b.m_Started) continue;
				b.m_Started = true;
				if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			// No FixedUpdate, physics or rendering step runs here; Unity's loop calls FixedUpdate
			// at fixedDeltaTime intervals before Update.
			Broadcast("Update");
			foreach (var cb in s_FrameCallbacks.ToArray()) { bool keep; try { keep = cb(); } catch (Exception ex) { keep = false; s_FrameCallbacks.Remove(cb); Report(ex); } if (!keep) s_FrameCallbacks.Remove(cb); }
			RunInvokes();
			foreach (var co in s_Coroutines.ToArray())
				if (!co.m_Done && co.m_Frame < Time.frameCount && Ready(co)) Advance(co);
			Broadcast("LateUpdate");
			FlushDestroys();
			foreach (var co in s_Coroutines.ToArray())
				if (!co.m_Done && co.m_Wait is WaitForEndOfFrame) Advance(co);
			FlushDestroys();
		}

		static void Broadcast(string msg)
		{
			foreach (var b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_EnabledState && b.m_Started) Send(b, msg);
		}

		internal static void OnFrame(Func<bool> tick) => s_FrameCallbacks.Add(tick);

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			// Exceptions thrown by messages, coroutines, invokes and frame callbacks are kept in
			// exceptions as well as logged, and the loop goes on; Unity only logs them.
			exceptions.Add(e);
			Debug.LogException(e);
		}

		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + args;
			if (s_Methods.TryGetValue(key, out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters) { m = mi; break; }
			return s_Methods[key] = m;
		}
		internal static object Send(Behaviour b, string msg)
		{
			var m = FindMethod(b.GetType(), msg, 0);
			if (m == null) return null;
			try { return m.Invoke(b, null); }
			catch (Exception e) { Report(e); return null; }
		}

		// Activation: Awake once the object is first active, OnEnable/OnDisable as active&&enabled changes.
		internal static void Refresh(Behaviour b)
		{
			var go = b.m_GameObject;
			if (b.m_Destroyed || go == null || go.m_Destroyed) return;
			bool act = go.activeInHierarchy;
			if (act && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Send(b, "Awake");
				if (b.m_Destroyed) return;
				act = go.activeInHierarchy;
			}
			bool want = act && b.m_Enabled;
			if (want != b.m_EnabledState) { b.m_EnabledState = want; Send(b, want ? "OnEnable" : "OnDisable"); }
			if (!act && b is MonoBehaviour mb) StopCoroutines(mb, c => true);
		}
		internal static void RefreshTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) Refresh(b);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) RefreshTree(ch.m_GameObject);
		}

		internal static Component CreateRaw(Type type, GameObject go)
		{
			var prev = s_Constructing;
			s_Constructing = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); throw; }
			finally { s_Constructing = prev; }
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is Behaviour b) s_Behaviours.Add(b);
			return c;
		}

		internal static void EnsureRect(GameObject go)
		{
			var old = go.m_Transform;
			if (old is RectTransform) return;
			var prev = s_Constructing; s_Constructing = go;
			var rt = new RectTransform();
			s_Constructing = prev;
			rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			foreach (var ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
			old.m_Children.Clear(); old.m_Parent = null;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			old.m_Destroyed = true;
		}

		static List<Component> s_Deferred;
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.m_Destroyed) throw new InvalidOperationException("The GameObject has been destroyed.");
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) { Debug.LogError("AddComponent: cannot add " + type); return null; }
			if (typeof(Transform).IsAssignableFrom(type)) { if (type == typeof(RectTransform)) { EnsureRect(go); return go.m_Transform; } return null; }
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null) return null;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				var t = rc.m_Type0;
				if (t == null) continue;
				if (t == typeof(RectTransform)) EnsureRect(go);
				else if (!typeof(Transform).IsAssignableFrom(t) && go.GetComponent(t) == null) AddComponent(go, t);
			}
			var c = CreateRaw(type, go);
			bool top = s_Deferred == null;
			if (top) s_Deferred = new List<Component>();
			s_Deferred.Add(c);
			if (!top) { Wire(c); return c; }
			List<Component> q;
			try { Wire(c); }
			finally { q = s_Deferred; s_Deferred = null; }
			foreach (var x in q) if (x is Behaviour b) Refresh(b);
			return c;
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e, string method)
		{
			if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Root = e, m_Method = method };
			co.m_Stack.Push(e);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}
		static bool Ready(Coroutine co)
		{
			switch (co.m_Wait)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= co.m_Until;
				case WaitForEndOfFrame _: return false;
				case Coroutine c: return c.m_Done;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}
		static void Advance(Coroutine co)
		{
			co.m_Wait = null;
			while (!co.m_Done)
			{
				var top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Finish(co); Report(e); return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				var y = top.Current;
				co.m_Frame = Time.frameCount;
				switch (y)
				{
					case IEnumerator ie: co.m_Stack.Push(ie); continue;
					case Coroutine c:
						if (c.m_Done) continue;
						(c.m_Waiters ?? (c.m_Waiters = new List<Coroutine>())).Add(co);
						co.m_Wait = c; return;
					case WaitForSeconds w: co.m_Wait = w; co.m_Until = Time.time + w.m_Seconds; return;
					default: co.m_Wait = y; return;
				}
			}
		}
		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			if (co.m_Waiters == null) return;
			foreach (var w in co.m_Waiters.ToArray()) if (!w.m_Done && w.m_Wait == co) Advance(w);
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> pred)
		{
			for (int i = s_Coroutines.Count - 1; i >= 0; i--)
			{
				var co = s_Coroutines[i];
				if (co.m_Owner == (object)owner && pred(co)) { co.m_Done = true; s_Coroutines.RemoveAt(i); }
			}
		}

		// Invoke / InvokeRepeating
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			if (FindMethod(owner.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
			s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate, frame = Time.frameCount });
		}
		static void RunInvokes()
		{
			foreach (var inv in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(inv)) continue;
				if (inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
				if (inv.frame >= Time.frameCount || Time.time < inv.time) continue;
				if (inv.rate > 0f) inv.time += inv.rate; else s_Invokes.Remove(inv);
				try { FindMethod(inv.owner.GetType(), inv.method, 0).Invoke(inv.owner, null); }
				catch (Exception e) { Report(e); }
			}
		}

		// Destroy
		internal static void ScheduleDestroy(Object o, float t)
		{
			if (t > 0f) s_Timed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
			else if (!s_Pending.Contains(o)) s_Pending.Add(o);
		}
		static void FlushDestroys()
		{
			for (int i = s_Timed.Count - 1; i >= 0; i--)
				if (Time.time >= s_Timed[i].Value) { s_Pending.Add(s_Timed[i].Key); s_Timed.RemoveAt(i); }
			while (s_Pending.Count > 0)
			{
				var a = s_Pending.ToArray();
				s_Pending.Clear();
				foreach (var o in a) DestroyNow(o);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject go)
			{
				DisableTree(go);
				DestroyTree(go);
				go.m_Transform.Link(null);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c) DestroyComponent(c);
			else o.m_Destroyed = true;
		}
		static void DisableTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is Behaviour b && !b.m_Destroyed && b.m_EnabledState) { b.m_EnabledState = false; Send(b, "OnDisable"); }
			foreach (var ch in go.m_Transform.m_Children.ToArray()) DisableTree(ch.m_GameObject);
		}
		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (var c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
			go.m_Destroyed = true;
			go.m_Transform.m_Destroyed = true;
			s_Objects.Remove(go);
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is Behaviour b)
			{
				if (b.m_EnabledState) { b.m_EnabledState = false; Send(b, "OnDisable"); }
				if (b is MonoBehaviour mb) { StopCoroutines(mb, x => true); s_Invokes.RemoveAll(i => i.owner == (object)mb); }
				if (b.m_Awoken) Send(b, "OnDestroy");
				s_Behaviours.Remove(b);
			}
			c.m_Destroyed = true;
			c.m_GameObject?.m_Components.Remove(c);
		}

		// Scene objects: everything in no asset and not kept by DontDestroyOnLoad.
		internal static void UnloadSceneObjects()
		{
			foreach (var go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_Asset && !go.m_DontDestroy) DestroyNow(go);
		}

		internal static List<Object> FindObjects(Type type, bool first)
		{
			var l = new List<Object>();
			foreach (var go in s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) l.Add(go);
				else foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
				if (first && l.Count > 0) break;
			}
			return l;
		}
	}
}
