/*
 * Detects a speed hack by checking whether elapsed time on a native CPU tick counter agrees with
 * Environment.TickCount and with Unity's realtimeSinceStartup. The component adds itself to the
 * main-thread ticker in Awake, and Tick does nothing until Lua is initialised. After at least
 * `interval` seconds of reliable ticks since the last check, it measures each clock against the
 * baselines set by reset_detector. A gap of more than half a second counts as a strike. Early
 * strikes log and reset the baselines; once strikes exceed maxCheatCount, it calls the callback
 * and the Lua anti_cheat throw.
 */
using System;
using pure.cpp;
using pure.lua;
using pure.ticker;
using UnityEngine;

namespace pure.anticheat
{
    public abstract class SpeedHackDetector_Dll : MonoBehaviour, ITicker
    {
        /// <summary>
        /// Ticks are 100 ns units. Milliseconds from Environment.TickCount are converted by
        /// multiplying by this and dividing by 1000.
        /// </summary>
        private const long TICKS_PER_SECOND = 10000000L;
        /// <summary>
        /// 5,000,000 ticks is 0.5 s, the same limit as THRESHOLD_FLOAT but in tick units.
        /// </summary>
        private const int THRESHOLD = 5000000;
        private const float THRESHOLD_FLOAT = 0.5f;

        public Action onCheatDetectCallback;
        public byte maxCheatCount = 3;
        public float interval = 1;

        private byte _cheatCount;
        private long _prevticks;
        private long _lastFrameTicks;

        private struct time_count
        {
            internal long startTicks;
            internal float startTime;
        }

        private time_count _reliable;
        private time_count _vulnerable;

        protected void Awake()
        {
            GameTicker.mainThreadTicker.Add(this);
        }

        private void reset_detector()
        {
            _reliable.startTicks = get_reliable_tick();
            // Because the constant is long, the product is computed as long. For example, 2500 ms
            // becomes 2500*10,000,000/1000 = 25,000,000 ticks.
            _vulnerable.startTicks = Environment.TickCount*TICKS_PER_SECOND/1000;
            _vulnerable.startTime = Time.realtimeSinceStartup;
            _prevticks = _reliable.startTicks;
        }

        public void Tick(double now)
        {
            if (!LuaManager.inited) return;
            long ticks = get_reliable_tick();
            long duration = ticks - _prevticks;
            // _lastFrameTicks starts at zero, so on the first call frameGap is the whole tick
            // count, which normally exceeds one second and sets the baselines.
            long frameGap = ticks - _lastFrameTicks;
            _lastFrameTicks = ticks;
            // A backwards jump or a gap between frames longer than one second, such as a hitch or a pause,
            // restarts every baseline instead of counting as cheating.
            if (duration < 0 || frameGap < 0 || frameGap > TICKS_PER_SECOND)
            {
                //超过1秒
                reset_detector();
                return;
            }

            // With the default interval of 1, delta is 10,000,000 ticks. The check runs at most
            // about once per interval.
            long delta = (long) (interval*TICKS_PER_SECOND);
            if (duration < delta)
            {
                return;
            }

            // The || short-circuits, so check_time runs only when check_tick found no mismatch.
            bool b = check_tick(ticks) || check_time(ticks);
            if (b)
            {
                _cheatCount++;
                // With maxCheatCount 3, strikes one to three only warn. The fourth calls
                // on_hack_detected, and that path does not reset the baselines.
                if (_cheatCount > maxCheatCount)
                {
                    on_hack_detected();
                    Debug.LogError("time hack final detection!", this);
                }
                else
                {
                    string msg = string.Format("time hack detection! Allow check count left: {0}",
                        maxCheatCount - _cheatCount);
                    Debug.LogWarning(msg, this);
                    // Resetting makes the next comparison measure from now, so one drift is not
                    // counted again on every later check.
                    reset_detector();
                }
            }

            // _prevticks moves only after a full interval, which makes duration the time since the
            // last check and not the time since the last frame.
            _prevticks = ticks;
        }

        private void on_hack_detected()
        {
            if (onCheatDetectCallback != null) onCheatDetectCallback();
            LuaManager.Call<int>("anti_cheat", "throw", 1);
        }

        private bool check_tick(long tick)
        {
            // d1 is reliable elapsed time and d2 is Environment.TickCount elapsed time, both in
            // ticks. For example, 10 s against 10.6 s gives 6,000,000 > 5,000,000, so this returns
            // true.
            long d1 = tick - _reliable.startTicks;
            long d2 = Environment.TickCount*TICKS_PER_SECOND/1000 - _vulnerable.startTicks;
            return Math.Abs(d2 - d1) > THRESHOLD;
        }

        private bool check_time(long tick)
        {
            // The same comparison, in float seconds, against Unity's realtime clock.
            float d1 = (tick - _reliable.startTicks)/(float) TICKS_PER_SECOND;
            float d2 = Time.realtimeSinceStartup - _vulnerable.startTime;
            return Math.Abs(d2 - d1) > THRESHOLD_FLOAT;
        }

        private static long get_reliable_tick()
        {
            return CppCenter.GetCpuTick();
        }
    }
}
