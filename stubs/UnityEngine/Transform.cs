// Stand-in for UnityEngine.Transform and RectTransform: hierarchy and local/world TRS.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t != null; t = t.m_Parent) p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (var t = p; t != null; t = t.m_Parent) if (t == this) { Debug.LogError("Cannot make a transform its own descendant."); return; }
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			var oldRoot = m_GameObject.Root;
			Link(p);
			if (p == null) { m_GameObject.m_Asset = oldRoot.m_Asset; m_GameObject.m_DontDestroy = oldRoot.m_DontDestroy; }
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
				m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.RefreshTree(m_GameObject);
		}
		internal void Link(Transform p)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
		}
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				foreach (var c in t.m_Children) if (c.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		List<Transform> Siblings => m_Parent?.m_Children;
		public void SetSiblingIndex(int index)
		{
			var s = Siblings;
			// A root transform keeps its place here; Unity would reorder it among the scene's root
			// objects.
			if (s == null) return;
			s.Remove(this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public IEnumerator GetEnumerator() { for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i]; }
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100f, 100f);
		public enum Edge { Left, Right, Top, Bottom }
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
		Rect ParentRect => m_Parent is RectTransform pr ? pr.rect : new Rect(0, 0, 0, 0);
		Vector2 AnchorRef { get { var pr = ParentRect; return pr.min + Vector2.Scale(pr.size, m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot)); } }
		public Vector2 anchoredPosition
		{
			get => (Vector2)m_LocalPosition - AnchorRef;
			set { var r = AnchorRef; m_LocalPosition = new Vector3(value.x + r.x, value.y + r.y, m_LocalPosition.z); }
		}
		public Rect rect
		{
			get
			{
				var ps = ParentRect.size;
				var size = Vector2.Scale(ps, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
