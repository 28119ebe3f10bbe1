// Stand-in for UnityEngine.EventSystems.ExecuteEvents, the dispatch of UI events to handler components (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends an event to the components of a GameObject that implement the handler interface T
    /// and are active and enabled. An inactive GameObject gets nothing.
    /// </summary>
    public static class ExecuteEvents
    {
        /// <summary>Calls the handlers of T on target; true if there was at least one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, Action<T, BaseEventData> functor)
            where T : class, IEventSystemHandler
        {
            List<T> handlers = GetHandlers<T>(target);
            foreach (T handler in handlers)
            {
                // A handler may disable or destroy later ones; Unity skips those.
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                functor(handler, eventData);
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends the event to target or, if it has no handler of T, to its nearest parent
        /// that has one (as a click on a button's label reaches the button). Returns the object
        /// that handled it, or null.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject target, BaseEventData eventData, Action<T, BaseEventData> functor)
            where T : class, IEventSystemHandler
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, functor))
                    return t.gameObject;
            }
            return null;
        }

        static List<T> GetHandlers<T>(GameObject target) where T : class
        {
            var result = new List<T>();
            if (target == null || !target.activeInHierarchy) return result;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    result.Add(handler);
            }
            return result;
        }
    }
}
