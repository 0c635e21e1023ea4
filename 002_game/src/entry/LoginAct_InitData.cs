/*
 * Runs the Lua DataInitor.init on a worker thread while the login bar shows looping progress. The
 * step finishes once the thread ends.
 */
using System.Collections;

using pure.behavior;
using pure.lua;
using pure.stateMachine.machine;
using pure.utils.task;

using UnityEngine;

namespace game.entry {
	public sealed class LoginAct_InitData : CpxLoginProcess {
        public float duration;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            GetContext<RpxProgress>(input).Start(process(input));
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return GetContext<RpxProgress>(input).MoveNext();
        }
        private IEnumerator process(CpxInput input) {
            // Lua ticking stays paused and the bar stays held for the whole wait. Both are
            // released when the coroutine ends or is disposed.
            using (new LuaTickerPause())
            using (LoginBar_Lua bar = GetBar(input.GetEntity<GameEntity>())) { 
                bar.SetProgress(0f, duration);

                bool done = false;
                // done is written by the worker thread and read by this coroutine once per frame.
                ThreadSystem.Run(()=> {
                    try {
                        run();
                    } finally {
                        done = true;
                    }
                });

                var start = Time.unscaledTime;
                while (!done) {
                    var now = Time.unscaledTime;
                    // The bar wraps every duration seconds. With duration 2 and 5 seconds elapsed,
                    // Repeat gives 1, so the bar shows 1 of 2.
                    var pass = Mathf.Repeat(now - start, duration);
                    bar.SetProgress(pass, duration);
                    yield return null;
                }
            }
        }

        private static void run() {
            var ret = pure.lua.LuaManager.Require<XLua.LuaTable>("DataInitor");
            if (ret==null) {
                // Throwing here still sets done, so the progress loop above ends; dataReady stays false.
                throw new System.Exception("DataInitor.lua lost");
            }
            XLua.LuaFunction ldInit;
            if (!ret.TryGet<string, XLua.LuaFunction>("init", out ldInit)) {
                throw new System.Exception("DataInitor.init lost");
            }
            ldInit.Action();
            // The ready flag is set only after init has returned, and before the table is
            // disposed.
            pure.runtime.DataManager.dataReady = true;
            ret.Dispose();
        }
    }
}
