// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent (persistent calls are not modelled).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Empty here, whereas Unity's UnityEventBase also offers RemoveAllListeners and the
    /// persistent-call queries.
    /// </summary>
    public abstract class UnityEventBase
    {
    }

    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : Delegate
    {
        protected readonly List<TAction> calls = new List<TAction>();
        public void AddListener(TAction call) { calls.Add(call); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}
