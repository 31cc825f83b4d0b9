// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines, Invoke/InvokeRepeating, print; the loop calls its messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled;
        internal bool startCalled;
        internal bool enableDelivered;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = Messages.Find(GetType(), methodName, value != null);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e = Messages.Invoke(this, m, value) as IEnumerator;
            if (e == null) return null;
            return Coroutines.Start(this, e, methodName);
        }


        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        // ---- invokes ----
        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
    }

    public class YieldInstruction { }

    // A running coroutine; yielding one waits for it to finish.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime = float.NegativeInfinity;
        internal bool atEndOfFrame;
        internal Coroutine waitCoroutine;
        internal object waitObject;
        internal System.Reflection.PropertyInfo waitIsDone;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Stand-in for Unity's AsyncOperation: a level load (or other job) finished by the player loop.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Reports only 0 or 1, unlike Unity, whose progress climbs through values in between while
        /// the job runs.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        /// <summary>
        /// Stored only, unlike Unity, which uses it to order pending asynchronous jobs.
        /// </summary>
        public int priority { get; set; }
    }
}
