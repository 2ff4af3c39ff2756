// Stand-in for UnityEngine.Component and UnityEngine.Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		public Component() { m_GameObject = Engine.s_Constructing; }
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
		internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; else base.SetName(v); }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
		public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t);
		public Component GetComponentInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentInChildren(t, includeInactive);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t) => m_GameObject.GetComponentsInChildren(t);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentsInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInChildren(includeInactive, results);
		public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
		public Component GetComponentInParent(Type t, bool includeInactive) => m_GameObject.GetComponentInParent(t, includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);
		public Component[] GetComponentsInParent(Type t, bool includeInactive = false) => m_GameObject.GetComponentsInParent(t, includeInactive);
		public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true, m_Awoken, m_EnabledState, m_Started;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; if (m_GameObject != null && !m_Destroyed) Engine.Refresh(this); }
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
	}
}
