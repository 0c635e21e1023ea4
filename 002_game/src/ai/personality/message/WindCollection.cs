/*
 * Keeps the registered wind sources and, before each EntityManager update, sums their wind vectors
 * into wind. For example, units blowing (1,0) and (0,2) give (1,2), and no units give zero. The
 * list is emptied by the entity clear callback.
 */
using System.Collections.Generic;
using game.manager;
using UnityEngine;

namespace game.ai.personality.message {
    public static class WindCollection {
        private static List<IWindUnit> s_units = new List<IWindUnit>();

        static WindCollection() {
            EntityManager.ClearCallback -= s_units.Clear;
            EntityManager.ClearCallback += s_units.Clear;
            EntityManager.onBeforeUpdate -= tick;
            EntityManager.onBeforeUpdate += tick;
        }

        public static void Add(IWindUnit unit) { s_units.Add(unit); }

        /// <summary>
        /// List.Remove takes out only the first occurrence if a unit was added twice.
        /// </summary>
        public static void Remove(IWindUnit unit) { s_units.Remove(unit); }

        public static bool Empty() { return s_units.Count == 0; }

        public static Vector2 wind { get; private set; }

        private static void tick() {
            var cur = Vector2.zero;
            for (int i = 0; i < s_units.Count; i++) {
                cur += s_units[i].wind;
            }
            wind = cur;
        }
    }
}
