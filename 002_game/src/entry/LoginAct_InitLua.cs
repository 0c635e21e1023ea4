/*
 * Reads the Lua files through LuaManager.ReadFile, stepping its iterator once per frame. The login
 * step keeps running until the iterator is exhausted.
 */
using System.Collections;

using pure.behavior;
using pure.lua;

namespace game.entry {
    public sealed class LoginAct_InitLua : CpxLoginAction {
		protected override void OnStart(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
			GetContext<pure.stateMachine.machine.RpxProgress>(input).Start(process());
		}
		protected override BehaviorStatus OnUpdate(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
			return GetContext<pure.stateMachine.machine.RpxProgress>(input).MoveNext();
		}

		private static IEnumerator process() {
			var iter=LuaManager.ReadFile();
			while(iter.MoveNext()) yield return null;
		}
	}
}
