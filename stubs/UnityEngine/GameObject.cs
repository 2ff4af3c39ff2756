// Stand-in for UnityEngine.GameObject: components, activation, tags, scene membership.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Asset, m_DontDestroy;
		string m_Tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		public GameObject(string name, params Type[] components) : this(name, false, false) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool asset, bool rect)
		{
			this.name = name;
			m_Asset = asset;
			m_Transform = (Transform)Engine.CreateRaw(rect ? typeof(RectTransform) : typeof(Transform), this);
			Engine.s_Objects.Add(this);
		}
		internal static GameObject CreateAsset(string name) => new GameObject(name, true, false);

		public GameObject gameObject => this;
		public Transform transform => m_Transform;
		public bool activeSelf => m_ActiveSelf;
		internal bool ActiveChain { get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; } }
		internal GameObject Root { get { var t = m_Transform; while (t.m_Parent != null) t = t.m_Parent; return t.m_GameObject; } }
		public bool activeInHierarchy => !m_Destroyed && ActiveChain && !Root.m_Asset;
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}
		/// <summary>
		/// Any string is accepted here, and null becomes Untagged, while Unity throws when set to a
		/// tag that is not defined in its tag manager.
		/// </summary>
		public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
		public bool CompareTag(string tag) => m_Tag == tag;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Engine.AddComponent(this, type);

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) { var l = new List<Component>(); Collect(type, l, false, false); return l.ToArray(); }
		public T[] GetComponents<T>() => Cast<T>(GetComponents(typeof(T)));

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !ActiveChain) return null;
			var c = GetComponent(type);
			if (c != null) return c;
			foreach (var ch in m_Transform.m_Children.ToArray())
			{
				c = ch.m_GameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { var l = new List<Component>(); Collect(type, l, includeInactive, true); return l.ToArray(); }
		public T[] GetComponentsInChildren<T>() => Cast<T>(GetComponentsInChildren(typeof(T), false));
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.ActiveChain) continue;
				var c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var l = new List<Component>();
			for (var t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.m_GameObject.ActiveChain) t.m_GameObject.Collect(type, l, true, false);
			return l.ToArray();
		}
		public T[] GetComponentsInParent<T>() => Cast<T>(GetComponentsInParent(typeof(T), false));

		void Collect(Type type, List<Component> l, bool includeInactive, bool deep)
		{
			if (deep && !includeInactive && !ActiveChain) return;
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
			if (deep) foreach (var ch in m_Transform.m_Children.ToArray()) ch.m_GameObject.Collect(type, l, includeInactive, true);
		}
		static T[] Cast<T>(Component[] a) { var r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var path = name.TrimStart('/');
				int i = path.IndexOf('/');
				string head = i < 0 ? path : path.Substring(0, i);
				foreach (var go in Engine.s_Objects.ToArray())
				{
					if (go.m_Transform.m_Parent != null || go.name != head || !go.activeInHierarchy) continue;
					if (i < 0) return go;
					var t = go.m_Transform.Find(path.Substring(i + 1));
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (var go in Engine.s_Objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// Any string is matched, so a tag that is not defined gives an empty array in this stub,
		/// unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (var go in Engine.s_Objects) if (go.m_Tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
