/*
 * Groups tutorial arrows by node groupId and runs each group as an ordered sequence. A static
 * dictionary holds one queue per group. Add creates the queue on demand and appends one FocusArrow
 * per distinct node guid. UpdateNow ticks every queue, and each queue advances only up to its
 * first unfinished arrow, stepping back through earlier arrows when one fails. RemoveGroup and
 * Clear dispose queues, which stops their arrows and returns the list to its pool.
 */
using System;
using System.Collections.Generic;
using pure.ticker;
using pure.utils.memory;
using pure.lua;
using game.lua;
using XLua;

namespace game.tutor
{
    [LuaCallCSharp]
    [LuaNameSpace]
    public class ArrowQueue : IDisposable
    {
        private static readonly Dictionary<long, ArrowQueue> m_queue = new Dictionary<long, ArrowQueue>();
        internal long nodeId { get; private set; }
        private List<FocusArrow> _list = ListPool<FocusArrow>.Get();

        internal ArrowQueue(long id)
        {
            nodeId = id;
        }

        private void insert(ITutorNode node)
        {
            var guid = node.guid;
            // A node whose guid is already queued is ignored, so adding it twice creates no second
            // arrow.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].guid == guid)
                    return;
            }
            var arrow = new FocusArrow(node);
            _list.Add(arrow);
        }

        private void update(double now)
        {
            int reverse = -1;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                item.Update(now);
                // The first arrow still loading, waiting or running ends the pass, so later arrows
                // are not updated until it succeeds.
                if (item.status == FocusArrow.Status.Running ||
                    item.status == FocusArrow.Status.Loading ||
                    item.status == FocusArrow.Status.Wait)
                {
                    return;
                }
                if (item.status == FocusArrow.Status.Failure)
                {
                    reverse = i;
                    break;
                }
            }

            if (reverse == -1) return;

            // Walks back from the failed arrow, undoing each one until an Undo leaves an arrow
            // Running; undone arrows whose target is not active go to Wait. For example, with
            // arrows 0 and 1 done and arrow 2 failing, arrow 2 is undone first, and if its target
            // is still shown the walk stops there.
            for (int i = reverse; i >= 0; --i)
            {
                var item = _list[i];
                item.Undo();
                if (item.status == FocusArrow.Status.Running)
                {
                    return;
                }
            }
        }

        [LuaNameSpace]
        public static void Add(ITutorNode node)
        {
            var guid = node.groupId;
            ArrowQueue item;
            if (!m_queue.TryGetValue(guid, out item))
            {
                item = new ArrowQueue(guid);
                m_queue.Add(guid, item);
            }
            item.insert(node);
        }

        [LuaNameSpace]
        public static void RemoveGroup(long node)
        {
            ArrowQueue item;
            if (m_queue.TryGetValue(node, out item))
            {
                item.Dispose();
                m_queue.Remove(node);
            }
        }

        [BlackList]
        internal static void Clear()
        {
            foreach (var item in m_queue)
            {
                item.Value.Dispose();
            }
            m_queue.Clear();
        }

        private void do_dispose()
        {
            // Disposal runs once, whether it is reached through Dispose or the finalizer.
            if(_disposed)
                return;
            _disposed = true;
            if (_list != null)
            {
                foreach (var item in _list)
                {
                    item.Stop();                    
                }
                ListPool<FocusArrow>.Release(_list);
                _list = null;
            }
        }

        ~ArrowQueue()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        [BlackList]
        internal static void UpdateNow(double now)
        {
            foreach (var item in m_queue)
            {
                item.Value.update(now);
            }
        }
    }
}
