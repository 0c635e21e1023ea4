/*
 * Keeps a per-frame snapshot of wall-clock and Unity time for both C# and Lua. Update is called
 * each frame by TickerCenter and reads UTC seconds since 1970 as local time, then adds bias to get
 * server time. It also caches the server timestamp, both deltas and Unity's time values. The
 * getters return these cached values until the next Update.
 */
using System;
using pure.lua;
using pure.utils.memory;
using UnityEngine;
using XLua;

namespace pure.ticker
{
    [LuaNameSpace]
    [LuaCallCSharp]
    public static class SystemTime
    {
        public static readonly DateTime zero = new DateTime(1970,1,1, 0, 0, 0);

        static double get_system_time()
        {
            return (DateTime.UtcNow - zero).TotalSeconds;
        }

        static double server_now;
        static double local_now;

        /// <summary>
        /// Returns whole seconds since 1970, measured from the DateTime as given without any
        /// time-zone conversion.
        /// </summary>
        public static long Stamp(this DateTime d)
        {
            return (long) (d - zero).TotalSeconds;
        }

        public static double bias { get; private set; }
        
        public static float unityTime { get; private set; }
        public static float unityUnScaleTime { get; private set; }
        public static float unityDeltaTime { get; private set; }
        public static float timeScale { get; private set; }
        [LuaNameSpace]
        public static void SetBias(double t)
        {
            bias = t;
        }
        
        [BlackList]
        public static long timeStamp
        {
            // Milliseconds from the local clock, computed on each read rather than taken from the
            // snapshot.
            get { return (long)(DateTime.Now - zero).TotalMilliseconds; }
        }

        /// <summary>
        /// Takes milliseconds since 1970, unlike Stamp, which returns seconds.
        /// </summary>
        public static DateTime FromStamp(this long stamp)
        {
            return zero + new TimeSpan(stamp*TimeSpan.TicksPerMillisecond);
        }

        public static float delta { get; private set; }
        public static float localDelta { get; private set; }
        [BlackList]
        public static void Update()
        {
            var temp = local_now;
            // The first call measures from zero, so on that frame localDelta and delta hold the
            // full time since 1970.
            local_now = get_system_time();
            localDelta = (float)(local_now - temp);
            temp = server_now;
            // Server time is local UTC time shifted by bias seconds; for example, a bias of 2.5
            // puts it 2.5 s ahead.
            server_now = local_now + bias;
            server_timestamp = (long) (server_now*1000);

            delta = (float)(server_now - temp);

            unityTime = Time.time;
            unityUnScaleTime = Time.unscaledTime;
            unityDeltaTime = Time.deltaTime;
            timeScale = Time.timeScale;
        }
        [BlackList]
        public static double GetTime()
        {
            return server_now;
        }
        [BlackList]
        public static double GetLocalTime()
        {
            return local_now;
        }
        static long server_timestamp;
        [BlackList]
        public static long GetTimeStamp()
        {
            return server_timestamp;
        }
    }
}
