/*
 * Runs the Lua data initialiser on a worker thread while a kept progress bar is animated and the
 * Lua ticker is paused; both are released by the using blocks once the work finishes.
 */
using System;
using System.Collections;
using pure;
using pure.lua;
using pure.runtime;
using UnityEngine;
using XLua;

namespace game.entry.prepare
{
    class LoginNode_InitData : GameTask
    {
        const string initor = "DataInitor";

        internal float duration = 5;
        internal string sub = "sub_0";
        internal string lua = "Bar_InitData";

        internal override IEnumerator Start()
        {
            using (new LuaTickerPause())
            using (var bar = entity.GetLuaBar(sub, lua).SetKeep(true))
            {
                bar.SetProgress(0, duration);

                // If run throws, the task reports the error and isDone is still set so the wait loop below ends.
                pure.utils.task.ThreadSystem.Run(() =>
                {
                    try
                    {
                        run();
                    }
                    catch (Exception e)
                    {
                        errmsg = e.Message;
                        error = true;
                    }
                    finally
                    {
                        isDone = true;
                    }
                });

                var start = Time.unscaledTime;
                while (!isDone)
                {
                    var now = Time.unscaledTime;
                    // The bar wraps instead of stopping, since the real length of the work is
                    // unknown: with duration 5 and 7 seconds passed it shows 2 of 5.
                    var pass = Mathf.Repeat(now - start, duration);
                    bar.SetProgress(pass, duration);
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Requires DataInitor, calls its init function, and only after that returns sets
        /// DataManager.dataReady and disposes the table; a missing table or init function throws,
        /// and Start records the message.
        /// </summary>
        static void run()
        {
            var lt = LuaManager.Require<LuaTable>(initor);
            if (lt == null) throw new Exception("DataInitor.lua lost");

            if (!lt.TryGet("init", out LuaFunction func)) throw new Exception("DataInitor.init lost");
            func.Action();

            DataManager.dataReady = true;
            lt.Dispose();
        }
    }
}
