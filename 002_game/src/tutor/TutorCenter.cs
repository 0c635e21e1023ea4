/*
 * Central registry for the tutorial. It maps tutor keys to the TutorRegister components that sign
 * up in their Start, and runs listener callbacks whenever a new register is accepted. It forwards
 * each tick to ArrowQueue, and clears the arrow queues when EntityManager's clear callback fires
 * on leaving a scene. Lua reaches it through the LuaNameSpace members, while the BlackList
 * overloads are kept from Lua.
 */
using System.Collections.Generic;
using game.manager;
using pure.lua;
using XLua;
using System;
using pure.ticker;

namespace game.tutor
{
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class TutorCenter
    {
        private static Dictionary<string, TutorRegister> m_cache = new Dictionary<string, TutorRegister>();

        private static EventQueue m_events = new EventQueue();


        private class EventEntry
        {
            internal object body;
            internal Action<object> method;
        }

        private class Comparer : IEqualityComparer<EventEntry>
        {
            public bool Equals(EventEntry x, EventEntry y) {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;
                // Two entries match when they hold the same body reference and equal delegates.
                return x.body == y.body && x.method == y.method;
            }
            /// <summary>
            /// Hashes by body alone, so entries for one body with different methods share a bucket
            /// and are told apart by Equals.
            /// </summary>
            public int GetHashCode(EventEntry obj) { return obj.body.GetHashCode(); }
        }

        private class EventQueue : UpdateList<EventEntry, double>
        {
            internal EventQueue()
            {
                equalitor = new Comparer();
            }
            protected override void OnExecute(IList<EventEntry> queue, double now)
            {                
                for(int i = 0, n = queue.Count;i < n;i++)
                {
                    // Stops as soon as the queue reports itself disposed, and skips null slots.
                    if (disposed) return;
                    if (queue[i] == null)
                        continue;
                    queue[i].method(queue[i].body);
                }
            }
        }

        static TutorCenter()
        {
            // Removing the handler before adding it keeps it from being attached twice.
            EntityManager.ClearCallback -= on_leave_scene;

            EntityManager.ClearCallback += on_leave_scene;
        }

        private static void on_leave_scene()
        {
            ArrowQueue.Clear();
        }

        [BlackList]
        public static void AddListener(object body, Action<object> method)
        {
            var e = new EventEntry { body = body, method = method };
            // A listener with the same body and method is added only once.
            if (!m_events.Contains(e))
            {
                m_events.Add(e);
            }
        }

        [LuaNameSpace]
        public static void AddListener(object body, LuaFunction call)
        {
            AddListener(body, call.Cast<Action<object>>());
        }

        [BlackList]
        public static void RemoveListener(object body, Action<object> method)
        {
            EventEntry e = new EventEntry { body = body, method = method };
            // Removal looks up the stored entry through the comparer, since the new entry is a
            // different object.
            EventEntry orign = m_events.Find(e);
            if (orign != null) m_events.Remove(orign);
        }

        [LuaNameSpace]
        public static void RemoveListener(object body, LuaFunction call)
        {
            RemoveListener(body, call.Cast<Action<object>>());
        }


        private static void invoke_events()
        {
            // The argument 0 is passed as now; listeners receive only their body.
            m_events.Execute(0);
        }

        [LuaNameSpace]
        public static void Register(string key, TutorRegister comp)
        {
            // The first live register for a key wins; later ones with the same key are ignored and
            // fire no events, unless the cached one has been destroyed.
            TutorRegister old;
            if (!m_cache.TryGetValue(key, out old) || old == null)
            {
                m_cache[key] = comp;
                invoke_events();
            }          
        }

        [LuaNameSpace]
        public static bool TryGet(string key, out TutorRegister comp)
        {
            // Returns the entry as cached, which can be a destroyed register until a new one for
            // the key is accepted.
            return m_cache.TryGetValue(key, out comp);
        }


        [BlackList]
        public static void Tick(double now)
        {
            ArrowQueue.UpdateNow(now);
        }

    }
}
