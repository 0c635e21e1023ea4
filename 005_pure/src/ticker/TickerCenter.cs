/*
 * Root of the tick system. The static constructor attaches a ticker MonoBehaviour to a long-lived
 * object. Its Unity Update refreshes SystemTime and then ticks every registered ITicker with the
 * server time.
 */
using UnityEngine;
using pure.utils.memory;

namespace pure.ticker
{
    public static class TickerCenter
    {
        internal static void Add(ITicker t)
        {
            heap.Add(t);
        }

        private static readonly ticker m_updator;

        private static TickerHeap heap;

        static TickerCenter()
        {
            heap = new TickerHeap();
            if (!m_updator)
            {
                m_updator = GameObjectUtils.longLiveObject.AddComponent<ticker>();
            }
        }

        class ticker : MonoBehaviour
        {
            void Update()
            {
                tick();
            }
        }

        /// <summary>
        /// SystemTime must update first so that the tickers receive this frame's time.
        /// </summary>
        static void tick()
        {
            SystemTime.Update();
            heap.Execute(SystemTime.GetTime());
        }
    }
}
