// Unity stand-in: Coroutine and the scheduler that runs coroutines as the engine does: a started
// coroutine runs to its first yield at once; null resumes next frame after Update, WaitForSeconds once
// the scaled time has passed, WaitForEndOfFrame after LateUpdate, WaitForFixedUpdate after FixedUpdate,
// a yielded IEnumerator runs nested, a yielded Coroutine/AsyncOperation waits until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Coroutines.Wait m_Wait;
        internal float m_WaitUntil;
        internal int m_YieldFrame;
        internal object m_WaitOn;
        internal bool m_Done;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Other }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (c.m_Owner == (object)owner && !c.m_Done && match(c)) Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        internal static void Clear()
        {
            foreach (Coroutine c in s_Running) c.m_Done = true;
            s_Running.Clear();
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
            s_Running.Remove(c);
        }

        // resume every coroutine waiting for 'phase' whose wait is over
        internal static void Resume(Wait phase)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                bool ready = phase == Wait.NextFrame
                    ? c.m_YieldFrame < Time.frameCount
                      && (c.m_Wait == Wait.NextFrame
                          || (c.m_Wait == Wait.Seconds && Time.time >= c.m_WaitUntil)
                          || (c.m_Wait == Wait.Other && IsDone(c.m_WaitOn)))
                    : c.m_Wait == phase;
                if (ready) Advance(c);
            }
        }

        static bool IsDone(object waitOn) => waitOn switch
        {
            Coroutine co => co.m_Done,
            AsyncOperation op => op.isDone,
            _ => true
        };

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Owner.m_Destroyed) { Finish(c); return; }
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return; // stopped from inside
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.m_YieldFrame = Time.frameCount;
                switch (y)
                {
                    case null:
                        c.m_Wait = Wait.NextFrame;
                        return;
                    case WaitForSeconds w:
                        c.m_Wait = Wait.Seconds;
                        c.m_WaitUntil = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Wait = Wait.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        c.m_Wait = Wait.FixedUpdate;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Wait = Wait.Other;
                        c.m_WaitOn = other;
                        return;
                    case AsyncOperation op:
                        c.m_Wait = Wait.Other;
                        c.m_WaitOn = op;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    default:
                        c.m_Wait = Wait.NextFrame;
                        return;
                }
            }
        }
    }
}
