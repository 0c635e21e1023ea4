/*
 * A login step that looks up a loaded Lua table by the base name of luaFile and calls its function
 * named luaFunc once, with no arguments. It marks itself complete before trying, so a missing
 * file, table or function skips the call.
 */
using System.IO;

using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.stateMachine.machine;

using XLua;

namespace game.entry {
    public class LoginAct_CallLua: CpxLoginAction {
        public string luaFile;
        public string luaFunc;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = this.GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
            if (string.IsNullOrEmpty(luaFile)) {
                return;
            }
            // Only the base name is the lookup key, so "ui/login.lua" looks up "login".
            var name = Path.GetFileNameWithoutExtension(luaFile);
            if (!LuaManager.TryGet(name, out var table)) {
                return;
            }
            if (!table.TryGet<string,LuaFunction>(luaFunc, out var fun)) {
                return;
            }
            fun.Action();
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
