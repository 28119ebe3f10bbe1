// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T0> (the Unity engine is not available here).
using System;

namespace UnityEngine.Events
{
    /// <summary>
    /// Invoke calls each listener that AddListener stored, passing arg0 in the generic form.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
