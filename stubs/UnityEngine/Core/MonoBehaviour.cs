// Stand-in for UnityEngine.MonoBehaviour (the Unity engine is not available here).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. The engine finds the messages (Awake, Start, Update, ...) by
    /// reflection, public or not; coroutines and Invoke timers run in the frame loop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;   // Awake has run
        internal bool started;  // Start has run
        internal bool live;     // OnEnable has run and OnDisable has not since

        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----------------------------------------------------------------------

        /// <summary>Runs the routine up to its first yield now; null (with an error) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }
            if (!CanStartCoroutine()) return null;
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindForValue(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStartCoroutine()) return null;
            IEnumerator routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null,
                m.GetParameters().Length == 1 ? new[] { value } : null, null);
            return Coroutines.Start(this, routine, methodName);
        }

        bool CanStartCoroutine()
        {
            if (destroyed || gameObjectField == null || !gameObjectField.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);

        public void StopAllCoroutines() => Coroutines.StopAll(this);

        // ---- Invoke --------------------------------------------------------------------------

        /// <summary>Calls the named method (no parameters) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);

        public void CancelInvoke() => Invokes.Cancel(this, null);

        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
    }
}
