/*
 * Shows several units at once. It starts at most one queued unit per interval and steps every
 * running unit each tick until that unit reports it is done.
 */
using System.Collections.Generic;
using pure.ticker;

namespace game.ui
{
    public class LogPool_Time : LogPool
    {
        private readonly List<LogUnit> _running = new List<LogUnit>();

        public LogPool_Time(int key, UnityEngine.RectTransform root,
            float interval, int max)
            : base(key, root, interval, max)
        {
        }

        public override void Add(LogUnit u)
        {
            // A unit that matches one still waiting in the queue is dropped; units already running
            // are not compared.
            foreach (var t in units)
            {
                if (t.SameTo(u)) return;
            }
            units.Enqueue(u);
            OnTick(SystemTime.GetTime());
        }

        internal override void OnTick(double now)
        {
            if (units.Count == 0
                && _running.Count == 0) return;

            // The comparison is strict. With interval 0.5 and prevtime 10.0, a tick at 10.5 waits,
            // while a tick at 10.6 starts the next unit and moves prevtime to 10.6.
            if (now - prevtime > interval)
			{
				prevtime = now;
                if (units.Count > 0)
                {
                    var k = units.Dequeue();
                    _running.Add(k);

                    k.Start();
                }
            }

            // Iterates backwards so RemoveAt does not shift items not yet visited. A unit started
            // just above gets its first step in this same pass.
            for (var i = _running.Count - 1; i >= 0; i--)
            {
                var m = _running[i];
                if (!m.MoveNext())
                {
                    _running.RemoveAt(i);
                }
            }
        }

        internal override void Clear()
        {
            units.Clear();
            prevtime = 0;
            // Each running unit is stopped so it can hide or return what it shows.
            for (var i = _running.Count - 1; i >= 0; i--)
            {
                _running[i].Stop();
            }
            _running.Clear();
        }
    }
}
