// Stand-in for Unity's coroutine handle and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_Method;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;
		internal List<Coroutine> m_Waiters;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_Until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0f) m_Until = Time.realtimeSinceStartup + waitTime;
				bool wait = Time.realtimeSinceStartup < m_Until;
				if (!wait) m_Until = -1f;
				return wait;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// Added after Complete, a handler never runs here; Unity runs it at once.
		/// </summary>
		public event Action<AsyncOperation> completed;
		/// <summary>
		/// Ignores allowSceneActivation; Unity holds a scene load at progress 0.9 while it is
		/// false.
		/// </summary>
		internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
	}
}
