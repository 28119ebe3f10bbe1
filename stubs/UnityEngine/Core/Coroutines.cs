// Part of the UnityEngine stand-in: runs the coroutines of MonoBehaviours in the frame loop (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The coroutine scheduler. What a routine yields decides when it goes on:
    /// null or anything unknown: next frame, after Update; WaitForSeconds: once Time.time reaches
    /// the end (checked after Update); WaitForEndOfFrame: after LateUpdate of this frame;
    /// WaitForFixedUpdate: after the next FixedUpdate; an IEnumerator (CustomYieldInstruction,
    /// WaitUntil, WaitWhile, WaitForSecondsRealtime too) runs nested at once, a finished nested
    /// routine hands back to its caller at once; a Coroutine: when that one ends;
    /// an AsyncOperation: once isDone (checked after Update).
    /// </summary>
    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine, AsyncOperation }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static long serial;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until it waits or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.owner.destroyed)
                {
                    End(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    End(co);
                    return;
                }
                if (co.finished) return; // stopped from inside
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                if (SetWait(co, top.Current)) return;
            }
        }

        /// <summary>True when the yielded value makes the coroutine wait; false when it goes on at once.</summary>
        static bool SetWait(Coroutine co, object yielded)
        {
            co.yieldFrame = Engine.frameIndex;
            co.waitSerial = ++serial;
            co.waitObject = null;
            switch (yielded)
            {
                case WaitForSeconds w:
                    co.wait = Wait.Seconds;
                    co.resumeAt = Time.timeD + w.seconds;
                    return true;
                case WaitForEndOfFrame _:
                    co.wait = Wait.EndOfFrame;
                    return true;
                case WaitForFixedUpdate _:
                    co.wait = Wait.FixedUpdate;
                    return true;
                case Coroutine other:
                    if (other.finished) return false;
                    co.wait = Wait.Coroutine;
                    co.waitObject = other;
                    other.waiters.Add(co);
                    return true;
                case AsyncOperation op:
                    co.wait = Wait.AsyncOperation;
                    co.waitObject = op;
                    return true;
                case IEnumerator nested:
                    co.stack.Push(nested);
                    return false;
                default:
                    co.wait = Wait.NextFrame;
                    return true;
            }
        }

        static void Finish(Coroutine co)
        {
            End(co);
            foreach (Coroutine waiter in co.waiters.ToArray())
                if (!waiter.finished && waiter.wait == Wait.Coroutine && waiter.waitObject == co) Advance(waiter);
            co.waiters.Clear();
        }

        static void End(Coroutine co)
        {
            co.finished = true;
            running.Remove(co);
        }

        /// <summary>After Update: the coroutines waiting for the next frame, for seconds or for an AsyncOperation.</summary>
        internal static void RunAfterUpdate()
        {
            long limit = serial;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.finished || co.waitSerial > limit || co.yieldFrame >= Engine.frameIndex) continue;
                bool due = co.wait switch
                {
                    Wait.NextFrame => true,
                    Wait.Seconds => Time.timeD + Time.Epsilon >= co.resumeAt,
                    Wait.AsyncOperation => ((AsyncOperation)co.waitObject).isDone,
                    _ => false,
                };
                if (due) Advance(co);
            }
        }

        internal static void RunEndOfFrame() => RunWaiting(Wait.EndOfFrame);

        internal static void RunFixedUpdate() => RunWaiting(Wait.FixedUpdate);

        static void RunWaiting(Wait kind)
        {
            long limit = serial;
            foreach (Coroutine co in running.ToArray())
                if (!co.finished && co.wait == kind && co.waitSerial <= limit) Advance(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == owner && !co.finished) End(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner && co.routine == routine) End(co);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner && co.methodName == methodName) End(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner) End(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.finished = true;
            running.Clear();
        }
    }
}
