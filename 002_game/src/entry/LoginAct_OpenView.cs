/*
 * Opens a login view: it finds the Lua table named by the base name of luaFile, loads the prefab,
 * instantiates it and shows it as a SimpleView bound to that table. OnStart creates the loading
 * coroutine, and OnUpdate advances it once per call, completing the step when it ends.
 */
using System.Collections;
using System.IO;

using game.mediator;

using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.stateMachine.machine;

using UnityEngine;

using XLua;

namespace game.entry {
    public class LoginAct_OpenView : CpxLoginAction {

        /// <summary>
        /// Per-input state: the loading coroutine and the Lua table found in OnStart.
        /// </summary>
        class Context : RpxContext {
            public IEnumerator process;
            public LuaTable lua;
        }

        public string luaFile;
        public string prefab;

		protected override void OnStart(CpxInput input, CpxOutput output) {
			Context ctx = this.GetContext<Context>(input);
			ctx.status = CompStatus.RUNING;

			// The step completes at once when the file or table is missing, because there is
			// no view to open.
			if (string.IsNullOrEmpty(luaFile)) {
				ctx.status = CompStatus.COMPLETE;
				return;
			}
			string name = Path.GetFileNameWithoutExtension(luaFile);
			if (!LuaManager.TryGet(name, out ctx.lua)) {
				ctx.status = CompStatus.COMPLETE;
				return;
			}
			ctx.process = open_view(ctx, this.prefab);
		}

		private static IEnumerator open_view(Context ctx, string prefab) {
			PrefabLoader l = new PrefabLoader();
			// The prefab is loaded with KeepForever life, and the loader's iterator is stepped one
			// frame at a time.
			var iter = l.Load(prefab, AssetLife.KeepForever);
			while (iter.MoveNext())
				yield return null;
			// If the prefab fails to load, no view is created and the step still completes.
			if (!l.prefab) {
				yield break;
			}
			GameObject obj = Object.Instantiate(l.prefab);
			SimpleView view = new SimpleView {
				go = obj,
				table = ctx.lua
			};
			view.Show();
		}
		protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
			var ctx = GetContext<Context>(input);
			// When OnStart completed early there is no coroutine, and the stored status is
			// returned as it is.
			if (ctx.process!=null && !ctx.process.MoveNext()) {
				ctx.process = null;

				ctx.status = CompStatus.COMPLETE;
			}
			return ctx.status.Get();
		}
	}
}
