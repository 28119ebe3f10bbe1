// Part of the UnityEngine stand-in: the timers of MonoBehaviour.Invoke and InvokeRepeating (the Unity engine is not available here).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Invoke timers, in scaled time, checked once a frame after the coroutines.</summary>
    internal static class Invokes
    {
        sealed class Timer
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public double repeatRate; // below 0: once
        }

        static readonly List<Timer> timers = new List<Timer>();

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            // A repeat rate of 0 or below gives one call with no error, whereas Unity throws for a
            // negative rate.
            timers.Add(new Timer { owner = owner, methodName = methodName, due = Time.timeD + time, repeatRate = repeatRate > 0f ? repeatRate : -1 });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
            => timers.RemoveAll(t => t.owner == owner && (methodName == null || t.methodName == methodName));

        internal static void Run()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t)) continue;
                if (t.owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (Time.timeD + Time.Epsilon < t.due) continue;
                if (t.repeatRate > 0) t.due += t.repeatRate;
                else timers.Remove(t);
                MethodInfo m = Messages.FindForValue(t.owner.GetType(), t.methodName, null);
                if (m == null || m.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.methodName + " couldn't be called.");
                else
                    Messages.Call(t.owner, m, null);
            }
        }

        internal static void Clear() => timers.Clear();
    }
}
