// Stand-in for UnityEngine's Animator (the Unity engine is not available here): keeps its parameters and current state by name, animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Never changed in place: a cloned animator may share the dictionaries with its original.
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private string currentState = "";

        public float speed = 1f;

        // A trigger stays set (no state machine here consumes it).
        public void SetTrigger(string name) => bools = With(bools, name, true);

        public void SetBool(string name, bool value) => bools = With(bools, name, value);

        public void SetFloat(string name, float value) => floats = With(floats, name, value);

        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentState = stateName ?? "";
        }

        private static Dictionary<string, T> With<T>(Dictionary<string, T> source, string key, T value)
        {
            var copy = new Dictionary<string, T>(source);
            copy[key] = value;
            return copy;
        }
    }
}
