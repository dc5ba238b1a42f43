// Stand-in for the Unity engine (UnityEngine.dll): coroutines and the yield instructions (WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation), and the part of the player loop
// that resumes them and runs Invoke. Not the engine; only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_WaitFrame;
        internal bool m_Done;
        internal Coroutine m_Waiter;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        bool m_AllowSceneActivation = true;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }
    }

    public static partial class EngineHost
    {
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Rate;
        }

        enum Phase
        {
            Update,
            EndOfFrame
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.m_Done)
            {
                Finish(c);
                return;
            }
            object wait = c.m_Routine.Current;
            c.m_WaitFrame = Time.frameCount;
            if (wait is WaitForSeconds)
            {
                c.m_WaitUntil = Time.time + ((WaitForSeconds)wait).m_Seconds;
            }
            else if (wait is IEnumerator && !(wait is CustomYieldInstruction))
            {
                Coroutine nested = StartCoroutine(c.m_Owner, (IEnumerator)wait, null);
                wait = nested;
            }
            if (wait is Coroutine && !((Coroutine)wait).m_Done)
            {
                ((Coroutine)wait).m_Waiter = c;
            }
            c.m_Wait = wait;
        }

        static void Finish(Coroutine c)
        {
            if (c.m_Done)
            {
                return;
            }
            c.m_Done = true;
            s_Coroutines.Remove(c);
            Coroutine waiter = c.m_Waiter;
            if (waiter != null && !waiter.m_Done && waiter.m_Wait == c && !waiter.m_Owner.m_Destroyed)
            {
                Step(waiter);
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object wait = c.m_Wait;
            if (wait is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }
            if (phase != Phase.Update)
            {
                return false;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).m_Done;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)wait).keepWaiting;
            }
            if (Time.frameCount <= c.m_WaitFrame)
            {
                return false;
            }
            return !(wait is WaitForSeconds) || Time.time >= c.m_WaitUntil;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed)
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (Ready(c, phase))
                {
                    Step(c);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner != owner)
                {
                    continue;
                }
                if ((routine != null && c.m_Routine != routine) || (methodName != null && c.m_MethodName != methodName))
                {
                    continue;
                }
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.Owner = owner;
            e.Method = methodName;
            e.Time = Time.time + time;
            e.Rate = rate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            s_Invokes.RemoveAll(e => e.Owner == owner && (methodName == null || e.Method == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return s_Invokes.Exists(e => e.Owner == owner && (methodName == null || e.Method == methodName));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || Time.time < e.Time)
                {
                    continue;
                }
                if (e.Owner.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Time += e.Rate;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                MethodInfo m = FindMessage(e.Owner.GetType(), e.Method);
                if (m == null || m.GetParameters().Length > 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                try
                {
                    object r = m.Invoke(e.Owner, null);
                    if (r is IEnumerator)
                    {
                        e.Owner.StartCoroutine((IEnumerator)r);
                    }
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException);
                }
            }
        }
    }
}
