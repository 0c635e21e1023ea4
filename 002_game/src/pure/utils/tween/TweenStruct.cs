using System;
using pure.utils.tween.calc;

namespace pure.utils.tween
{
    /// <summary>
    /// Tween of a T that its owner drives with its own clock: Play(now) starts it, Update(now) (or
    /// Forward(delta)) returns the value for that time, and state turns STOPPED once the last
    /// cycle ends. It never registers with TweenManager. Cycles follow TweenLite: loopType None
    /// plays one, Loop and PingPong play loopCount (at least one), PingPong running every second
    /// cycle backwards. Reset makes it reusable.
    /// </summary>
    public class TweenStruct<T>
    {
        private T _start;
        private T _end;
        private T _current;
        private float _duration;
        private int _loopCount;
        private TweenWrapMode _loopType;
        private TweenEasingCallback _ease = TweenEasingFunctions.Linear;
        private Interpolator<T> _interpolator = Interpolator<T>.Default();
        private double _startTime;
        private double _elapsed;

        public TweenState state { get; private set; } = TweenState.STOPPED;

        public T endValue => _end;

        public TweenStruct<T> SetStartValue(T value)
        {
            _start = value;
            return this;
        }

        public TweenStruct<T> SetEndValue(T value)
        {
            _end = value;
            return this;
        }

        public TweenStruct<T> SetDuration(float value)
        {
            _duration = value;
            return this;
        }

        public TweenStruct<T> SetEaseType(EaseType value)
        {
            _ease = TweenEasingFunctions.GetFunction(value);
            return this;
        }

        public TweenStruct<T> SetLoopCount(int value)
        {
            _loopCount = value;
            return this;
        }

        public TweenStruct<T> SetLoopType(TweenWrapMode value)
        {
            _loopType = value;
            return this;
        }

        public TweenStruct<T> SetInterpolator(Interpolator<T> value)
        {
            _interpolator = value;
            return this;
        }

        /// <summary>
        /// Starts from the start value at time now.
        /// </summary>
        public TweenStruct<T> Play(double now)
        {
            if (_interpolator == null)
                throw new InvalidOperationException($"no interpolator for {typeof(T)}");
            _startTime = now;
            _elapsed = 0;
            state = TweenState.PLAYING;
            _current = evaluate();
            return this;
        }

        /// <summary>
        /// The value at time now; a paused or stopped tween keeps its last value.
        /// </summary>
        public T Update(double now)
        {
            if (state != TweenState.PLAYING) return _current;
            _elapsed = now - _startTime;
            _current = evaluate();
            return _current;
        }

        /// <summary>
        /// Moves the tween on by delta seconds of its own time and returns the value there.
        /// </summary>
        public T Forward(float delta)
        {
            if (state != TweenState.PLAYING) return _current;
            _elapsed += delta;
            _current = evaluate();
            return _current;
        }

        public void Pause()
        {
            if (state == TweenState.PLAYING) state = TweenState.PAUSED;
        }

        /// <summary>
        /// Continues from where Pause left it, so the paused time does not count.
        /// </summary>
        public void Resume(double now)
        {
            if (state != TweenState.PAUSED) return;
            _startTime = now - _elapsed;
            state = TweenState.PLAYING;
        }

        public void Reset()
        {
            state = TweenState.STOPPED;
            _start = default(T);
            _end = default(T);
            _current = default(T);
            _duration = 0;
            _loopCount = 0;
            _loopType = TweenWrapMode.None;
            _ease = TweenEasingFunctions.Linear;
            _interpolator = Interpolator<T>.Default();
            _startTime = 0;
            _elapsed = 0;
        }

        private T evaluate()
        {
            var cycles = _loopType == TweenWrapMode.None ? 1 : Math.Max(1, _loopCount);
            var t = _duration > 0 ? _elapsed / _duration : 1.0;
            if (t < 0) t = 0;
            var cycle = Math.Floor(t);
            float p;
            if (cycle >= cycles)
            {
                cycle = cycles - 1;
                p = 1f;
                state = TweenState.STOPPED;
            }
            else
            {
                p = (float) (t - cycle);
            }
            if (_loopType == TweenWrapMode.PingPong && ((long) cycle & 1) == 1) p = 1f - p;
            return _interpolator.Interpolate(_start, _end, _ease(p));
        }
    }
}
