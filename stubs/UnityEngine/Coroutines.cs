// Stand-in for Unity's coroutines: MonoBehaviour.StartCoroutine, Coroutine, WaitForSeconds, AsyncOperation.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        object wait;
        float waitUntil;
        int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; this.routine = routine;
            EngineHost.coroutines.Add(this);
            Step();
        }

        internal void Tick()
        {
            if (done || lastFrame == EngineHost.frameCount) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            // AsyncOperation resumes on the next frame here, while Unity waits for the operation
            // to finish.
            bool ready = wait switch
            {
                WaitForSeconds _ => Time.time >= waitUntil,
                WWW w => w.isDone,
                Coroutine c => c.done,
                _ => true
            };
            if (ready) Step();
        }

        void Step()
        {
            lastFrame = EngineHost.frameCount;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds s) waitUntil = Time.time + s.seconds;
            else if (wait is IEnumerator e) wait = new Coroutine(owner, e);
        }
    }

    public partial class MonoBehaviour
    {
        /// <summary>
        /// Unity refuses with an error on an inactive object; here the routine runs to its first
        /// yield anyway, then Tick ends it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return new Coroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return new Coroutine(this, routine);
        }
    }
}
