/*
 * Keeps timed slow-down requests and applies the smallest active one to Unity's time scale. Each
 * entry lasts until its duetime, measured in SystemTime server seconds. Update drops expired
 * entries and sets Time.timeScale to the smallest remaining scalar, capped at 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace pure.ticker
{
    public struct TimeScalar
    {
        private static List<TimeScalar> s_timescalar = new List<TimeScalar>();
        public float scalar;
        public double duetime;

        public static void Add(TimeScalar scalar)
        {
            s_timescalar.Add(scalar);
            Update(SystemTime.GetTime());
        }

        public static void Update(double now)
        {
            // Starting at 1 means scalars above 1 are ignored and the scale returns to 1 once all
            // entries expire; for example, active values of 0.5 and 0.2 give 0.2.
            var min = 1f;

            for (var i = s_timescalar.Count - 1; i >= 0; --i)
            {
                var timescalar = s_timescalar[i];

                if (now >= timescalar.duetime)
                {
                    s_timescalar.RemoveAt(i);
                }
                else
                {
                    if (timescalar.scalar < min)
                    {
                        min = timescalar.scalar;
                    }
                }
            }

            // Changes smaller than 0.01 are not applied.
            if (Mathf.Abs(Time.timeScale - min) > 0.01)
            {
                Time.timeScale = min;
                timeScale = min;
            }
        }

        public static float timeScale { get; private set; } = 1f;
    }
}
