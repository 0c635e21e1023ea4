/*
 * Double-buffered message queue. Notify puts messages into collected through AddEvent, and Tick
 * moves them into events, the buffer that readers see. A message becomes readable only after the
 * next Tick and stays readable until the Tick after that. The EntityManager clear callback empties
 * both buffers.
 */
using System;
using System.Collections.Generic;
using game.manager;
using pure.database.structure;

namespace game.ai.personality.message {
    public static class MessageManager {
        private static SimpleList<MessageEvent> collected = new SimpleList<MessageEvent>();
        private static SimpleList<MessageEvent> events    = new SimpleList<MessageEvent>();

        static MessageManager() {
            // Removing before adding keeps exactly one Clear registration.
            EntityManager.ClearCallback -= Clear;
            EntityManager.ClearCallback += Clear;
        }

        public static void AddEvent(MessageEvent evt) { collected.Add(evt); }

        /// <summary>
        /// Appends the messages of type T from events, then from extra, skipping any already in the
        /// target. For example, a message found in both buffers is added once, in its events
        /// position.
        /// </summary>
        public static void ToList<T>(ICollection<T> to, IList<MessageEvent> extra) where T : MessageEvent {
            add_to_collection(to, events);
            add_to_collection(to, extra);
        }

        private static void add_to_collection<T>(ICollection<T> to, IList<MessageEvent> source) where T : MessageEvent {
            if (source == null) return;
            for (int i = 0; i < source.Count; i++) {
                T msg = source[i] as T;
                if (msg != null && !to.Contains(msg)) {
                    to.Add(msg);
                }
            }
        }

        /// <summary>
        /// Returns the first match in events, otherwise the first in extra, otherwise null.
        /// </summary>
        public static T SelectOne<T>(IMessageFilter<T> predict, IList<MessageEvent> extra = null) where T : MessageEvent {
            T result;
            if (select_one(predict, events, out result)) {
                return result;
            }
            return select_one(predict, extra, out result) ? result : null;
        }

        private static bool select_one<T>(IMessageFilter<T> compare, IList<MessageEvent> source,
                                          out T msg) where T : MessageEvent {
            msg = null;
            if (source == null) return false;
            for (int i = 0; i < source.Count; i++) {
                T inst = source[i] as T;
                if (inst != null && compare.Check(inst)) {
                    msg = inst;
                    return true;
                }
            }
            return false;
        }

        public static void PushAllTo(ICollection<MessageEvent> to) {
            for (int i = 0; i < events.Count; i++) {
                MessageEvent msg = events[i];
                if (!to.Contains(msg)) {
                    to.Add(msg);
                }
            }
        }

        /// <summary>
        /// Unlike the other overload, this adds every event without checking whether it is already
        /// present.
        /// </summary>
        public static void PushAllTo(SimpleList<MessageEvent> to) {
            to.AddRange(events);
        }

        /// <summary>
        /// Events from the previous tick are dropped, this round's messages become readable, and
        /// collected is emptied for the next round.
        /// </summary>
        public static void Tick() {
            events.Clear();
            events.AddRange(collected);
            collected.Clear();
        }

        private static void Clear() {
            collected.Clear();
            events.Clear();
        }
    }
}
