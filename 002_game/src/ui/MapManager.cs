/*
 * Static registry, exposed to Lua, of scene objects that appear on the map. Add and Remove
 * maintain entityList and notify one multicast listener with the object and an Action code, and
 * EntityManager's clear callback empties the set and sends Clear with a null object. GetEntities
 * filters the set by entity type and by each object's map generator visibility around the followed
 * target, then returns the ids.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using game.ai.entity;
using pure.utils.memory;
using pure.lua;
using XLua;

namespace game.ui {
    [LuaNameSpace]
    [LuaCallCSharp]
    public static class MapManager {

        public enum Action {
            Add,
            Remove,
            Clear,
         }
        [CSharpCallLua]
        public delegate void OnEntityChanged(ISceneObject en,int act);

        private static OnEntityChanged onListChanged;

        public static readonly HashSet<ISceneObject>    entityList = new HashSet<ISceneObject>();

        static MapManager() {
            // Removing before adding keeps the handler registered only once, even if this runs
            // again.
            game.manager.EntityManager.ClearCallback -= clear;
            game.manager.EntityManager.ClearCallback += clear;
        }

        [BlackList]
        public static void Add(ISceneObject entity) {
            if (entity == null) return;
            // Null or already-present objects are ignored and trigger no notification.
            if (!entityList.Contains(entity)) {
                entityList.Add(entity);
                invoke(entity,(int)Action.Add);
            }
        }

        [BlackList]
        public static void Remove(ISceneObject entity) {
            if (entityList.Contains(entity)) {
                entityList.Remove(entity);
                invoke(entity,(int)Action.Remove);
            }
        }

        [BlackList]
        public static void AddListener(OnEntityChanged action) {
            // Remove-then-add keeps each listener subscribed at most once.
            onListChanged -= action;
            onListChanged += action;
        }

        [BlackList]
        public static void RemoveListener(OnEntityChanged action) {
            onListChanged -= action;
        }

        private static void clear() {
            entityList.Clear();
            invoke(null,(int)Action.Clear);
        }

        private static void invoke(ISceneObject en,int add) {
           onListChanged?.Invoke(en, add);
        }

        [LuaNameSpace]
        public static long[] GetEntities(int t, int size) {
            return GetEntities((EntityType)t, (MapSize) size);
        }

        /// <summary>
        /// Returns the shared empty buffer when there is no followed target or no match; objects
        /// without a map generator are skipped.
        /// </summary>
        public static  long[] GetEntities(EntityType t, MapSize size) {
            var player = manager.SceneCenter.followTarget;
            if (player == null) {
                return ZeroBuffer<long>.Buffer;
            }

            using (RecycleListVO<long>.Make(out var bts)) {
                foreach (var en in entityList) {
                    if (en.entityType != t) continue;
                    var generator = en.mapGenerator;
                    if (generator == null || !generator.Visible(en, size,player.position )) {
                        continue;
                    }

                    bts.list.Add(en.id);
                }

                return bts.list.Count > 0 ? bts.list.ToArray() : ZeroBuffer<long>.Buffer;
            }
        }
    }
}
