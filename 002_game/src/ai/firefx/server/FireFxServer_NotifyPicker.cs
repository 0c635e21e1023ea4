/*
 * A one-shot action that tells the Lua layer the host picked up the input's preset target, passing
 * the target id and host id. It then completes, and each update returns Success.
 */
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.server {

    [Firefx(D = "通知拾取成功")]
    public sealed class FireFxServer_NotifyPicker : FirefxAction {
        protected override void OnStart(FireFxInput input, FireFxOutput output) {
            var preset = input.presetTarget;
            if (preset != null) {
                //通知lua层
                BridgeCallLua.PickDrop(preset.id, input.host.id);
            }
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output) {
            return BehaviorStatus.Success;
        }
    }
}
