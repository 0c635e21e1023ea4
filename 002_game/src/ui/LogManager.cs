/*
 * Routes log messages and panel pop-ups, from Lua or C#, into numbered display pools. A pool is
 * looked up by id. When none exists and the UI root is present, Log creates a timed pool and Panel
 * creates a one-at-a-time pool on that root, so pools appear on first use. Each request becomes a
 * log unit that is handed to the pool's Add. Tick pushes the current time into every pool so
 * queued units start and advance. The entity manager's clear event stops the units of all pools.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

using game.mediator;
using game.manager;

using pure.lua;

namespace game.ui
{
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class LogManager
    {
        private const string DEFAULT_SKIN = "LogItem_Normal_0";
        private const string ERROR_SKIN = "LogItem_Error_0";

        /// <summary>
        /// Log and Panel both check this flag. While it is false they return at once and the
        /// request is dropped, not queued. BlackList keeps the field out of the Lua binding, so Lua
        /// uses SetReady and GetReady instead.
        /// </summary>
        [BlackList]
        static public bool ready = true;

        static LogManager()
        {
            // Removing before adding leaves a single subscription of Clear, whether or not one was
            // already there.
            EntityManager.ClearCallback -= Clear;
            EntityManager.ClearCallback += Clear;
        }


        /// <summary>
        /// Pools are kept in registration order. Ids are unique: RegisterPool enforces this, and
        /// get_pool relies on it by returning the first match.
        /// </summary>
        private static readonly List<LogPool> pools = new List<LogPool>();

        [BlackList]
        static public void RegisterPool(LogPool pool)
        {
            // A linear scan; a second pool with an id already present throws instead of replacing
            // the first.
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].id == pool.id)
                {
                    throw new System.Exception(string.Format("pool {0} already exsit ", pool.id));
                }
            }
            pools.Add(pool);
        }

        public static void ClearPool()
        {
            // This only forgets the pools; unlike Clear, it does not stop the units they are
            // running.
            pools.Clear();
        }

        private static LogPool get_pool(int id)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].id == id) return pools[i];
            }
            return null;
        }

        [BlackList]
        static public void Tick(double now)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].OnTick(now);
            }
        }

        [BlackList]
        static public void Clear()
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].Clear();
            }
        }

        [LuaNameSpace]
        static public void SetReady(bool val)
        {
            ready = val;
        }

        [LuaNameSpace]
        static public bool GetReady()
        {
            return ready;
        }

        [LuaNameSpace]
        static public float GetFps()
        {
            return pure.ticker.GameTicker.averageFps;
        }

        [LuaNameSpace]
        static public void Warn(string content, object obj)
        {
            Debug.LogWarning($"Log Warning: {content}, ref = {obj}");
        }

        [LuaNameSpace]
        static public void Error(string content, object obj)
        {
            // Errors always go to pool 0 with the error skin, so they share one queue with other
            // pool-0 logs.
            Log(0, content, ERROR_SKIN, obj);
        }

        [LuaNameSpace]
        static public void Log(int pool, string content, string prefab, object reference)
        {
            if (!ready) return;

            var k = get_pool(pool);
            if (k == null)
            {
                // login没开始
                if (!CanvasManager.uiRoot)
                {
                    debug_print(content, pool);
                    return;
                }
                // The pool created here sits on the UI root, starts a queued log at most once
                // every 0.5 s, and has a queue capacity of 30.
                k = new LogPool_Time(pool,
                    CanvasManager.uiRoot, 0.5f, 30);
                RegisterPool(k);
            }

            // A null or empty prefab falls back to the normal skin.
            if (string.IsNullOrEmpty(prefab))
            {
                prefab = DEFAULT_SKIN;
            }

            var u = new Log_Word()
            {
                content = content,
                reference = reference,
                pool = k,
                prefab = prefab,
            };
            k.Add(u);
        }

        [LuaNameSpace]
        static public void Panel(int pool, string panel, object reference)
        {
            if (!ready) return;

            var k = get_pool(pool);
            if (k == null)
            {
                // login没开始
                if (!CanvasManager.uiRoot)
                {
                    return;
                }

                // Interval 0 lets the next panel open on the same tick that the previous one
                // closes.
                k = new LogPool_One(pool,
                    CanvasManager.uiRoot, 0f, 30);
                RegisterPool(k);
            }

            var u = new Log_Panel(panel, reference)
            {
                pool = k,
            };
            k.Add(u);
        }

        [LuaNameSpace]
        static public void RemovePanel(int pool, string panel, object reference)
        {
            var k = get_pool(pool);
            // An unknown pool id is ignored.
            if (k != null)
            {
                k.RemovePanel(panel, reference);
            }
        }

        static private void debug_print(string content, int pool)
        {
        }
    }
}
