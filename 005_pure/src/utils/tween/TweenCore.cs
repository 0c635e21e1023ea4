/*
 * Abstract base for tweens. It holds timing, easing, looping and callback settings, set through
 * chainable setters that return the instance, and a lifecycle state that Play, Pause, Resume and
 * Stop move between. Play stamps the start time from TweenManager's shared clock, registers with
 * TweenManager unless selfTick is set, and fires the started callback. Stop unregisters and fires
 * the stopped callback. Subclasses supply Update and read time through GetCurrentTime and
 * GetTimeElapsed. Chain links tweens by wrapping the current completion callback so that the next
 * tween plays when this one completes.
 */
using UnityEngine;
using System.Collections;
using XLua;

namespace pure.utils.tween
{
    [LuaCallCSharp]
    public abstract class TweenCore : ITweenUpdatable
    {
        public EaseType easeType { get; private set; }

        public bool autoCleanUp;

        public bool selfTick;

        public float currentTime;

        protected double startTime;

        public float delay;

        public float duration;

        public bool endIsOffset { get; protected set; }

        public TweenEasingCallback ease;

        public bool isTimeScaleIndependent;

        public int loopCount;

        public TweenWrapMode loopType;

        public string name;

        public AnimationCurve curveData;

        protected bool registered;

        public TweenState state { get; protected set; }

        public TweenCallback tweenComplete;

        public TweenCallback tweenLoopComplete;

        public TweenCallback tweenPaused;

        public TweenCallback tweenResumed;

        public TweenCallback tweenStarted;

        public TweenCallback tweenStopped;

        public double elapsedTime {
            // Measured against TweenManager's clock, so it keeps growing while paused, because
            // neither Pause nor Resume moves startTime.
            get { return GetCurrentTime() - startTime; }
        }


        public virtual TweenCore SetIsTimeScaleIndependent(bool value)
        {
            isTimeScaleIndependent = value;
            return this;
        }

        public virtual TweenCore Chain(TweenCore tween, System.Action initFunc)
        {
            if (tween == null)
            {
                throw new System.ArgumentNullException("tween");
            }

            // The node captures whatever tweenComplete holds right now, so two Chain calls on one
            // tween nest nodes: on completion the earlier node runs first and plays its tween,
            // then the later tween plays.
            var node = new ChainNode()
            {
                tween = tween,
                action = initFunc,
                callback = tweenComplete,
            };


            // Replaces the callback rather than adding to it, so a later OnComplete call drops the
            // chain. Returns the chained tween, not this, so further fluent calls configure the
            // next tween.
            tweenComplete = node.Create;
            return tween;
        }

        internal sealed class ChainNode
        {
            internal System.Action action;
            internal TweenCore tween;
            internal TweenCallback callback;

            /// <summary>
            /// Runs the previous completion callback, then initFunc, then Play on the next tween,
            /// so the init step can adjust that tween before Play resets its time.
            /// </summary>
            internal void Create(TweenCore tw)
            {
                if (callback != null)
                {
                    callback(tw);
                }

                if (action != null)
                {
                    action();
                }

                tween.Play();
            }
        }

        public virtual TweenCore FastForward()
        {
            // Sets currentTime to 1 without touching startTime or state; what that means is left
            // to the subclass's Update.
            currentTime = 1;

            return this;
        }

        protected double GetCurrentTime()
        {
            return TweenManager.currentTime;
        }

        protected float GetDeltaTime()
        {
            return TweenManager.delta;
        }

        protected float GetTimeElapsed()
        {
            // Outside STARTED and PLAYING this reports 0. Inside those states it is capped at
            // duration: with startTime 2.0, clock 5.0 and duration 1.5 it returns 1.5.
            switch (state)
            {
                case TweenState.STARTED:
                case TweenState.PLAYING:
                    return Mathf.Min((float) (GetCurrentTime() - startTime), duration);
            }

            return 0f;
        }

        public virtual TweenCore Play()
        {
            // Play restarts from zero even if the tween is already running; the registered flag
            // keeps a second Play from adding it to TweenManager twice.
            state = TweenState.STARTED;
            startTime = GetCurrentTime();
            currentTime = 0;

            RegisterToManager();
            TriggerStarted();

            return this;
        }

        public virtual TweenCore Pause()
        {
            // Only a running tween can be paused; in any other state nothing changes and
            // tweenPaused does not fire.
            switch (state)
            {
                case TweenState.PLAYING:
                case TweenState.STARTED:
                    state = TweenState.PAUSED;
                    TriggerPaused();
                    break;
            }

            return this;
        }

        public virtual TweenCore Resume()
        {
            switch (state)
            {
                case TweenState.PAUSED:
                    // Resume goes to PLAYING, not back to STARTED, and leaves startTime alone, so
                    // time spent paused still counts toward elapsed time.
                    state = TweenState.PLAYING;
                    TriggerResumed();
                    break;
            }

            return this;
        }

