/*
 * Keeps one shared list of tween updatables and advances it once per ticker call. The static
 * constructor creates the lock object and the list, and registers a single instance with
 * TickerCenter, so the first use of the class starts the ticking. Add, Remove and Tick all lock
 * the same object, so list changes never overlap a pass. Tick records delta and currentTime before
 * running the list, so tweens reading them during the pass see this frame's values.
 */
using System.Collections.Generic;
using pure.ticker;

namespace pure.utils.tween
{
    public class TweenManager : ITicker
    {
        static readonly object m_root;
        static readonly Heap m_heap;

        internal static float delta { get; private set; }
        internal static double currentTime { get; private set; }

        private static double prev = 0;

        static TweenManager()
        {
            m_root = new object();
            m_heap = new Heap();
            TickerCenter.Add(new TweenManager());
        }


        public static void Add(ITweenUpdatable tween)
        {
            lock (m_root)
            {
                m_heap.Add(tween);
            }
        }

        public static void Remove(ITweenUpdatable tween)
        {
            lock (m_root)
            {
                m_heap.Remove(tween);
            }
        }

        public void Tick(double time)
        {
            // On the first tick prev is still 0, so it is set to the current time and the first
            // delta is 0 rather than the whole clock value; for example, a first tick at time 5.0
            // gives delta 0.
            if (prev <= 0) prev = time;
            if (currentTime <= 0) currentTime = time;
            delta = (float)(time - prev);
            currentTime = time;
            prev = time;
            lock (m_root)
            {
                m_heap.Execute(time);
            }
        }

        class Heap : UpdateList<ITweenUpdatable, double>
        {
            protected override void OnExecute(IList<ITweenUpdatable> queue, double now)
            {
                for (int i = 0, max = queue.Count; i < max; i++)
                {
                    // Stops the pass early if the list is disposed or being cleared while tweens
                    // are updating.
                    if (this.disposed || this.clearing) break;

                    if (queue[i] != null)
                        queue[i].Update();
                }
            }
        }
    }
}
