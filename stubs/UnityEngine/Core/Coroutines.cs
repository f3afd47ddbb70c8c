// Stand-in for the Unity engine: yield instructions, coroutine handles and the coroutine runner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal bool m_Running;
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame;
        internal bool m_YieldedAtEndOfFrame;

        internal Coroutine() { }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_WaitUntil;
        public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
    }

    /// <summary>
    /// Unity also has WaitUntil and WaitForFixedUpdate. Neither is defined in this stub.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        public virtual bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Here progress is 0 until isDone is set and 1 afterwards. Unity reports values in between
        /// while an operation loads, and its AsyncOperation also has allowSceneActivation, priority
        /// and a completed event, which this stub lacks.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
    }

    /// <summary>
    /// Unity's ResourceRequest exposes the loaded object through an asset property. This stub has
    /// no such property, so the result of a load cannot be read from the request.
    /// </summary>
    public class ResourceRequest : AsyncOperation { }

    // Runs every coroutine: first step at once, later steps from StandInHost.RunFrame.
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static readonly Dictionary<Type, MemberInfo> s_IsDoneMembers = new Dictionary<Type, MemberInfo>();
        internal static bool s_InEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            GameObject go = owner.m_GameObject;
            if (owner.m_Destroyed || go == null || go.m_IsTemplate || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            co.m_Running = true;
            co.m_Wait = null;
            try
            {
                while (!co.m_Done)
                {
                    IEnumerator top = co.m_Stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(co);
                        return;
                    }
                    if (co.m_Done) return;
                    if (!more)
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0) { Finish(co); return; }
                        continue;
                    }
                    object current = top.Current;
                    IEnumerator nested = current as IEnumerator;
                    if (nested != null && !(current is CustomYieldInstruction))
                    {
                        co.m_Stack.Push(nested);
                        continue;
                    }
                    co.m_Wait = current;
                    WaitForSeconds wfs = current as WaitForSeconds;
                    if (wfs != null) co.m_ResumeAt = Time.time + wfs.m_Seconds;
                    co.m_YieldFrame = Time.frameCount;
                    co.m_YieldedAtEndOfFrame = s_InEndOfFrame;
                    return;
                }
            }
            finally { co.m_Running = false; }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Wait = null;
            co.m_Stack.Clear();
        }

        // Whether what the coroutine waits on lets it go on; false for end-of-frame waits.
        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            if (w == null) return true;
            if (w is WaitForEndOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_ResumeAt;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            CustomYieldInstruction custom = w as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            // A yielded object of any other type waits here while it has a public bool isDone
            // property or field that is false. Unity does not look for such a member: it resumes
            // after one frame for any yielded object it does not recognise.
            MemberInfo isDone = IsDoneMember(w.GetType());
            if (isDone != null)
            {
                PropertyInfo p = isDone as PropertyInfo;
                object v = p != null ? p.GetValue(w) : ((FieldInfo)isDone).GetValue(w);
                return (bool)v;
            }
            return true;
        }

        static MemberInfo IsDoneMember(Type t)
        {
            MemberInfo m;
            if (s_IsDoneMembers.TryGetValue(t, out m)) return m;
            PropertyInfo p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.PropertyType == typeof(bool) && p.GetIndexParameters().Length == 0) m = p;
            else
            {
                FieldInfo f = t.GetField("isDone", BindingFlags.Public | BindingFlags.Instance);
                if (f != null && f.FieldType == typeof(bool)) m = f;
            }
            s_IsDoneMembers[t] = m;
            return m;
        }

        // The frame's coroutine phase (after Update) or its end-of-frame phase.
        internal static void Resume(bool endOfFrame)
        {
            int frame = Time.frameCount;
            s_InEndOfFrame = endOfFrame;
            try
            {
                Coroutine[] all = s_All.ToArray();
                foreach (Coroutine co in all)
                {
                    if (co.m_Done || co.m_Running) continue;
                    bool eof = co.m_Wait is WaitForEndOfFrame;
                    if (endOfFrame)
                    {
                        if (!eof) continue;
                        if (co.m_YieldFrame == frame && co.m_YieldedAtEndOfFrame) continue;
                    }
                    else
                    {
                        if (eof || co.m_YieldFrame >= frame) continue;
                        bool ready;
                        try { ready = Ready(co); }
                        catch (Exception e)
                        {
                            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                            Finish(co);
                            continue;
                        }
                        if (!ready) continue;
                    }
                    Step(co);
                }
            }
            finally { s_InEndOfFrame = false; }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine co in s_All)
                if (!co.m_Done && co.m_Owner == (object)owner && co.m_Routine == routine) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == (object)owner) Finish(routine);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_All)
                if (!co.m_Done && co.m_Owner == (object)owner && co.m_MethodName == methodName) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All)
                if (!co.m_Done && co.m_Owner == (object)owner) Finish(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_All) Finish(co);
            s_All.Clear();
        }
    }
}
