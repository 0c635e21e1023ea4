/*
 * Pushes client events from C# into the Lua module bridge_notify: operations, transform updates,
 * animations, tasks, start and entity clicks. On first use, ensure_manager binds the six notify
 * functions from that table and caches them. on_lua_clean, hooked to CompatibleTools.onLuaCleanUp,
 * clears inited so the functions are bound again on the next call. Each Notify method passes its
 * arguments straight through and logs an error instead of throwing when its function is unbound.
 */
using System;
using System.Collections.Generic;
using game.ai.client;
using game.ai.entity;
using pure.lua;
using UnityEngine;
using XLua;
namespace game.lua {
    public static class BridgeNotify {
        private static bool inited;

        static BridgeNotify() {
            // Removing before adding keeps on_lua_clean attached at most once.
            entry.compatible.CompatibleTools.onLuaCleanUp -= on_lua_clean;
            entry.compatible.CompatibleTools.onLuaCleanUp += on_lua_clean;
        }

        private static void on_lua_clean() {
            inited = false;
        }

        private static LuaFunction notify_transform;
        private static LuaFunction notify_animator;
        private static LuaFunction notify_task;
        private static LuaFunction notify_operation;
        private static LuaFunction notify_start;
        private static LuaFunction notify_clickentity;

        private static void ensure_manager() {
            if (inited) return;
            inited = true;
            LuaTable tb;
            // A missing bridge_notify table throws, while a missing function inside it only shows
            // up later as the matching logged error.
            if (!LuaManager.TryGet("bridge_notify", out tb)) {
                throw new Exception("[bridge_notify.lua] lost");
            }
            tb.Get("notify_transform", out notify_transform);
            tb.Get("notify_animator", out notify_animator);
            tb.Get("notify_operation", out notify_operation);
            tb.Get("notify_task", out notify_task);
            tb.Get("notify_start", out notify_start);
            tb.Get("notify_clickentity", out notify_clickentity);
        }

        public static void NotifyOperation(List<ai.entity.OperationVO> list) {
            ensure_manager();
            if (notify_operation != null) {
                notify_operation.Action(list);
            } else {
                Debug.LogError("notify_operation is nil");
            }
        }

        public static void NotifyTransform(Vector3 pos, float orient, long frame) {
            ensure_manager();
            if (notify_transform != null) {
                notify_transform.Action(pos, orient, frame);
            } else {
                Debug.LogError("notify_transform is nil");
            }
        }

        /// <summary>
        /// frame is written into the caller's vo before the nil check, so the object is changed
        /// even when nothing is sent.
        /// </summary>
        public static void NotifyAnmiator(Action_Animation vo, long frame) {
            ensure_manager();
            vo.frame = frame;
            if (notify_animator != null) {
                notify_animator.Action(vo);
            } else {
                Debug.LogError("notify_animator is nil");
            }
        }

        public static void NotifyTask(int task) {
            ensure_manager();
            if (notify_task != null) {
                notify_task.Action(task);
            } else {
                Debug.LogError("notify_task is nil");
            }
        }

        public static void NotifyStart() {
            ensure_manager();
            if (notify_start != null) {
                notify_start.Action();
            } else {
                Debug.LogError("notify_start is nil");
            }
        }

        public static void NotifyClickEntity(long[] ids, Vector2 pos) {
            ensure_manager();
            // Unlike the other methods this returns early, but the effect is the same: after
            // logging, the ids and position are dropped.
            if (notify_clickentity == null) {
                Debug.LogError("notify_click_entity is nil");
                return;
            }
            notify_clickentity.Action(ids, pos);
        }
    }
}
