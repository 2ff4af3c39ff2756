// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke, print.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Engine.StartCoroutine(this, routine, null);
		}
		public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

		public static void print(object message) => Debug.Log(message);
	}
}
