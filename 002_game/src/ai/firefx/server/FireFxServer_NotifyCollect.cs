/*
 * A one-shot action that, on start, asks the Lua layer to collect the controller's preset target
 * by id, but only when that target's data is an Aux_Npc. It then marks itself complete, and each
 * update returns Success.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.entity;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.server {
    [Firefx(D = "从多个技能表现找到一个能确认采集或者拾取的东西")]
    public sealed class FireFxServer_NotifyCollect : FirefxAction {
        
        protected override void OnStart(FireFxInput input, FireFxOutput output) {
            var preset = input.ctrl.presetTarget;
            if (preset != null) {
                //通知lua层
                var drop = preset.data as Aux_Npc;
                if (drop != null) BridgeCallLua.Collect(preset.id);
            }
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
