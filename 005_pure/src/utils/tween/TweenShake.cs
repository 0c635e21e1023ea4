/*
 * Pooled tween that offsets a Vector3 around a start value with Perlin noise, whose amplitude
 * falls linearly to zero over the duration, and hands each value to a callback. Instances come
 * from a static pool through Obtain and go back through Release, which resets them first. Update
 * waits out the delay while the state is STARTED, then in PLAYING advances normalized progress by
 * delta over duration on each call. At full progress it stops, fires completion and, if
 * autoCleanUp is set, releases itself.
 */
using pure.utils.memory;
using UnityEngine;

namespace pure.utils.tween
{
    public class TweenShake : TweenCore, IRecycle, IPoolableTween
    {
        static CachePool<TweenShake> pool = new CachePool<TweenShake>(10, 10);

        public float speed = 10f;
        public float magnitude;
        public Vector3 startValue;

    	private Vector3 _currentValue;

    	public TweenAssignmentCallback<Vector3> excute;

        public static TweenShake Obtain()
        {
            TweenShake t = pool.Get();
            // Pooled instances return to the pool by default once they finish, unless a caller
            // turns this off.
            t.autoCleanUp = true;
            return t;
        }

        public static TweenShake Obtain(Vector3 start, float magnitude, float duration, float speed, float delay, bool autoClean,TweenAssignmentCallback<Vector3> onExecute)
        {
            TweenShake t = TweenShake.Obtain();
            t.startValue = start;
            t.magnitude = magnitude;
            t.duration = duration;
            t.speed = speed;
            t.delay = delay;
            t.autoCleanUp = autoClean;
    		t.excute = onExecute;
            return t;
        }

        public override void Update()
        {
            // This local is the clock time, while this.currentTime is the normalized progress from
            // 0 to 1.
            float currentTime = (float)GetCurrentTime();
            if (state == TweenState.STARTED)
            {
                if (currentTime < startTime + delay)
                    return;

                // Restarts the clock at the moment playback begins, so the delay is not counted as
                // part of the shake.
                startTime = currentTime;
                this.currentTime = 0f;
                state = TweenState.PLAYING;
            }
            else if (state != TweenState.PLAYING)
            {
                return;
            }

            // MoveTowards clamps the progress at 1; for example, a duration of 2 and a delta of
            // 0.5 add 0.25 per call, so the shake ends after four calls.
            this.currentTime = Mathf.MoveTowards(this.currentTime, 1f, GetDeltaTime() / duration);
            // Amplitude shrinks linearly with progress; a magnitude of 0.1 at progress 0.25 gives
            // 0.075.
            float dampingFactor = (1.0f - this.currentTime) * magnitude;

            // Perlin noise in 0..1 is mapped to -1..1, and the three fixed x coordinates give each
            // axis its own curve; sampling along clock time times speed means a higher speed
            // shakes faster.
            float noiseX = Mathf.PerlinNoise(0.33f, currentTime * speed) * 2f - 1f;
            float noiseY = Mathf.PerlinNoise(0.66f, currentTime * speed) * 2f - 1f;
            float noiseZ = Mathf.PerlinNoise(1.00f, currentTime * speed) * 2f - 1f;

            // At progress 1 the damping is zero, so the last value passed on equals startValue.
            _currentValue = startValue + new Vector3(noiseX, noiseY, noiseZ) * dampingFactor;
    		excute?.Invoke(_currentValue);

            if (this.currentTime >= 1f)
            {
                Stop();
                TriggerComplete();
                if (autoCleanUp)
                {
                    // After this the instance is reset and back in the pool, so callers must not
                    // keep using their reference.
                    Release();
                }
            }
        }


        public void Release()
        {
            Reset();
            pool.Back(this);
        }
        /// <summary>
        /// Clearing the callback keeps a pooled instance from holding on to its previous target.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            startValue = Vector3.zero;
            _currentValue = Vector3.zero;
    		excute = null;
        }

        public TweenShake SetAutoCleanup(bool value)
        {
            this.autoCleanUp = value;
            return this;
        }
        public TweenShake SetDuration(float value)
        {
            this.duration = value;
            return this;
        }
        public TweenShake SetMagnitude(float value)
        {
            this.magnitude = value;
            return this;
        }
        public TweenShake SetSpeed(float value)
        {
            this.speed = value;
            return this;
        }
        public TweenShake SetStartValue(Vector3 value)
        {
            this.startValue = value;
            return this;
        }
        public TweenShake SetTimeScaleInependent(bool value)
        {
            this.isTimeScaleIndependent = value;
            return this;
        }
        public TweenShake OnExcute(TweenAssignmentCallback<Vector3> fn)
        {
            this.excute = fn;
            return this;
        }
    }
}
