// Stand-in for UnityEngine.Coroutine (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A running coroutine, as StartCoroutine returns it; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;   // the routine it was started with
        internal string methodName;     // when started by name
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>(); // nested routines
        internal bool finished;         // ended or stopped
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        // What it waits for now.
        internal Coroutines.Wait wait;
        internal double resumeAt;       // WaitForSeconds: scaled time
        internal object waitObject;     // the Coroutine or AsyncOperation waited for
        internal int yieldFrame;        // Engine frame number when it yielded
        internal long waitSerial;       // order of the yield, so a pass resumes only earlier yields

        internal Coroutine() { }
    }
}
