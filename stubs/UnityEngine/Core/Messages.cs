// Part of the UnityEngine stand-in: finds and calls the message methods of MonoBehaviours by reflection (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Message methods (Awake, Update, OnTriggerEnter, ...) are found by name on the script's
    /// class or its bases below MonoBehaviour, public or not, and cached per type. A message that
    /// returns an IEnumerator runs as a coroutine. An exception thrown by a message is printed
    /// (Debug.LogException) and the frame goes on.
    /// </summary>
    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> parameterless = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The methods of that name, most derived first.</summary>
        static MethodInfo[] Lookup(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        /// <summary>The parameterless message method, or null.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            if (parameterless.TryGetValue((type, name), out MethodInfo found)) return found;
            foreach (MethodInfo m in Lookup(type, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    found = m;
                    break;
                }
            }
            parameterless[(type, name)] = found;
            return found;
        }

        /// <summary>A method taking value (or nothing), as SendMessage, Invoke and StartCoroutine(string) pick it.</summary>
        internal static MethodInfo FindForValue(Type type, string name, object value)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Lookup(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (none == null) none = m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    return m;
                }
            }
            return none;
        }

        /// <summary>Sends a parameterless message if the script has it.</summary>
        internal static void Send(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m != null) Call(target, m, null);
        }

        internal static void Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && !target.destroyed) Coroutines.Start(target, routine, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