        public virtual TweenCore Rewind()
        {
            currentTime = 0f;
            // Restarts timing without changing state or registration and without firing any
            // callback.
            startTime = GetCurrentTime();

            return this;
        }

        public virtual TweenCore Stop()
        {
            // A second Stop is a no-op and fires no second tweenStopped.
            switch (state)
            {
                case TweenState.STOPPED:
                    break;
                default:
                    // Unregistered before the state change and callback, so a tweenStopped handler
                    // that calls Play can register the tween again.
                    RemoveFromManager();
                    state = TweenState.STOPPED;
                    TriggerStopped();
                    break;
            }

            return this;
        }

        public virtual TweenCore SetCurve(AnimationCurve c)
        {
            curveData = c;
            return this;
        }

        public virtual TweenCore SetEaseType(EaseType t)
        {
            easeType = t;

            // Keeps the ease delegate in step with easeType; Reset later sets ease back to Linear
            // but leaves easeType unchanged.
            ease = TweenEasingFunctions.GetFunction(t);

            return this;
        }

        public virtual TweenCore SetEaseType(int t)
        {
            // The int is cast to EaseType with no range check.
            return SetEaseType((EaseType) t);
        }

        public virtual TweenCore SetDelay(float t)
        {
            delay = t;
            return this;
        }

        public virtual TweenCore SetLoopType(TweenWrapMode lt)
        {
            loopType = lt;
            return this;
        }

        public virtual TweenCore SetLoopCount(int c)
        {
            loopCount = c;
            return this;
        }

        public virtual TweenCore SetDuration(float t)
        {
            duration = t;
            return this;
        }

        public TweenCore SetEndRelative(bool value)
        {
            endIsOffset = value;
            return this;
        }

        public TweenCore SetSelfTick(bool value)
        {
            selfTick = value;
            return this;
        }


        /// <summary>
        /// Reset leaves duration, loopCount, name, easeType, endIsOffset, state and registration as
        /// they are, so a tween still registered stays with TweenManager.
        /// </summary>
        public virtual void Reset()
        {
            ease = TweenEasingFunctions.Linear;
            loopType = TweenWrapMode.None;
            currentTime = 0;
            delay = 0;
            autoCleanUp = false;
            isTimeScaleIndependent = false;
            selfTick = false;
            startTime = 0;
            tweenComplete = null;
            tweenLoopComplete = null;
            tweenPaused = null;
            tweenResumed = null;
            tweenStarted = null;
            tweenStopped = null;
            curveData = null;
        }

        public virtual IEnumerator WaitForCompletion()
        {
            // Yields every frame until the tween stops.
            while (state != TweenState.STOPPED)
            {
                // A paused tween never reaches STOPPED, so a coroutine waiting on one keeps
                // waiting.
                yield return false;
            }
        }

        public TweenCore OnComplete(TweenCallback fn)
        {
            // Overwrites any completion chain set up earlier by Chain.
            tweenComplete = fn;
            return this;
        }

        public TweenCore OnLoopComplete(TweenCallback fn)
        {
            tweenLoopComplete = fn;
            return this;
        }

        public TweenCore OnPaused(TweenCallback fn)
        {
            tweenPaused = fn;
            return this;
        }

        public TweenCore OnResumed(TweenCallback fn)
        {
            tweenResumed = fn;
            return this;
        }

        public TweenCore OnStart(TweenCallback fn)
        {
            tweenStarted = fn;
            return this;
        }

        public TweenCore OnStop(TweenCallback fn)
        {
            tweenStopped = fn;
            return this;
        }

        protected virtual void TriggerComplete()
        {
            if (tweenComplete != null)
            {
                tweenComplete(this);
            }
        }

        protected virtual void TriggerPaused()
        {
            if (tweenPaused != null)
            {
                tweenPaused(this);
            }
        }

        protected virtual void TriggerResumed()
        {
            if (tweenResumed != null)
            {
                tweenResumed(this);
            }
        }

        protected virtual void TriggerStarted()
        {
            if (tweenStarted != null)
            {
                tweenStarted(this);
            }
        }

        protected virtual void TriggerStopped()
        {
            if (tweenStopped != null)
            {
                tweenStopped(this);
            }
        }

        protected void RegisterToManager()
        {
            // Tweens with selfTick are not added to TweenManager; the flag only matters if it is
            // set before Play.
            if (!registered && !selfTick)
            {
                TweenManager.Add(this);
                registered = true;
            }
        }

        protected void RemoveFromManager()
        {
            if (registered)
            {
                TweenManager.Remove(this);
                registered = false;
            }
        }

        protected float EaseByCurve(float t)
        {
            // Falls back to the linear easing function when no curve has been set.
            if (curveData != null)
            {
                return curveData.Evaluate(t);
            }

            return TweenEasingFunctions.Linear(t);
        }

        public abstract void Update();
    }
}
