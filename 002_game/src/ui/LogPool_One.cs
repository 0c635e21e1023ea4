/*
 * Shows queued units one at a time. Add enqueues and ticks at once. Each tick advances the current
 * unit; once it has finished and the interval has passed since it ended, the next unit is dequeued
 * and started.
 */
using pure.ticker;

namespace game.ui
{
    public class LogPool_One : LogPool
    {
        private LogUnit _current;

        public LogPool_One(int key, UnityEngine.RectTransform root,
            float interval, int max)
            : base(key, root, interval, max)
        {

        }

        public override void Add(LogUnit u)
        {
            units.Enqueue(u);
            OnTick(SystemTime.GetTime());
        }

        /// <summary>
        /// prevtime records when the last unit ended, so the interval is a gap between units. Start
        /// only builds the unit's enumerator, and its first step runs on the next tick.
        /// </summary>
        internal override void OnTick(double now)
        {
            if (_current != null)
            {
                if (!_current.MoveNext())
                {
                    _current = null;
                    prevtime = now;
                }
            }

            if (_current == null
            && now - prevtime >= interval)
            {
                if (units.Count > 0)
                {
                    _current = units.Dequeue();
                    _current.Start();
                }
            }
        }

        internal override void Clear()
        {
            units.Clear();
            if (_current != null)
            {
                _current.Stop();
                _current = null;
            }
            // Resetting to 0 lets the next added unit start straight away.
            prevtime = 0;
        }
    }
}
