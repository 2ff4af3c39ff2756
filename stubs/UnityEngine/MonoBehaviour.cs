// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke, print.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Engine.StartCoroutine(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return e == null ? null : Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.m_Method == methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.s_Invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => Engine.s_Invokes.Exists(i => i.owner == this);
		public bool IsInvoking(string methodName) => Engine.s_Invokes.Exists(i => i.owner == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
