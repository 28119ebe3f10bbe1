// Stand-in for UnityEngine.Events.UnityEventBase (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds the runtime listeners of an event. Inspector (persistent) listeners do not exist in
    /// this stand-in: a test or the host wires what a scene would have wired with AddListener.
    /// The listeners are kept beside the event object, not in it, so an Instantiate'd copy of a
    /// component starts with none, as in Unity.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> listeners =
            new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        protected void AddCall(Delegate call)
        {
            if (call == null) return;
            listeners.GetValue(this, _ => new List<Delegate>()).Add(call);
        }

        /// <summary>The listeners as they are when an Invoke starts; those added meanwhile wait
        /// for the next Invoke.</summary>
        protected Delegate[] Snapshot()
        {
            return listeners.TryGetValue(this, out List<Delegate> calls) ? calls.ToArray() : Array.Empty<Delegate>();
        }

        public void RemoveAllListeners()
        {
            listeners.Remove(this);
        }
    }
}
