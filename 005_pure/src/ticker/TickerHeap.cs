/*
 * An update list that ticks each registered ITicker with a time value, optionally throttled to
 * fixed intervals.
 */
using System.Collections.Generic;

namespace pure.ticker
{
    public class TickerHeap : UpdateList<ITicker, double>
    {
        public bool pause { get; set; }
        private readonly float _interval;
        private double _lastTime = -1;

        public TickerHeap()
        {
            _interval = 0;
        }

        public TickerHeap(float interval)
        {
            _interval = interval;
        }

        /// <summary>
        /// With an interval, time snaps to whole intervals. For example, interval 0.1 with last
        /// 10.0 and now 10.25 gives 2 intervals: tickers receive 10.2 and the 0.05 s remainder
        /// carries over.
        /// </summary>
        protected override void OnExecute(IList<ITicker> queue, double now)
        {
            if (_interval > 0)
            {
                if (_lastTime < 0)
                {
                    _lastTime = now;
                }

                var delta = now - _lastTime;

                var c = (int) (delta/_interval);
                if (c < 1)
                {
                    return;
                }

                now = _lastTime + _interval*c;
                _lastTime = now;
            }

            // The count is read once, so tickers added during a pass wait for the next one. Null
            // slots are entries removed mid-pass. Pausing, disposing or clearing ends the pass
            // early.
            for (int i = 0, imax = queue.Count; i < imax; i++)
            {
                if (pause)
                {
                    break;
                }
                if (disposed)
                {
                    break;
                }

                if (clearing)
                {
                    break;
                }

                if (queue[i] != null)
                {
                    queue[i].Tick(now);
                }
            }
        }
    }
}
