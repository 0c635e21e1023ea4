// Unity stand-in: the player loop. Not an engine type: the host (example, tests) drives frames with it.
//   PlayerLoopStandIn.Step()            one frame of frameDeltaTime seconds (default 1/30)
//   PlayerLoopStandIn.Step(dt)          one frame of dt seconds (unscaled; Time.timeScale applies)
//   PlayerLoopStandIn.Quit()            OnApplicationQuit to every behaviour; hasQuit turns true (Application.Quit calls it)
//   PlayerLoopStandIn.Reset()           destroys every object, clears coroutines and posted work, zeroes Time
// As Unity's player does, it makes a main-thread SynchronizationContext current on the thread that drives
// it (on first use, Reset and Step); work posted to that context runs in Step.
// A frame: Time advances; Start for behaviours not yet started; FixedUpdate (as many fixed steps as the
// time allows) and WaitForFixedUpdate; Update; coroutines (null, WaitForSeconds, awaited ones); work
// posted to the main-thread context; LateUpdate; Canvas.willRenderCanvases; WaitForEndOfFrame; then the
// objects given to Destroy are destroyed.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoopStandIn
    {
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> s_PendingDestroy = new List<(Object, float)>();
        internal static int s_SuspendActivation;
        static readonly MainThreadContext s_Context = new MainThreadContext();

        static PlayerLoopStandIn() => SynchronizationContext.SetSynchronizationContext(s_Context);

        public static float frameDeltaTime { get; set; } = 1f / 30f;

        public static event Action frameEnded;

        internal static void Register(MonoBehaviour mb) => s_Behaviours.Add(mb);
        internal static void Unregister(MonoBehaviour mb)
        {
            s_Behaviours.Remove(mb);
        }

        public static void Step() => Step(frameDeltaTime);

        public static void Step(float deltaTime)
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            float unscaled = Math.Min(deltaTime, Time.maximumDeltaTime);
            Time.frameCount++;
            Time.unscaledDeltaTime = unscaled;
            Time.unscaledTime += unscaled;
            Time.deltaTime = unscaled * Time.timeScale;
            Time.time += Time.deltaTime;
            RunNextFrame();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    LifeCycle.Call(mb, LifeCycle.Message.Start);
                }

            float frameTime = Time.time, frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= frameTime)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.fixedUnscaledTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                Time.deltaTime = Time.fixedDeltaTime;
                Each(LifeCycle.Message.FixedUpdate);
                Coroutines.Resume(Coroutines.Wait.FixedUpdate);
                Time.inFixedTimeStep = false;
            }
            Time.deltaTime = frameDelta;

            Each(LifeCycle.Message.Update);
            Coroutines.Resume(Coroutines.Wait.NextFrame);
            s_Context.Run();
            Each(LifeCycle.Message.LateUpdate);
            Canvas.SendWillRenderCanvases();
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            RunDestroys();
            frameEnded?.Invoke();
        }

        public static bool hasQuit { get; private set; }

        public static void Quit()
        {
            if (hasQuit) return;
            hasQuit = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed) LifeCycle.Call(mb, LifeCycle.Message.OnApplicationQuit);
        }

        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(GameObject.Roots())) go.DestroyNow();
            GameObject.ForgetAll();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_NextFrame.Clear();
            s_Polls.Clear();
            Coroutines.Clear();
            s_Context.Clear();
            SynchronizationContext.SetSynchronizationContext(s_Context);
            Time.Reset();
            hasQuit = false;
        }

        // Unity's main-thread context: what is posted to it, from any thread, runs in the next Step
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly List<(SendOrPostCallback, object)> m_Posted = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (m_Posted) m_Posted.Add((d, state));
            }

            internal void Run()
            {
                (SendOrPostCallback d, object state)[] due;
                lock (m_Posted)
                {
                    due = m_Posted.ToArray();
                    m_Posted.Clear();
                }
                foreach (var (d, state) in due)
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            internal void Clear()
            {
                lock (m_Posted) m_Posted.Clear();
            }
        }

        static void Each(LifeCycle.Message message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.isActiveAndEnabled) LifeCycle.Call(mb, message);
        }

        static readonly List<Action> s_NextFrame = new List<Action>();

        // work that the engine finishes asynchronously (scene loads): done at the start of the next frame
        internal static void NextFrame(Action action) => s_NextFrame.Add(action);

        static readonly List<Func<bool>> s_Polls = new List<Func<bool>>();

        // work finishing outside the frame (web requests): polled each frame until it answers true
        internal static void Poll(Func<bool> done) => s_Polls.Add(done);

        static void RunNextFrame()
        {
            if (s_Polls.Count > 0)
                foreach (Func<bool> p in s_Polls.ToArray())
                    if (p()) s_Polls.Remove(p);
            if (s_NextFrame.Count == 0) return;
            Action[] due = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (Action a in due) a();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
                if (s_PendingDestroy[i].at <= Time.time) due.Add(s_PendingDestroy[i].obj);
            s_PendingDestroy.RemoveAll(p => p.at <= Time.time);
            foreach (Object o in due)
                if (!Object.IsNull(o)) o.DestroyNow();
        }




    }
}
