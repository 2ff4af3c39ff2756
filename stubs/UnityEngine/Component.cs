// Stand-in for UnityEngine.Component and UnityEngine.Behaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		/// <summary>
		/// The owner is taken from Engine.s_Constructing, so a component made with new outside
		/// AddComponent has no GameObject; Unity does not support creating components with new.
		/// </summary>
		public Component() { m_GameObject = Engine.s_Constructing; }
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
		internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; else base.SetName(v); }
		public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();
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
