// Stand-in for UnityEngine.Object: identity, Unity's null rules, Destroy, Instantiate, Find*.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal static int s_NextId;
		internal int m_Id;
		internal bool m_Destroyed;
		string m_Name = "";

		public Object() { m_Id = ++s_NextId; }

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string v) { m_Name = v; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		/// <summary>
		/// Two different destroyed objects compare equal in this stub, unlike Unity, which compares
		/// their instance IDs when neither reference is actually null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool an = IsNull(a), bn = IsNull(b);
			return an && bn;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
		public override int GetHashCode() => m_Id;
		public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			if (go.transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.m_DontDestroy = true;
		}

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false, false, default, default);
		public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, false, false, default, default);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		public static T[] FindObjectsOfType<T>() where T : Object { var l = Engine.FindObjects(typeof(T), false); var r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)l[i]; return r; }
		public static Object FindObjectOfType(Type type) { var l = Engine.FindObjects(type, true); return l.Count > 0 ? l[0] : null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}
}
