using System;
using pure.utils.memory;
using pure.utils.tween.calc;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// Tweens a value of T from startValue to endValue (or to startValue + endValue when the end
    /// is relative) and hands each step to the execute callback. Instances come from a pool through
    /// Obtain and go back with Release; Obtain turns autoCleanUp on, so a tween that completes on
    /// its own returns to the pool right after its complete callback.
    /// After the delay, each cycle lasts duration seconds; loopType None plays one cycle, Loop and
    /// PingPong play loopCount cycles (at least one; int.MaxValue runs on), PingPong running every
    /// second cycle backwards. The ease maps the cycle's normalised time before interpolation; with
    /// EaseType.Curve the AnimationCurve does.
    /// The setters return this tween typed as TweenLite&lt;T&gt; so chains keep their type.
    /// </summary>
    [LuaCallCSharp]
    public class TweenLite<T> : TweenCore, IRecycle, IPoolableTween
    {
        private static readonly CachePool<TweenLite<T>> pool = new CachePool<TweenLite<T>>(10, 10);

        public T startValue;
        public T endValue;
        public T currentValue { get; private set; }
        public TweenAssignmentCallback<T> execute;
        private Interpolator<T> _interpolator;
        private int _cycle;

        public TweenLite()
        {
            ease = TweenEasingFunctions.Linear;
            _interpolator = Interpolator<T>.Default();
        }

        public static TweenLite<T> Obtain()
        {
            var t = pool.Get();
            t.autoCleanUp = true;
            return t;
        }

        public override void Update()
        {
            var now = GetCurrentTime();
            if (state == TweenState.STARTED)
            {
                if (now < startTime + delay)
                    return;

                // The delay is over: the first cycle starts now.
                startTime = now;
                _cycle = 0;
                state = TweenState.PLAYING;
            }
            else if (state != TweenState.PLAYING)
            {
                return;
            }

            if (_interpolator == null)
                throw new InvalidOperationException($"no interpolator for {typeof(T)}");

            var cycles = loopType == TweenWrapMode.None ? 1 : Math.Max(1, loopCount);
            var t = duration > 0 ? (float) ((now - startTime) / duration) : 1f;
            var finished = false;
            while (t >= 1f)
            {
                if (_cycle + 1 >= cycles)
                {
                    t = 1f;
                    finished = true;
                    break;
                }

                _cycle++;
                startTime += duration;
                t -= 1f;
                tweenLoopComplete?.Invoke(this);
            }

            var p = loopType == TweenWrapMode.PingPong && (_cycle & 1) == 1 ? 1f - t : t;
            currentTime = p;
            var eased = easeType == EaseType.Curve ? EaseByCurve(p) : ease(p);
            var end = endIsOffset ? _interpolator.Add(startValue, endValue) : endValue;
            currentValue = _interpolator.Interpolate(startValue, end, eased);
            execute?.Invoke(currentValue);

            if (finished)
            {
                Stop();
                TriggerComplete();
                if (autoCleanUp)
                {
                    // Back in the pool: the caller must not touch this instance any more.
                    Release();
                }
            }
        }

        /// <summary>
        /// Takes the tween off the manager without callbacks and returns it to the pool.
        /// </summary>
        public void Release()
        {
            RemoveFromManager();
            state = TweenState.STOPPED;
            Reset();
            pool.Back(this);
        }

        public override void Reset()
        {
            base.Reset();
            startValue = default(T);
            endValue = default(T);
            currentValue = default(T);
            execute = null;
            _interpolator = Interpolator<T>.Default();
            _cycle = 0;
        }

        public TweenLite<T> SetStartValue(T value)
        {
            startValue = value;
            return this;
        }

        public TweenLite<T> SetEndValue(T value)
        {
            endValue = value;
            return this;
        }

        public TweenLite<T> SetInterpolator(Interpolator<T> interpolator)
        {
            _interpolator = interpolator;
            return this;
        }

        public TweenLite<T> OnExecute(TweenAssignmentCallback<T> fn)
        {
            execute = fn;
            return this;
        }

        public TweenLite<T> SetAutoCleanup(bool value)
        {
            autoCleanUp = value;
            return this;
        }

        public new TweenLite<T> Play()
        {
            base.Play();
            return this;
        }

        public new TweenLite<T> SetDuration(float t)
        {
            base.SetDuration(t);
            return this;
        }

        public new TweenLite<T> SetDelay(float t)
        {
            base.SetDelay(t);
            return this;
        }

        public new TweenLite<T> SetEaseType(EaseType t)
        {
            base.SetEaseType(t);
            return this;
        }

        public new TweenLite<T> SetLoopType(TweenWrapMode lt)
        {
            base.SetLoopType(lt);
            return this;
        }

        public new TweenLite<T> SetLoopCount(int c)
        {
            base.SetLoopCount(c);
            return this;
        }

        public new TweenLite<T> OnComplete(TweenCallback fn)
        {
            base.OnComplete(fn);
            return this;
        }
    }
}
