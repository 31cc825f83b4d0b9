// Stand-in for Unity's coroutine scheduler and Invoke timers (UnityEngine internals), run by EngineHost.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();


        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (Object.IsNull(owner)) return null;
            if (!owner.gameObject.activeFlag)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.methodName = methodName;
            c.routine = routine;
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            running.Remove(c);
        }

        // Runs the coroutine until its next yield, then records what it waits for.
        static void Advance(Coroutine c)
        {
            c.resumeFrame = 0;
            c.resumeTime = float.NegativeInfinity;
            c.atEndOfFrame = false;
            c.waitCoroutine = null;
            c.waitObject = null;
            c.waitIsDone = null;
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                // WaitForFixedUpdate is handled like null here: the routine resumes in the next
                // frame's coroutine pass after Update, not right after the fixed step as in Unity.
                if (y == null || y is WaitForFixedUpdate) { c.resumeFrame = Time.frameCount + 1; return; }
                if (y is WaitForSeconds) { c.resumeTime = Time.time + ((WaitForSeconds)y).seconds; c.resumeFrame = Time.frameCount + 1; return; }
                if (y is WaitForEndOfFrame) { c.atEndOfFrame = true; return; }
                if (y is Coroutine)
                {
                    c.waitCoroutine = (Coroutine)y;
                    c.resumeFrame = Time.frameCount + 1;
                    return;
                }
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                // Unity waits only on its own asynchronous operation types, but this stub waits on
                // any yielded object with a bool isDone property until that property reads true.
                PropertyInfo isDone = y.GetType().GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (isDone != null && isDone.PropertyType == typeof(bool))
                {
                    c.waitObject = y;
                    c.waitIsDone = isDone;
                    c.resumeFrame = Time.frameCount + 1;
                    return;
                }
                c.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount < c.resumeFrame) return false;
            if (Time.time < c.resumeTime) return false;
            if (c.waitCoroutine != null && !c.waitCoroutine.done) return false;
            if (c.waitObject != null)
            {
                try { if (!(bool)c.waitIsDone.GetValue(c.waitObject)) return false; }
                catch (Exception e) { EngineHost.LogException(e); }
            }
            return true;
        }

        // Resumes every coroutine whose wait is over (endOfFrame: those that yielded WaitForEndOfFrame).
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (Object.IsNull(c.owner) || Object.IsNull(c.owner.gameObject)) { Finish(c); continue; }
                if (c.atEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && !Ready(c)) continue;
                Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && c.methodName == methodName) Finish(c);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && ReferenceEquals(c.routine, routine)) Finish(c);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, owner)) Finish(routine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner)) Finish(c);
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        static readonly List<Entry> pending = new List<Entry>();


        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            pending.Add(new Entry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            pending.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Entry e in pending)
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
            return false;
        }

        internal static void Run()
        {
            foreach (Entry e in pending.ToArray())
            {
                if (!pending.Contains(e)) continue;
                if (Object.IsNull(e.owner) || Object.IsNull(e.owner.gameObject)) { pending.Remove(e); continue; }
                if (!e.owner.gameObject.activeFlag || Time.time < e.time) continue;
                if (e.repeat < 0f) pending.Remove(e);
                else e.time += Math.Max(e.repeat, 0.0001f);
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method, false);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                Messages.Call(e.owner, m, null);
            }
        }
    }
}
